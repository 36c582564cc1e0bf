/*
 * Exercises the feedback, donation, sharing, settings and demo screens through bUnit. Most tests
 * sign a user in against a WebApiHost with SignedIn, drive the component, and then verify the
 * effect in the host's database with host.Query. Where the page writes in the background, they
 * poll with SpinWait. Browser behaviour is checked by running the app's script in BrowserScript
 * with stubbed globals. One test starts the web app through WebApplicationFactory to read the
 * hub's message size limit.
 */
using System.Security.Claims;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.DependencyInjection;
using p11.UI;
using pE.Pages;
using pE.Services.AppInitializer;
using pE.Services.AppState;
using pE.Services.Authentication;

namespace Tests.Screens;

/// <summary>
/// Feedback, donation, sharing, settings and the demo page, against the web API stand-in.
/// </summary>
public class ScreenTests
{


    /// <summary>
    /// The same key serves as the authorized name and the NameIdentifier. The role claim sets what
    /// the user may do, and IdPClaim carries "jaltetor" as the identity provider.
    /// </summary>
    private static AppTestContext SignedIn(WebApiHost host, string unixTS, string role)
    {
        var ctx = host.App();
        ctx.Auth.SetAuthorized(unixTS);
        ctx.Auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, unixTS), new Claim(ClaimTypes.Role, role), new Claim(AuthenticationBase.IdPClaim, "jaltetor"));
        return ctx;
    }

    [Fact]
    public void J33_Feedback_IsSaved_ThenRefusedForTenMinutes_AndAnEmptyTitleIsNotSent()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var cut = ctx.RenderWithDialogs<Contactform>();
        void Send(string title, string message)
        {
            // The title goes into the second input on the page.
            cut.FindAll("input")[1].Input(title);
            cut.Find("textarea").Input(message);
            cut.WaitForButton("Send message").Click();
        }

        // A title of a single space counts as empty, so nothing is sent and a warning appears
        // instead.
        Send(" ", "Great shop");
        cut.WaitForAssertion(() => Assert.Contains("Title or message is empty", cut.Markup), TimeSpan.FromSeconds(5));
        cut.WaitForButton("OK").Click();

        Send("Hi", "Great shop");
        cut.WaitForAssertion(() => Assert.Contains("The data has been sent successfully", cut.Markup), TimeSpan.FromSeconds(5));
        cut.WaitForButton("OK").Click();
        // A second message right after a successful one is refused, and only "Hi" ends up in the
        // Feedback table, so the refused message is not stored.
        Send("Hi again", "Another message");
        cut.WaitForAssertion(() => Assert.Contains("one message every 10 minutes", cut.Markup), TimeSpan.FromSeconds(5));
        Assert.Equal(["Hi"], host.Query("SELECT Title FROM Feedback"));
    }

    [Fact]
    public void J34_Donate_OpensThePaymentPageOfTheChosenMethodAndAmount()
    {
        using var ctx = new AppTestContext();
        var cut = ctx.RenderWithDialogs<Donate>();
        string Link() => cut.FindAll("a").Single(a => a.TextContent.Contains("Donate")).GetAttribute("href")!;
        // Until a method and an amount are chosen, the Donate link is "#".
        Assert.Equal("#", Link());

        // The second radio picks the payment method; after the amount 10 is clicked, the href
        // carries both the method and the amount.
        cut.FindAll("input[type=radio]")[1].Change(true);
        cut.WaitForButton("10").Click();

        Assert.Equal("https://donate.example/stripe/10", Link());
    }

    [Fact]
    public void J36_SharingATask_SavesTheChosenUsers()
    {
        using var host = new WebApiHost();
        using var ctx = SignedIn(host, "1700000000001", "customer");
        var sharing = ctx.RenderWithDialogs<Shared.Pages.Index>();
        sharing.WaitForButton("Share a task").Click();
        // Typing the task's key loads it; the dialog then lists Alex as a user to share with.
        sharing.WaitForElement("input[type=text]").Input("1700000000501");

        sharing.WaitForAssertion(() => Assert.Contains("Alex", sharing.Markup), TimeSpan.FromSeconds(5));
        sharing.WaitForAssertion(() => Assert.Contains("Share via email, WhatsApp, Viber or other platforms", sharing.Markup), TimeSpan.FromSeconds(5));
        sharing.FindAll("input[type=checkbox]")[0].Change(true);
        Thread.Sleep(300); // the choice is written after a short pause per user
        sharing.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click();

        // The sharing row is written in the background, so the AuthUsersTodo table is polled for
        // up to five seconds.
        Assert.True(SpinWait.SpinUntil(() => host.Query("SELECT AuthUsers_UnixTS FROM AuthUsersTodo WHERE Todo_UnixTS = '1700000000501'").Contains("1700000000002"), TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task J20_Settings_AreLoadedFromTheWebApi_AndAChangedOneIsSaved()
    {
        using var host = new WebApiHost();
        using var ctx = SignedIn(host, "1700000000002", "barber");
        // Initializing the app loads the settings metadata from the web API; exactly
        // StorageLocation and Nickname come back, in that order.
        await ctx.Services.GetRequiredService<IAppInitializerBase>().AppInitializeAsync(typeof(AppStartup).Assembly);
        Assert.Equal(["StorageLocation", "Nickname"], ctx.AppState.SettingsMeta.Select(s => s.ParaName));

        var cut = ctx.RenderWithDialogs<AppStateSettings>();
        cut.FindAll("button.accordion-button").Single(b => b.TextContent.Contains("Nickname")).Click();
        cut.Find("input[type=text]").Input("Alexander");
        cut.WaitForButton("Save").Click();

        // The new nickname is polled for in AppParameter, under the signed-in user's key.
        Assert.True(SpinWait.SpinUntil(() => host.Query("SELECT ParameterValue FROM AppParameter WHERE ParameterName = 'Nickname' AND AuthUsers_UnixTS = '1700000000002'").SequenceEqual(["Alexander"]), TimeSpan.FromSeconds(5)));
        // Declining to save a changed storage location keeps the page open, reloading nothing.
        var navigation = ctx.Services.GetRequiredService<Bunit.TestDoubles.BunitNavigationManager>();
        // The history must first hold exactly one entry, so that a reload after the declined
        // storage change would show as a second entry.
        Assert.True(SpinWait.SpinUntil(() => navigation.History.Count == 1, TimeSpan.FromSeconds(5)));
        cut.FindAll("button.accordion-button").Single(b => b.TextContent.Contains("Storage location")).Click();
        cut.WaitForElement("select#idStorageLocation", TimeSpan.FromSeconds(5)).Change("1");
        cut.WaitForButton("Save").Click();
        cut.WaitForButton("No").Click();
        // SpinUntil returning false after one second means no navigation happened.
        Assert.False(SpinWait.SpinUntil(() => navigation.History.Count > 1, TimeSpan.FromSeconds(1)));
        // A changed storage location signs out through the page's logout form, then reloads the
        // app: the form's post is done before the browser's call returns, so the reload cannot
        // cancel it.
        Assert.Equal("post /api/logout | to http://localhost/ | returned", BrowserScript.Run(
            "p11LibInternal = { log: () => {} }; document = { getElementById: () => ({ action: '/api/logout', submit: () => console.log('submit') }) }; FormData = function () {}; " +
            "location = { assign: u => console.log('to ' + u) }; fetch = async url => { await new Promise(done => setTimeout(done, 50)); console.log('post ' + url); return { url: 'http://localhost/' }; }",
            "await pE_Web.submitLogoutForm(); console.log('returned');", cut.Find("script").TextContent));
    }

    [Fact]
    public void SettingMetadata_IsChangedOnlyByAnotherValue()
    {
        // ResetChanged clears the flag after construction, so only later writes count. Writing
        // equal values keeps Changed false, and the clone's flag changes without touching the
        // original's.
        var setting = new SettingMetadataModel { ValStr = "a", ValBool = true };
        setting.ResetChanged();

        setting.ValStr = "a";
        setting.ValBool = true;
        Assert.False(setting.Changed);
        var copy = (SettingMetadataModel)setting.Clone();
        copy.ValStr = "b";
        Assert.True(copy.Changed);
        Assert.False(setting.Changed);
    }

    [Fact]
    public void J38_Demo_SchedulesTheNotification_AndLoadsASquareImage()
    {
        using var host = new WebApiHost();
        using var ctx = SignedIn(host, "1700000000002", "barber");
        // The media.load call is set up to return two image data URLs, so the page gets images
        // without a real file picker.
        ctx.JSInterop.Setup<string[]?>("pE_Web.media.load", _ => true).SetResult(["data:image/jpeg;base64,AAAA", "data:image/jpeg;base64,BBBB"]);
        var cut = ctx.RenderWithDialogs<PEdemo>();

        cut.WaitForButton("Send").Click();
        // Send with an empty text shows a warning; the schedule call count later reaching exactly
        // 1 shows that this first press scheduled nothing.
        cut.WaitForAssertion(() => Assert.Contains("Bitte geben Sie eine lokale Benachrichtigung ein!", cut.Markup), TimeSpan.FromSeconds(5));
        cut.Find("textarea").Input("Your appointment is soon");
        // The test waits until the typed text is bound back into the textarea before sending.
        cut.WaitForAssertion(() => Assert.Equal("Your appointment is soon", cut.Find("textarea").GetAttribute("value")));
        cut.WaitForButton("Send").Click();
        Assert.True(SpinWait.SpinUntil(() => ctx.JSInterop.Invocations["pE_Web.notifications.schedule"].Count == 1, TimeSpan.FromSeconds(5)));
        var scheduled = ctx.JSInterop.Invocations["pE_Web.notifications.schedule"][0];
        Assert.Equal("Your appointment is soon", scheduled.Arguments[2]);
        // The fourth argument must lie between 19000 and 20000, a window that leaves room for the
        // time between the click and the call.
        Assert.InRange(Convert.ToInt64(scheduled.Arguments[3]), 19000, 20000);

        // Changing the file input starts loading through pE_Web.media.load, whose second argument
        // must be true.
        cut.Find("input[type=file]").Change("");
        cut.WaitForAssertion(() => Assert.Contains("data:image/jpeg;base64,", cut.Find("img").GetAttribute("src")), TimeSpan.FromSeconds(5));
        Assert.Equal(true, ctx.JSInterop.Invocations["pE_Web.media.load"].Single().Arguments[1]);

        // The image comes back from the browser in one message to the app's hub: one of a few
        // megabytes must not drop the connection.
        using var app = new WebApplicationFactory<pMunus.Web.Components.App>();
        // ComponentHub is not public, so it is found by name, and
        // IOptions<HubOptions<ComponentHub>> is built and resolved by reflection. Its Value, read
        // as HubOptions, must allow at least 8 × 1024 × 1024 = 8,388,608 bytes per message.
        var hub = typeof(Microsoft.AspNetCore.Components.Server.CircuitOptions).Assembly.GetType("Microsoft.AspNetCore.Components.Server.ComponentHub")!;
        object options = app.Services.GetRequiredService(typeof(IOptions<>).MakeGenericType(typeof(HubOptions<>).MakeGenericType(hub)));
        Assert.True(((HubOptions)options.GetType().GetProperty("Value")!.GetValue(options)!).MaximumReceiveMessageSize >= 8 * 1024 * 1024);
    }
}
