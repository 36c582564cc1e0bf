/*
 * Drives app startup through bUnit, either by rendering Routes or AppStartup in an AppTestContext
 * with JS interop calls set up, or by calling IAppInitializerBase directly, and then checks the
 * AppState it leaves behind. Further tests check what the initializer reads from browser storage
 * and its fallbacks when storage is empty. Another checks that AppState log calls reach
 * p11LibInternal.log once JSlogger is rendered. The last checks that GenerateUniqueId yields
 * distinct, increasing numeric strings.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using p11.UI;
using pE.Pages;
using pE.Services.AppInitializer;
using pE.Services.AppState;

namespace Tests.Start;

public class StartTests
{
    [Fact]
    public void J00_Routes_ShowsTheSplash_ThenTheRootPage_WhenStartupHasFinished()
    {
        using var ctx = new AppTestContext();
        // Marks the render as interactive on the server, so the startup path runs the way it does
        // in that mode.
        ctx.SetRendererInfo(new RendererInfo("Server", true));
        // Any "eval" interop call, whatever its arguments, resolves to true.
        ctx.JSInterop.Setup<bool>("eval", _ => true).SetResult(true);

        var cut = ctx.Render<Shared.Routes>();

        Assert.Contains("Munus Perfectum", cut.Markup);
        // The imprint link appears only once the root page has replaced the splash, so startup is
        // given up to 15 seconds to get there.
        cut.WaitForAssertion(() => Assert.Contains("href=\"imprint\"", cut.Markup), TimeSpan.FromSeconds(15));
        Assert.Equal(APP_LOADING_STATUS.READY, ctx.AppState.AppLoadingStatus);
        Assert.True(ctx.AppState.IsRootPageLoaded);
        // This context has no web API behind it, so the cloud must stay disconnected.
        Assert.False(ctx.AppState.IsCloudConnected);
    }

    [Fact]
    public void J00_Routes_KeepTheCloudConnectionAndTheBrowserSignal_AfterAppStartupHasLeftTheTree()
    {
        using var host = new WebApiHost();
        // This context's data access reaches the web API hosted above, which runs on its own
        // temporary database, so startup can actually connect.
        using var ctx = host.App();
        ctx.SetRendererInfo(new RendererInfo("Server", true));
        ctx.JSInterop.Setup<bool>("eval", _ => true).SetResult(true);

        var cut = ctx.Render<Shared.Routes>();

        cut.WaitForAssertion(() => Assert.Empty(cut.FindComponents<AppStartup>()), TimeSpan.FromSeconds(15));
        // Gives asynchronous connectivity work a second to settle before the flag is read.
        Thread.Sleep(1000);
        Assert.True(ctx.AppState.IsCloudConnected);
        // The single connectivity init call received a reference to AppStartup as its first
        // argument. Calling OnBrowserInternetChanged(false) through it acts as the browser
        // reporting offline, after the component has already left the tree.
        var browser = Assert.IsType<DotNetObjectReference<AppStartup>>(ctx.JSInterop.Invocations["pE_Web.cloudConnectivity.init"].Single().Arguments[0]);
        browser.Value.OnBrowserInternetChanged(false);
        Assert.False(ctx.AppState.IsCloudConnected);
    }

    [Fact]
    public void J02_FontControls_ApplyTheAccessibilitySettingsWhileStarting()
    {
        using var ctx = new AppTestContext();
        ctx.AppState.AccessibilityConfig.SelectedLineHeightValue = 1.8;

        ctx.Render<AppStartup>();

        // Each setRootStyle call is turned into a "name=value" string, for example
        // "line-height=1.8".
        var applied = ctx.JSInterop.Invocations["p11LibInternal.setRootStyle"].Select(i => $"{i.Arguments[0]}={i.Arguments[1]}").ToList();
        Assert.Contains("line-height=1.8", applied);
        Assert.Contains("font-size=100%", applied);
        Assert.Contains("font-family=system-ui, sans-serif", applied);
    }

    [Fact]
    public async Task AppInitializer_ReadsLanguageAndDirectionUnderTheStorageKeys()
    {
        using var ctx = new AppTestContext();
        ctx.JSInterop.Setup<string?>("pE_Web.storage.get", "language_Appointments").SetResult("AR");
        // The test expects the stored value "2" to map to STORAGE_LOCATION.LOCAL and "AR" to
        // switch the direction to RTL.
        ctx.JSInterop.Setup<string?>("pE_Web.storage.get", "storagelocation_Appointments").SetResult("2");

        bool ok = await ctx.Services.GetRequiredService<IAppInitializerBase>().AppInitializeAsync(typeof(AppStartup).Assembly);

        Assert.True(ok);
        Assert.Equal("AR", ctx.AppState.SelectedLanguage);
        Assert.Equal(LTR_RTL.RTL, ctx.AppState.LtrRtl);
        Assert.Equal(STORAGE_LOCATION.LOCAL, ctx.AppState.StorageLocation);
    }

    [Fact]
    public async Task AppInitializer_FallsBackToEnglishLeftToRightAndCloudLocal_WhenNothingIsStored()
    {
        using var ctx = new AppTestContext();

        await ctx.Services.GetRequiredService<IAppInitializerBase>().AppInitializeAsync(typeof(AppStartup).Assembly);

        Assert.Equal("EN", ctx.AppState.SelectedLanguage);
        Assert.Equal(LTR_RTL.LTR, ctx.AppState.LtrRtl);
        Assert.Equal(STORAGE_LOCATION.CLOUD_LOCAL, ctx.AppState.StorageLocation);
    }

    [Fact]
    public async Task Log_ReachesTheBrowserConsoleThroughJSlogger_WithItsData()
    {
        using var ctx = new AppTestContext();
        ctx.Render<p11.UI.Components.JSlogger>();

        // The data dictionary is written as JSON after the message, giving "saved
        // {\"@Case_\":\"x\"}".
        await ctx.AppState.Log("saved", AppLogLevel.Log, new Dictionary<string, string> { ["@Case_"] = "x" });
        await ctx.AppState.Error("failed");

        var written = ctx.JSInterop.Invocations["p11LibInternal.log"].Select(i => $"{i.Arguments[0]}: {i.Arguments[1]}").ToList();
        Assert.Contains("Log: saved {\"@Case_\":\"x\"}", written);
        Assert.Contains("Error: failed", written);
    }

    [Fact]
    public void GenerateUniqueId_IsUniqueAndIncreasing_WithinOneMillisecond()
    {
        using var ctx = new AppTestContext();

        var ids = Enumerable.Range(0, 50).Select(_ => long.Parse(ctx.AppState.GenerateUniqueId())).ToList();

        // Being equal to its sorted copy, together with 50 distinct values, means the ids strictly
        // increase.
        Assert.Equal(ids.OrderBy(i => i), ids);
        Assert.Equal(50, ids.Distinct().Count());
    }
}
