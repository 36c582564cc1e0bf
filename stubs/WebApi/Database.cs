// Stands in for the cloud web API's database: SQLite, its tables created at start from
// Data/schema.sql and filled from Data/seed.sql while empty.
using Microsoft.Data.Sqlite;

namespace WebApi;

public sealed class Database
{
    private readonly string _connectionString;

    public Database(IConfiguration configuration)
    {
        _connectionString = configuration.GetConnectionString("WebApi") ?? "Data Source=webapi.db";
        using var connection = Open();
        Execute(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "schema.sql")));
        if (Convert.ToInt64(Command(connection, "SELECT COUNT(*) FROM AuthUsers", new Dictionary<string, string>()).ExecuteScalar()) == 0)
            Execute(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "seed.sql")));
    }

    public SqliteConnection Open()
    {
        var connection = new SqliteConnection(_connectionString);
        connection.Open();
        return connection;
    }

    /// <summary>A command whose @names are bound to the given values; a missing value is NULL.</summary>
    public static SqliteCommand Command(SqliteConnection connection, string sql, IReadOnlyDictionary<string, string> parameters)
    {
        var command = connection.CreateCommand();
        command.CommandText = sql;
        foreach (System.Text.RegularExpressions.Match name in System.Text.RegularExpressions.Regex.Matches(sql, @"@\w+"))
        {
            if (command.Parameters.Contains(name.Value)) continue;
            command.Parameters.AddWithValue(name.Value, parameters.TryGetValue(name.Value, out string? value) && value != null ? value : DBNull.Value);
        }
        return command;
    }

    public static List<Dictionary<string, object?>> Rows(SqliteConnection connection, string sql, IReadOnlyDictionary<string, string> parameters)
    {
        using var reader = Command(connection, sql, parameters).ExecuteReader();
        var rows = new List<Dictionary<string, object?>>();
        while (reader.Read())
        {
            var row = new Dictionary<string, object?>();
            for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        return rows;
    }

    private static void Execute(SqliteConnection connection, string sql)
    {
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }
}
