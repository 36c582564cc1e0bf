using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Tests;

/// <summary>
/// The web API stand-in hosted in the test, on a database of its own, seeded with the shop.
/// </summary>
public sealed class WebApiHost : WebApplicationFactory<WebApi.Cases>
{
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"webapi-{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseContentRoot(AppContext.BaseDirectory);
        builder.UseSetting("ConnectionStrings:WebApi", $"Data Source={_file};Pooling=False");
    }

    /// <summary>A test context whose data access reaches this stand-in.</summary>
    public AppTestContext App() => new(AppTestContext.WebApiSettings("http://localhost/"), Server.CreateHandler());

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(_file);
    }
}
