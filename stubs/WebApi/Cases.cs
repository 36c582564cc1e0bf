// Stands in for the cloud web API's commands: each "@Case_" the program sends, answered with
// parameterized SQL on the stand-in's SQLite database.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace WebApi;

public sealed record ScalarAnswer(string out_err = "", string? out_value_str = null, bool out_value_bool = false);

public sealed record RowsAnswer(string out_err, List<Dictionary<string, object?>> out_list);

public sealed class Cases(Database database)
{
    public const string SlotNotFree = "The chosen time is no longer free.";

    /// <summary>Saves insert a row, or update the row with the same UnixTS.</summary>
    private static readonly Dictionary<string, (string Table, string[] Columns)> Saves = new()
    {
        ["Save>>Appointment"] = ("Appointment", ["RecordDate", "Details", "SlotStart", "UserHairstyle_UnixTS", "AppointmentStatus", "AuthUsers_UnixTS", "AuthUsersExtend_UnixTS"]),
        ["Save>>AuthUsersExtend"] = ("AuthUsersExtend", ["DisplayName", "Phone", "ActiveUntilDate", "Std_WorkDayTime", "UserRole", "imgJpegThumbnail", "AuthUsers_UnixTS"]),
        ["Save>>Barber"] = ("Barber", ["AuthUsers_UnixTS"]),
        ["Save>>Gallery"] = ("Gallery", ["Details", "imgJpeg", "imgJpegThumbnail", "AuthUsersExtend_UnixTS", "Hairstyle_UnixTS"]),
        ["Save>>Hairstyle"] = ("Hairstyle", ["DisplayName", "Details", "imgJpeg", "imgJpegThumbnail", "Price_std", "HairstyleDuration_std", "PassiveStart_std", "PassiveDuration_std"]),
        ["Save>>News"] = ("News", ["DisplayName", "Details", "imgJpeg", "imgJpegThumbnail", "RecordDate", "AuthUsersExtend_UnixTS"]),
        ["Save>>UserHairstyle"] = ("UserHairstyle", ["Hairstyle_UnixTS", "Price", "HairstyleDuration", "PassiveStart", "PassiveDuration", "AuthUsersExtend_UnixTS"]),
        ["Save>>WorktimeCompany"] = ("WorktimeCompany", ["RecordDate", "AuthUsersExtend_UnixTS", "WorkingStart", "WorkingDuration"]),
        ["Save>>AbsenceCompany"] = ("AbsenceCompany", ["RecordDate", "AuthUsersExtend_UnixTS", "AbsenceReason_UnixTS", "AbsenceStart", "AbsenceDuration"]),
        ["Save>>AbsenceReason"] = ("AbsenceReason", ["DisplayName", "RGB"]),
    };

    private const string Staff = "SELECT ID, UnixTS, DisplayName, Details, Phone, ActiveUntilDate, Std_WorkDayTime, UserRole, imgJpegThumbnail, AuthUsers_UnixTS, LastUpdateUnixTS FROM AuthUsersExtend e";
    private const string OfBarber = "(@AuthUsersExtend_UnixTS = '0' OR AuthUsersExtend_UnixTS = @AuthUsersExtend_UnixTS)";

    private static readonly Dictionary<string, string> Execs = new()
    {
        ["Delete>>Appointment"] = "DELETE FROM Appointment WHERE UnixTS = @UnixTS AND ID = @ID",
        ["DeleteByRole>>AuthUsersExtend"] = "DELETE FROM AuthUsersExtend WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>Barber"] = "DELETE FROM Barber WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>Gallery"] = "DELETE FROM Gallery WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>Hairstyle"] = "DELETE FROM Hairstyle WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>News"] = "DELETE FROM News WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>UserHairstyle"] = "DELETE FROM UserHairstyle WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>WorktimeCompany"] = "DELETE FROM WorktimeCompany WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>AbsenceCompany"] = "DELETE FROM AbsenceCompany WHERE UnixTS = @UnixTS AND ID = @ID",
        ["Delete>>AbsenceReason"] = "DELETE FROM AbsenceReason WHERE UnixTS = @UnixTS AND ID = @ID",
        ["UpdateTermsAccepted>>AuthUsers"] = "UPDATE AuthUsers SET TermsAccepted = 1 WHERE UnixTS = @UnixTS",
        ["DeleteCloudData"] = """
            DELETE FROM Appointment WHERE AuthUsers_UnixTS = @UnixTS; DELETE FROM AppParameter WHERE AuthUsers_UnixTS = @UnixTS;
            DELETE FROM AuthUsersTodo WHERE AuthUsers_UnixTS = @UnixTS OR AuthUsers_ShareFrom_UnixTS = @UnixTS;
            DELETE FROM Todo WHERE AuthUsers_UnixTS = @UnixTS; DELETE FROM SharingUsers WHERE AuthUsers_UnixTS = @UnixTS;
            """,
        ["DeleteAccount"] = """
            DELETE FROM Appointment WHERE AuthUsers_UnixTS = @UnixTS; DELETE FROM AppParameter WHERE AuthUsers_UnixTS = @UnixTS;
            DELETE FROM AuthUsersTodo WHERE AuthUsers_UnixTS = @UnixTS OR AuthUsers_ShareFrom_UnixTS = @UnixTS;
            DELETE FROM Todo WHERE AuthUsers_UnixTS = @UnixTS;
            DELETE FROM SharingUsers WHERE AuthUsers_UnixTS = @UnixTS OR AuthUsers_ShareTo_UnixTS = @UnixTS;
            UPDATE AuthUsersExtend SET AuthUsers_UnixTS = NULL WHERE AuthUsers_UnixTS = @UnixTS;
            DELETE FROM AuthUsers WHERE UnixTS = @UnixTS;
            """,
    };

    private static readonly Dictionary<string, string> Selects = new()
    {
        ["Select>>Appointment"] = "SELECT * FROM Appointment ORDER BY RecordDate, SlotStart",
        ["Select>>AppointmentByAuthUsers_UnixTS"] = "SELECT * FROM Appointment WHERE AuthUsers_UnixTS = @AuthUsers_UnixTS ORDER BY RecordDate, SlotStart",
        ["Select>>LoadByPeriod"] = $"SELECT * FROM Appointment WHERE RecordDate BETWEEN @RecordDate AND date('now', 'localtime') AND {OfBarber} ORDER BY RecordDate, SlotStart",
        ["LoadChartHairstyle"] = $"""
            SELECT h.DisplayName, COUNT(*) AS Int__TotalHairstyle FROM Appointment a
            JOIN UserHairstyle u ON u.UnixTS = a.UserHairstyle_UnixTS JOIN Hairstyle h ON h.UnixTS = u.Hairstyle_UnixTS
            WHERE a.RecordDate BETWEEN @RecordDate AND date('now', 'localtime') AND (@AuthUsersExtend_UnixTS = '0' OR a.AuthUsersExtend_UnixTS = @AuthUsersExtend_UnixTS)
            GROUP BY h.UnixTS, h.DisplayName ORDER BY Int__TotalHairstyle DESC
            """,
        ["SelectByRole>>AuthUsersExtend"] = $"{Staff} WHERE UserRole = 'barber' ORDER BY DisplayName",
        ["SelectByRole>>AuthUsersExtendByUserHairstyle"] = $"{Staff} WHERE UserRole = 'barber' AND EXISTS (SELECT 1 FROM UserHairstyle u WHERE u.AuthUsersExtend_UnixTS = e.UnixTS) ORDER BY DisplayName",
        ["SelectByDisplayName>>AuthUsersExtend"] = $"{Staff} ORDER BY DisplayName",
        ["Select>>Barber"] = "SELECT * FROM Barber",
        ["Select>>Gallery"] = "SELECT ID, UnixTS, Details, imgJpegThumbnail, AuthUsersExtend_UnixTS, Hairstyle_UnixTS, LastUpdateUnixTS FROM Gallery",
        ["Select>>Hairstyle"] = "SELECT * FROM Hairstyle ORDER BY DisplayName",
        ["Select>>News"] = "SELECT ID, UnixTS, DisplayName, Details, imgJpegThumbnail, RecordDate, AuthUsersExtend_UnixTS, LastUpdateUnixTS FROM News ORDER BY RecordDate DESC",
        ["Select>>UserHairstyle"] = "SELECT * FROM UserHairstyle",
        ["Select>>WorktimeCompany"] = "SELECT * FROM WorktimeCompany ORDER BY RecordDate, WorkingStart",
        ["Select>>WorktimeCompanyByRecordDate"] = "SELECT * FROM WorktimeCompany WHERE RecordDate = @RecordDate ORDER BY WorkingStart",
        ["Select>>WorktimeCompanyByPeriod"] = $"SELECT * FROM WorktimeCompany WHERE RecordDate BETWEEN @RecordDate AND date('now', 'localtime') AND {OfBarber} ORDER BY RecordDate, WorkingStart",
        ["Select>>AbsenceCompany"] = "SELECT * FROM AbsenceCompany ORDER BY RecordDate, AbsenceStart",
        ["Select>>AbsenceCompanyByRecordDate"] = "SELECT * FROM AbsenceCompany WHERE RecordDate = @RecordDate ORDER BY AbsenceStart",
        ["Select>>AbsenceReason"] = "SELECT * FROM AbsenceReason ORDER BY DisplayName",
        ["Select>>AppParameter"] = "SELECT * FROM AppParameter WHERE AuthUsers_UnixTS = @AuthUsers_UnixTS ORDER BY ParameterName",
        ["Select>>SharingUsers"] = """
            SELECT SharingStatus, Alias AS Int__Alias, AliasImgJpegThumbnail AS Int__AliasImgJpegThumbnail,
            AuthUsers_ShareTo_UnixTS AS Int__AuthUsers_UnixTS FROM SharingUsers WHERE AuthUsers_UnixTS = @AuthUsers_UnixTS
            """,
    };

    private static readonly Dictionary<string, string> Scalars = new()
    {
        ["SelectImgJpegByRole>>AuthUsersExtend"] = "SELECT imgJpeg FROM AuthUsersExtend WHERE UnixTS = @UnixTS",
        ["SelectImgJpeg>>Gallery"] = "SELECT imgJpeg FROM Gallery WHERE UnixTS = @UnixTS",
        ["SelectImgJpeg>>Hairstyle"] = "SELECT imgJpeg FROM Hairstyle WHERE UnixTS = @UnixTS",
        ["SelectImgJpeg>>News"] = "SELECT imgJpeg FROM News WHERE UnixTS = @UnixTS",
        ["SelectTermsAccepted>>AuthUsers"] = "SELECT TermsAccepted FROM AuthUsers WHERE UnixTS = @AuthUsers_UnixTS",
        ["SharingInfoByUnixTS>>Todo"] = "SELECT Title || ': ' || Text FROM Todo WHERE UnixTS = @UnixTS",
    };

    /// <summary>The answer of a command that writes or returns one value (SetData, GetScalar).</summary>
    public ScalarAnswer Scalar(Dictionary<string, string> parameters)
    {
        string name = parameters.GetValueOrDefault("@Case_") ?? "";
        try
        {
            using SqliteConnection connection = database.Open();
            if (Saves.TryGetValue(name, out var save)) return Save(connection, name, save.Table, save.Columns, parameters);
            if (Execs.TryGetValue(name, out string? exec)) return Exec(connection, exec, parameters);
            if (Scalars.TryGetValue(name, out string? select))
            {
                string? value = Convert.ToString(Database.Command(connection, select, parameters).ExecuteScalar(), CultureInfo.InvariantCulture);
                return new ScalarAnswer("", value, value is "1" or "true");
            }
            return name switch
            {
                "Save>>AuthUsersTodo" => SaveSharing(connection, parameters),
                "SaveJson>>AppParameter" => SaveParameters(connection, parameters),
                "ExistsEmailHashPasswordHash>>AuthUsers" => ExistsUser(connection, parameters),
                _ => new ScalarAnswer("no_case")
            };
        }
        catch (Exception ex) when (ex is SqliteException or FormatException or JsonException)
        {
            return new ScalarAnswer(ex.Message);
        }
    }

    /// <summary>The answer of a command that returns rows (GetRows).</summary>
    public RowsAnswer Rows(Dictionary<string, string> parameters)
    {
        string name = parameters.GetValueOrDefault("@Case_") ?? "";
        try
        {
            using SqliteConnection connection = database.Open();
            if (name == "Select>>LoadByRecordDate")
            {
                DateTime date = DateTime.ParseExact(parameters["@RecordDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                int duration = int.TryParse(parameters.GetValueOrDefault("@HairstyleDuration"), out int d) ? d : 0;
                var rows = FreeSlots(connection, parameters["@AuthUsersExtend_UnixTS"], date, duration, null)
                    .Select(slot => new Dictionary<string, object?> { ["SlotStart"] = slot, ["RecordDate"] = parameters["@RecordDate"], ["AuthUsersExtend_UnixTS"] = parameters["@AuthUsersExtend_UnixTS"] })
                    .ToList();
                return new RowsAnswer("", rows);
            }
            if (Selects.TryGetValue(name, out string? select)) return new RowsAnswer("", Database.Rows(connection, select, parameters));
            return new RowsAnswer("no_case", []);
        }
        catch (Exception ex) when (ex is SqliteException or FormatException or KeyNotFoundException)
        {
            return new RowsAnswer(ex.Message, []);
        }
    }

    /// <summary>
    /// The free start slots of a barber on a day: his working time (else the company's, "0"),
    /// less the company's and his absences and the appointments already booked, for a service of
    /// the given number of 5-minute slots. Slots count from 0 at midnight.
    /// </summary>
    public static List<int> FreeSlots(SqliteConnection connection, string barber, DateTime date, int duration, string? exceptAppointment)
    {
        var day = new Dictionary<string, string> { ["@Barber"] = barber, ["@RecordDate"] = date.ToString("yyyy-MM-dd"), ["@Except"] = exceptAppointment ?? "" };
        var working = new bool[288];
        var worktime = Database.Rows(connection, "SELECT WorkingStart, WorkingDuration FROM WorktimeCompany WHERE RecordDate = @RecordDate AND AuthUsersExtend_UnixTS = @Barber", day);
        if (worktime.Count == 0)
            worktime = Database.Rows(connection, "SELECT WorkingStart, WorkingDuration FROM WorktimeCompany WHERE RecordDate = @RecordDate AND AuthUsersExtend_UnixTS = '0'", day);
        foreach (var row in worktime) Mark(working, row["WorkingStart"], row["WorkingDuration"], true);

        var blocked = Database.Rows(connection, """
            SELECT AbsenceStart AS Start, AbsenceDuration AS Length FROM AbsenceCompany
            WHERE RecordDate = @RecordDate AND (AuthUsersExtend_UnixTS = @Barber OR AuthUsersExtend_UnixTS = '0')
            UNION ALL
            SELECT a.SlotStart, u.HairstyleDuration FROM Appointment a LEFT JOIN UserHairstyle u ON u.UnixTS = a.UserHairstyle_UnixTS
            WHERE a.RecordDate = @RecordDate AND a.AuthUsersExtend_UnixTS = @Barber AND a.UnixTS <> @Except
            """, day);
        foreach (var row in blocked) Mark(working, row["Start"], Math.Max(1, Convert.ToInt32(row["Length"] ?? 1)), false);

        int length = Math.Max(1, duration);
        var free = new List<int>();
        for (int start = 0; start + length <= working.Length; start++)
            if (Enumerable.Range(start, length).All(slot => working[slot])) free.Add(start);
        return free;
    }

    private static void Mark(bool[] slots, object? start, object? length, bool value)
    {
        int from = Math.Max(0, Convert.ToInt32(start ?? 0));
        int to = Math.Min(slots.Length, from + Convert.ToInt32(length ?? 0));
        for (int slot = from; slot < to; slot++) slots[slot] = value;
    }

    private static ScalarAnswer Save(SqliteConnection connection, string name, string table, string[] columns, Dictionary<string, string> parameters)
    {
        if (string.IsNullOrEmpty(parameters.GetValueOrDefault("@UnixTS"))) return new ScalarAnswer("@UnixTS is missing.");
        if (name == "Save>>Appointment" && !SlotIsFree(connection, parameters)) return new ScalarAnswer(SlotNotFree);
        var values = new Dictionary<string, string>(parameters) { ["@LastUpdateUnixTS"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() };
        string sql = $"""
            INSERT INTO {table} (UnixTS, {string.Join(", ", columns)}, LastUpdateUnixTS) VALUES (@UnixTS, {string.Join(", ", columns.Select(c => "@" + c))}, @LastUpdateUnixTS)
            ON CONFLICT(UnixTS) DO UPDATE SET {string.Join(", ", columns.Select(c => $"{c} = excluded.{c}"))}, LastUpdateUnixTS = excluded.LastUpdateUnixTS
            """;
        Database.Command(connection, sql, values).ExecuteNonQuery();
        return new ScalarAnswer("", "saved:" + parameters["@UnixTS"], true);
    }

    /// <summary>An appointment must start on a free slot of its barber for its service's length.</summary>
    private static bool SlotIsFree(SqliteConnection connection, Dictionary<string, string> parameters)
    {
        if (!DateTime.TryParseExact(parameters.GetValueOrDefault("@RecordDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
            || !int.TryParse(parameters.GetValueOrDefault("@SlotStart"), out int slot)) return false;
        object? duration = Database.Command(connection, "SELECT HairstyleDuration FROM UserHairstyle WHERE UnixTS = @UserHairstyle_UnixTS", parameters).ExecuteScalar();
        if (duration == null) return false;
        return FreeSlots(connection, parameters.GetValueOrDefault("@AuthUsersExtend_UnixTS") ?? "", date, Convert.ToInt32(duration), parameters["@UnixTS"]).Contains(slot);
    }

    private static ScalarAnswer Exec(SqliteConnection connection, string sql, Dictionary<string, string> parameters)
    {
        using var transaction = connection.BeginTransaction();
        int count = Database.Command(connection, sql, parameters).ExecuteNonQuery();
        transaction.Commit();
        return new ScalarAnswer("", count.ToString(), count > 0);
    }

    /// <summary>The chosen users of a task: a checked one shares it, an unchecked one no longer does.</summary>
    private static ScalarAnswer SaveSharing(SqliteConnection connection, Dictionary<string, string> parameters)
    {
        string json = parameters.GetValueOrDefault("@SharingUsersUnixTS") ?? "";
        if (json.Length == 0) return new ScalarAnswer("empty_json");
        using var transaction = connection.BeginTransaction();
        foreach (JsonElement user in JsonDocument.Parse(json).RootElement.EnumerateArray())
        {
            var values = new Dictionary<string, string>
            {
                ["@Todo_UnixTS"] = parameters.GetValueOrDefault("@Todo_UnixTS") ?? "",
                ["@UnixTS"] = user.GetProperty("UnixTS").GetString() ?? "",
                ["@AuthUsers_UnixTS"] = user.GetProperty("AuthUsers_UnixTS").GetString() ?? "",
                ["@ShareFrom"] = user.GetProperty("AuthUsers_ShareFrom_UnixTS").GetString() ?? "",
                ["@DisplayName"] = user.GetProperty("DisplayName").GetString() ?? "",
            };
            Database.Command(connection, "DELETE FROM AuthUsersTodo WHERE Todo_UnixTS = @Todo_UnixTS AND AuthUsers_UnixTS = @AuthUsers_UnixTS", values).ExecuteNonQuery();
            if (user.GetProperty("IsChecked").GetString() == "1")
                Database.Command(connection, "INSERT INTO AuthUsersTodo (UnixTS, Todo_UnixTS, AuthUsers_UnixTS, AuthUsers_ShareFrom_UnixTS, DisplayName) VALUES (@UnixTS, @Todo_UnixTS, @AuthUsers_UnixTS, @ShareFrom, @DisplayName)", values).ExecuteNonQuery();
        }
        transaction.Commit();
        return new ScalarAnswer("", "saved", true);
    }

    /// <summary>
    /// The user's settings as a JSON list, one row per user and name; the answer tells whether any
    /// row was new.
    /// </summary>
    private static ScalarAnswer SaveParameters(SqliteConnection connection, Dictionary<string, string> parameters)
    {
        using var transaction = connection.BeginTransaction();
        int added = 0, count = 0;
        foreach (JsonElement item in JsonDocument.Parse(parameters.GetValueOrDefault("@Json") ?? "[]").RootElement.EnumerateArray())
        {
            var values = new Dictionary<string, string>();
            foreach (var property in item.EnumerateObject()) values["@" + property.Name] = property.Value.ToString();
            added += Convert.ToInt32(Database.Command(connection, "SELECT COUNT(*) = 0 FROM AppParameter WHERE AuthUsers_UnixTS = @AuthUsers_UnixTS AND ParameterName = @ParameterName", values).ExecuteScalar());
            Database.Command(connection, """
                INSERT INTO AppParameter (UnixTS, AuthUsers_UnixTS, ParameterName, ParameterValue, Details, Scope, LastUpdateUnixTS)
                VALUES (@UnixTS, @AuthUsers_UnixTS, @ParameterName, @ParameterValue, @Details, @Scope, @LastUpdateUnixTS)
                ON CONFLICT(AuthUsers_UnixTS, ParameterName) DO UPDATE SET ParameterValue = excluded.ParameterValue,
                Scope = excluded.Scope, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """, values).ExecuteNonQuery();
            count++;
        }
        transaction.Commit();
        return new ScalarAnswer("", (added > 0 ? "saved:-1:" : "updated:-1:") + count, true);
    }

    private static ScalarAnswer ExistsUser(SqliteConnection connection, Dictionary<string, string> parameters)
    {
        var user = Database.Rows(connection, "SELECT UnixTS, PasswordHash FROM AuthUsers WHERE EmailHash = @EmailHash",
            new Dictionary<string, string> { ["@EmailHash"] = EmailHash(parameters.GetValueOrDefault("@EmailHash") ?? "") }).FirstOrDefault();
        bool exists = user != null && (string?)user["PasswordHash"] == PasswordHash((string)user["UnixTS"]!, parameters.GetValueOrDefault("@PasswordHash") ?? "");
        return new ScalarAnswer("", exists ? "1" : "0", exists);
    }

    public const int FeedbackMinutes = 10;

    /// <summary>
    /// Keeps a message to the developers: one per sender every 10 minutes, and no message twice.
    /// </summary>
    public ScalarAnswer Feedback(Dictionary<string, string> request, string sender)
    {
        var values = new Dictionary<string, string>
        {
            ["@Sender"] = sender,
            ["@Title"] = request.GetValueOrDefault("Title") ?? "",
            ["@Message"] = request.GetValueOrDefault("Message") ?? "",
            ["@Since"] = DateTimeOffset.UtcNow.AddMinutes(-FeedbackMinutes).ToString("O", CultureInfo.InvariantCulture),
            ["@Now"] = DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture),
        };
        if (values["@Title"].Trim().Length == 0 || values["@Message"].Trim().Length == 0) return new ScalarAnswer("", "not_saved");
        try
        {
            using SqliteConnection connection = database.Open();
            if (Convert.ToInt64(Database.Command(connection, "SELECT COUNT(*) FROM Feedback WHERE Title = @Title AND Message = @Message", values).ExecuteScalar()) > 0)
                return new ScalarAnswer("", "record_exists_no_adding");
            if (Convert.ToInt64(Database.Command(connection, "SELECT COUNT(*) FROM Feedback WHERE Sender = @Sender AND Created > @Since", values).ExecuteScalar()) > 0)
                return new ScalarAnswer("", "too_soon");
            Database.Command(connection, "INSERT INTO Feedback (Sender, Title, Message, Created) VALUES (@Sender, @Title, @Message, @Now)", values).ExecuteNonQuery();
            return new ScalarAnswer("", "saved", true);
        }
        catch (SqliteException)
        {
            return new ScalarAnswer("", "not_saved");
        }
    }

    public static string EmailHash(string account) => Hex(account.Trim().ToLowerInvariant());

    public static string PasswordHash(string unixTS, string password) => Hex(unixTS + ":" + password);

    private static string Hex(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
}
