/*
 * Covers sign-in, one-time codes, lockout, the cookie login and logout endpoints, the terms gate,
 * translations, error codes and the connectivity badge. UI tests type into AuthenticationLogin and
 * expect pE_Web.submitForm with the ticket placed in #LoginForm. Service tests call
 * IAuthenticationBase directly against a WebApiHost. The cookie test runs the web app through
 * WebApplicationFactory, aimed at the host's URL, and posts forms to /api/login and /api/logout.
 * StartSignedIn renders the full Routes for a signed-in customer and waits for the terms gate
 * before any test acts.
 */
using System.Net;
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using OtpNet;
using p11.UI;
using pE.Services.Authentication;
using pE.Services.Dam;

namespace Tests.SignIn;

public class SignInTests
{
    /// <summary>
    /// This is the customer's key; tests compare a ticket's UnixTS and the login form's UnixTS
    /// input with it.
    /// </summary>
    private const string Customer = "1700000000001";


    /// <summary>
    /// Fills the first text and password inputs, then clicks the first button whose text contains
    /// Sign in.
    /// </summary>
    private static void SignIn(IRenderedComponent<Microsoft.AspNetCore.Components.IComponent> cut, string account, string password)
    {
        cut.Find("input[type=text]").Input(account);
        cut.Find("input[type=password]").Input(password);
        cut.FindAll("button").First(b => b.TextContent.Contains("Sign in")).Click();
    }

    [Fact]
    public void J31_SignIn_WithTheRightPassword_PostsTheTicketToLogin()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var cut = ctx.RenderWithDialogs<AuthenticationLogin>();

        // The account is typed with different letter case and still signs in as Customer.
        SignIn(cut, "Customer@Example.com", "customer");

        cut.WaitForAssertion(() => Assert.Contains(ctx.JSInterop.Invocations, i => i.Identifier == "pE_Web.submitForm"), TimeSpan.FromSeconds(5));
        Assert.Equal(Customer, cut.Find("#LoginForm input[name=UnixTS]").GetAttribute("value"));
        // The token only has to be non-empty; its value is not checked here.
        Assert.NotEmpty(cut.Find("#LoginForm input[name=WebApiToken]").GetAttribute("value")!);
    }

    [Fact]
    public void J31_SignIn_WithAWrongPassword_ShowsTheAnswerOfTheWebApi()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var cut = ctx.RenderWithDialogs<AuthenticationLogin>();

        SignIn(cut, "customer@example.com", "wrong");

        cut.WaitForAssertion(() => Assert.Contains("User account and/or password not found.", cut.Markup), TimeSpan.FromSeconds(5));
        // After a wrong password the login form is never submitted.
        Assert.DoesNotContain(ctx.JSInterop.Invocations, i => i.Identifier == "pE_Web.submitForm");
    }

    [Fact]
    public async Task J28_J31_AnAccountWithASecret_AsksForTheOneTimeCode_AndSignsInWithIt()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var cut = ctx.RenderWithDialogs<AuthenticationLogin>();

        SignIn(cut, "admin@example.com", "admin");
        cut.WaitForAssertion(() => Assert.Contains("Please enter the code of your authenticator app.", cut.Markup), TimeSpan.FromSeconds(5));

        var authentication = ctx.Services.GetRequiredService<IAuthenticationBase>();
        // A code of six zeros is rejected with verifytotp_failed. The right code is then computed
        // with OtpNet from the account's base32 secret at the current time, so it falls in the
        // time step the web API checks.
        var wrong = await authentication.Login(new LoginModel { Account = "admin@example.com", Password = "admin", OtpUserDigitInput = "000000" });
        Assert.Equal("verifytotp_failed", wrong.out_err);
        string code = new Totp(Base32Encoding.ToBytes("JBSWY3DPEHPK3PXP")).ComputeTotp();
        var ticket = await authentication.Login(new LoginModel { Account = "admin@example.com", Password = "admin", OtpUserDigitInput = code });
        Assert.Equal("", ticket.out_err);
        // CheckToken accepts the returned token and key and reports the admin role, so the ticket
        // is usable.
        Assert.Equal("admin", (await authentication.CheckToken(new AuthTicketDto { WebApiToken = ticket.WebApiToken, UnixTS = ticket.UnixTS }))!.UserRole);
    }

    [Fact]
    public async Task FiveWrongPasswords_LockTheAccount()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var authentication = ctx.Services.GetRequiredService<IAuthenticationBase>();
        var wrong = new LoginModel { Account = "customer@example.com", Password = "wrong" };

        // Each of the five wrong passwords answers no_user. The sixth attempt answers locked even
        // with the right password.
        for (int i = 0; i < 5; i++) Assert.Equal("no_user", (await authentication.Login(wrong)).out_err);

        Assert.Equal("locked", (await authentication.Login(new LoginModel { Account = "customer@example.com", Password = "customer" })).out_err);
    }

    [Fact]
    public async Task J31_J22_LoginSetsTheCookieOfTheTicketsUser_AndLogoutRemovesIt()
    {
        using var host = new WebApiHost();
        // The web app is pointed at the host's URL and given the CheckToken endpoint, so it checks
        // posted tickets against the host.
        using var app = new WebApplicationFactory<pMunus.Web.Components.App>().WithWebHostBuilder(b =>
        {
            b.UseSetting("WebApi:Url", host.Url);
            b.UseSetting("WebApi:Endpoints:endpoint_CheckToken", "api/CheckToken");
        });
        // With auto redirect off, the login's redirect response and its Set-Cookie headers stay
        // visible.
        using var client = app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        using var ctx = host.App();
        var ticket = await ctx.Services.GetRequiredService<IAuthenticationBase>().Login(new LoginModel { Account = "customer@example.com", Password = "customer" });

        // A token the web API never issued gets no cookie, even with a real user key.
        var forged = await client.PostAsync("/api/login", new FormUrlEncodedContent(new Dictionary<string, string> { ["WebApiToken"] = "forged", ["UnixTS"] = Customer }));
        Assert.False(forged.Headers.Contains("Set-Cookie"));

        var login = await client.PostAsync("/api/login", new FormUrlEncodedContent(new Dictionary<string, string> { ["WebApiToken"] = ticket.WebApiToken, ["UnixTS"] = ticket.UnixTS }));
        Assert.Equal(HttpStatusCode.Redirect, login.StatusCode);
        Assert.Contains(login.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Cookies="));

        var logout = await client.PostAsync("/api/logout", new FormUrlEncodedContent(new Dictionary<string, string> { ["logout"] = "true" }));
        // Logout answers with the auth cookie emptied and already expired, so the browser drops
        // it.
        Assert.Contains(logout.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Cookies=;") && c.Contains("expires=Thu, 01 Jan 1970"));
    }

    [Fact]
    public async Task J22_LogoutButton_PostsTheLogoutForm()
    {
        using var ctx = new AppTestContext();

        // Clicking the visible button runs pE_Web.submitLogoutForm for the form whose action is
        // /api/logout.
        var cut = ctx.Render<AuthenticationLogout>(p => p.Add(x => x.Text, "Logout"));
        cut.Find("button").Click();

        cut.WaitForAssertion(() => Assert.Contains(ctx.JSInterop.Invocations, i => i.Identifier == "pE_Web.submitLogoutForm"), TimeSpan.FromSeconds(5));
        Assert.Equal("/api/logout", cut.Find("form#LogoutForm").GetAttribute("action"));

        // Without its button, the parent signs out through the handler it is handed.
        Func<Task>? logout = null;
        // With IsButtonHidden, the component hands its logout function to OnExternalLogoutTrigger.
        // Invoking that function submits the same form, which brings this context's count to two.
        var hidden = ctx.Render<AuthenticationLogout>(p => p.Add(x => x.IsButtonHidden, true).Add(x => x.OnExternalLogoutTrigger, handler => { logout = handler; }));
        await hidden.InvokeAsync(logout!);
        Assert.Equal(2, ctx.JSInterop.Invocations.Count(i => i.Identifier == "pE_Web.submitLogoutForm"));
    }

    private static (AppTestContext ctx, IRenderedComponent<Shared.Routes> cut) StartSignedIn(WebApiHost host)
    {
        var ctx = host.App();
        ctx.Auth.SetAuthorized("customer@example.com");
        ctx.Auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, Customer), new Claim(ClaimTypes.Role, "customer"));
        // The render is marked as interactive on Server, and every eval call answers true.
        ctx.SetRendererInfo(new Microsoft.AspNetCore.Components.RendererInfo("Server", true));
        ctx.JSInterop.Setup<bool>("eval", _ => true).SetResult(true);
        var cut = ctx.Render<Shared.Routes>();
        // The wait is longer here because the whole app starts before the terms gate with its
        // Accept button appears.
        cut.WaitForAssertion(() => Assert.Contains("Accept", cut.Markup), TimeSpan.FromSeconds(15));
        return (ctx, cut);
    }

    [Fact]
    public async Task J01_TermsGate_Accepting_SavesTheAcceptance_AndOpensTheApp()
    {
        using var host = new WebApiHost();
        var (ctx, cut) = StartSignedIn(host);
        using var _ = ctx;
        // With a host running, the app counts as connected to the cloud.
        Assert.True(ctx.AppState.IsCloudConnected);

        // German is chosen and both documents are opened; their German texts must show before
        // Accept is pressed.
        cut.Find("select").Change("DE");
        cut.FindAll("button[title=Open]")[0].Click();
        cut.FindAll("button[title=Open]")[1].Click();
        cut.WaitForAssertion(() => Assert.Contains("Allgemeine Geschäftsbedingungen", cut.Markup), TimeSpan.FromSeconds(5));
        cut.WaitForAssertion(() => Assert.Contains("Geltungsbereich dieses Vertrags", cut.Markup), TimeSpan.FromSeconds(5));
        cut.FindAll("button").First(b => b.TextContent.Trim() == "Accept").Click();

        cut.WaitForAssertion(() => Assert.Contains("href=\"imprint\"", cut.Markup), TimeSpan.FromSeconds(10));
        // The acceptance is read back through IDamBase.Scalar with the case name and the customer
        // key; out_value_bool is the stored flag.
        var accepted = await ctx.Services.GetRequiredService<IDamBase>().Scalar(new() { ["@Case_"] = "SelectTermsAccepted>>AuthUsers", ["@AuthUsers_UnixTS"] = Customer });
        Assert.True(accepted.out_value_bool);
    }

    [Fact]
    public void J01_TermsGate_Refusing_SignsOut()
    {
        using var host = new WebApiHost();
        var (ctx, cut) = StartSignedIn(host);
        using var _ = ctx;

        // Cancel shows the rejection message, and its Ok leads to pE_Web.submitLogoutForm.
        cut.FindAll("button").First(b => b.TextContent.Trim() == "Cancel").Click();
        cut.WaitForAssertion(() => Assert.Contains("Terms/Conditions/EULA rejected", cut.Markup), TimeSpan.FromSeconds(5));
        cut.FindAll("button").First(b => b.TextContent.Trim() == "Ok").Click();

        Assert.True(SpinWait.SpinUntil(() => ctx.JSInterop.Invocations.Any(i => i.Identifier == "pE_Web.submitLogoutForm"), TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task T_TranslatesWithTheWebApisTexts_ElseReturnsTheKey()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();

        // Passing true takes the texts from the web API. A key with no text comes back unchanged,
        // and loading EN again turns Back back into English.
        await ctx.AppState.LoadTranslations(true, "DE");

        Assert.Equal("Zurück", ctx.AppState.T("Back"));
        Assert.Equal("No such text", ctx.AppState.T("No such text"));
        await ctx.AppState.LoadTranslations(true, "EN");
        Assert.Equal("Back", ctx.AppState.T("Back"));
    }

    [Fact]
    public void J32_AuthenticationError_ShowsTheMessageOfACodeByNameOrNumber_AndNothingForAnUnknownOne()
    {
        using var ctx = new AppTestContext();
        var byNumber = ctx.Render(b =>
        {
            b.OpenComponent<AuthenticationError>(0);
            // The code "2", given as a number, shows the same wrong-password message the sign-in
            // page shows. Each error is rendered next to a P11MessageBox, where the message
            // appears.
            b.AddComponentParameter(1, "ErrorCode", "2");
            b.CloseComponent();
            b.OpenComponent<P11MessageBox>(2);
            b.CloseComponent();
        });
        byNumber.WaitForAssertion(() => Assert.Contains("User account and/or password not found.", byNumber.Markup));

        using var other = new AppTestContext();
        var unknown = other.Render(b =>
        {
            b.OpenComponent<AuthenticationError>(0);
            b.AddComponentParameter(1, "ErrorCode", "no such code");
            b.CloseComponent();
            b.OpenComponent<P11MessageBox>(2);
            b.CloseComponent();
        });
        // An unknown code opens no dialog at all.
        Assert.DoesNotContain("role=\"dialog\"", unknown.Markup);
    }

    [Fact]
    public void J37_ConnectivityBadge_FollowsTheCloudConnection()
    {
        using var ctx = new AppTestContext();
        // Without a cloud connection the badge shows Offline. UpdateIsCloudConnected(true) changes
        // it to Connected without the test rendering again.
        var cut = ctx.Render<garvaRo.Services.Platform.ConnectivityStatus>();
        Assert.Contains("Offline", cut.Markup);

        ctx.AppState.UpdateIsCloudConnected(true);

        cut.WaitForAssertion(() => Assert.Contains("Connected", cut.Markup));
    }
}
