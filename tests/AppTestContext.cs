using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.AppState;
using pMunus.Web;

// The components share the machine's two cores with the hosted web API; one test at a time keeps
// their timing apart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

public static class RenderedExtensions
{
    /// <summary>The last button whose text contains the given text, once it is rendered.</summary>
    public static AngleSharp.Dom.IElement WaitForButton(this IRenderedComponent<IComponent> cut, string text)
    {
        AngleSharp.Dom.IElement? button = null;
        cut.WaitForAssertion(() => button = Assert.IsAssignableFrom<AngleSharp.Dom.IElement>(cut.FindAll("button").LastOrDefault(b => b.TextContent.Trim().Contains(text))), TimeSpan.FromSeconds(5));
        return button!;
    }
}

/// <summary>
/// Components rendered with the services the program registers (AddAppServices), the browser
/// faked by bUnit's JS interop: storage reads answer null unless a test sets them up.
/// </summary>
public class AppTestContext : BunitContext
{
    public AppTestContext(Dictionary<string, string?>? settings = null, HttpMessageHandler? webApi = null)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(settings ?? WebApiSettings("http://127.0.0.1:9/")).Build());
        Services.AddAppServices();
        if (webApi != null)
            Services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName).ConfigurePrimaryHttpMessageHandler(() => webApi);
        Auth = AddAuthorization();
        SetRendererInfo(new RendererInfo("Static", false));
    }

    /// <summary>The web API settings of appsettings.json, at another address.</summary>
    public static Dictionary<string, string?> WebApiSettings(string url) => new()
    {
        ["WebApi:Url"] = url,
        ["WebApi:Endpoints:endpoint_SetData"] = "api/SetData",
        ["WebApi:Endpoints:endpoint_GetScalar"] = "api/GetScalar",
        ["WebApi:Endpoints:endpoint_GetRows"] = "api/GetRows",
        ["WebApi:Endpoints:endpoint_ExcelLang"] = "api/ExcelLang",
        ["WebApi:Endpoints:endpoint_GetTokenDataTPCuser"] = "api/GetTokenDataTPCuser",
        ["WebApi:Endpoints:endpoint_ChangePassword"] = "api/ChangePassword",
        ["WebApi:Endpoints:endpoint_Feedback"] = "api/Feedback",
        ["WebApi:Endpoints:endpoint_CheckToken"] = "api/CheckToken",
        ["WebApi:Endpoints:endpoint_Authorizedconnection"] = "api/Authorizedconnection",
        ["WebApi:Endpoints:endpoint_AuthHub"] = "authhub",
    };

    public BunitAuthorizationContext Auth { get; }

    /// <summary>The component beside the hosts of the dialogs and toasts, as the routes render them.</summary>
    public IRenderedComponent<IComponent> RenderWithDialogs<T>() where T : IComponent => Render(b =>
    {
        b.OpenComponent<T>(0);
        b.CloseComponent();
        b.OpenComponent<p11.UI.P11MessageBox>(1);
        b.CloseComponent();
        b.OpenComponent<p11.UI.P11Toast>(2);
        b.CloseComponent();
    });

    public IAppStateBase AppState => Services.GetRequiredService<IAppStateBase>();

    public NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();
}
