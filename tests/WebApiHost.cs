using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Tests;

/// <summary>
/// The web API stand-in hosted in the test on a free port of 127.0.0.1, on a database of its own,
/// seeded with the shop.
/// </summary>
public sealed class WebApiHost : WebApplicationFactory<WebApi.Cases>
{
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"webapi-{Guid.NewGuid():N}.db");

    public WebApiHost()
    {
        UseKestrel(0);
        StartServer();
        Url = Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First().Replace("localhost", "127.0.0.1") + "/";
    }

    /// <summary>The stand-in's address, ending with "/".</summary>
    public string Url { get; }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseContentRoot(AppContext.BaseDirectory);
        builder.UseShutdownTimeout(TimeSpan.FromSeconds(1));
        builder.UseSetting("ConnectionStrings:WebApi", $"Data Source={_file};Pooling=False");
        builder.UseSetting("Kestrel:Endpoints:Http:Url", "http://127.0.0.1:0");
    }

    /// <summary>The first column of the rows a query of the stand-in's database finds.</summary>
    public List<string?> Query(string sql)
    {
        using var connection = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={_file};Pooling=False");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        using var reader = command.ExecuteReader();
        var values = new List<string?>();
        while (reader.Read()) values.Add(reader.IsDBNull(0) ? null : reader.GetValue(0).ToString());
        return values;
    }

    /// <summary>A test context whose data access reaches this stand-in.</summary>
    public AppTestContext App() => new(AppTestContext.WebApiSettings(Url));

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(_file);
    }
}
