using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.AppState;
using pMunus.Web;

namespace Tests;

/// <summary>
/// Components rendered with the services the program registers (AddAppServices), the browser
/// faked by bUnit's JS interop: storage reads answer null unless a test sets them up.
/// </summary>
public class AppTestContext : BunitContext
{
    public AppTestContext(Dictionary<string, string?>? settings = null, HttpMessageHandler? webApi = null)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(settings ?? new()
        {
            ["WebApi:Url"] = "http://127.0.0.1:9/",
            ["WebApi:Endpoints:endpoint_AuthHub"] = "authhub",
        }).Build());
        Services.AddAppServices();
        if (webApi != null)
            Services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName).ConfigurePrimaryHttpMessageHandler(() => webApi);
        AddAuthorization();
        SetRendererInfo(new RendererInfo("Static", false));
    }

    public IAppStateBase AppState => Services.GetRequiredService<IAppStateBase>();

    public NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();
}
