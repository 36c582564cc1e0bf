/*
 * Drives the account components as a signed-in barber and checks their effects from outside the
 * markup: by signing in again through the app's own authentication service and reading out_err,
 * and by the JavaScript calls bUnit records. Tests that need the web API build their own host and
 * context and dispose both. Components that raise message boxes are rendered beside the dialog and
 * toast hosts, so those boxes appear in the markup. Clicks start work that finishes after Click
 * returns, so results are awaited with WaitForAssertion or polled for up to five seconds. The last
 * test calls the security server's encryption and hashing directly.
 */
using System.Security.Claims;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using OtpNet;
using p11.UI;
using pE.Services.AppState;
using pE.Services.Authentication;
using pE.Services.Dam;
using pE.Services.Otp;
using pE.Services.ServerShared;
using pE.Utility;

namespace Tests.Account;

/// <summary>
/// The account panel and what it reaches, for a signed-in barber, against the web API stand-in.
/// </summary>
public class AccountTests
{
    /// <summary>
    /// Goes into the NameIdentifier claim, so the components act for this user id.
    /// </summary>
    private const string AlexUser = "1700000000002";

    /// <summary>
    /// Marks the context authorized under the e-mail and gives it the user id, the role barber
    /// (which J21 looks for) and the identity-provider claim; the caller owns the returned context
    /// and disposes it.
    /// </summary>
    private static AppTestContext SignedInAlex(WebApiHost host)
    {
        var ctx = host.App();
        ctx.Auth.SetAuthorized("alex@example.com");
        ctx.Auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, AlexUser), new Claim(ClaimTypes.Role, "barber"), new Claim(AuthenticationBase.IdPClaim, "jaltetor"));
        return ctx;
    }



    /// <summary>
    /// Signs in through the registered IAuthenticationBase with the test account. Code and backup
    /// default to empty, so a plain password sign-in is tried. These tests read an empty out_err as
    /// success, "no_user" for a wrong or deleted account and "no_userotp" when two-factor sign-in
    /// needs a code.
    /// </summary>
    private static Task<ClientStorageModel> Login(AppTestContext ctx, string password, string code = "", string backup = "") =>
        ctx.Services.GetRequiredService<IAuthenticationBase>().Login(new LoginModel { Account = "alex@example.com", Password = password, OtpUserDigitInput = code, OtpBackupCode = backup });

    /// <summary>
    /// Polls bUnit's recorded JS invocations until one with this identifier appears, for at most
    /// five seconds. A timeout returns false, so Assert.True fails instead of the test hanging.
    /// </summary>
    private static bool Called(AppTestContext ctx, string identifier) =>
        SpinWait.SpinUntil(() => ctx.JSInterop.Invocations.Any(i => i.Identifier == identifier), TimeSpan.FromSeconds(5));

    [Fact]
    public void J21_AccountPanel_ShowsTheUserAndItsActions()
    {
        using var host = new WebApiHost();
        using var ctx = SignedInAlex(host);

        // Rendered without the dialog hosts, since it only reads the panel.
        var cut = ctx.Render<AuthenticationForm>();

        Assert.Contains("barber", cut.Find("dl").TextContent);
        // Substring match: each action needs at least one button whose text contains it.
        foreach (string action in new[] { "Logout", "Change Password", "Set up two-factor sign-in", "Reset two-factor sign-in", "Change PIN", "Expand GDPR" })
            Assert.Contains(cut.FindAll("button"), b => b.TextContent.Contains(action));
    }

    [Fact]
    public async Task J23_ChangePassword_WithMatchingNewPasswords_ChangesItAndSignsOut()
    {
        using var host = new WebApiHost();
        using var ctx = SignedInAlex(host);
        // RenderWithDialogs so the messages the component raises show up in cut.Markup.
        var cut = ctx.RenderWithDialogs<AuthenticationChangePassword>();
        cut.WaitForButton("Change Password").Click();
        // Filled by position as account, current password, new password and its repetition; a
        // reordered form breaks the test.
        var inputs = cut.FindAll("input");
        inputs[0].Input("alex@example.com");
        inputs[1].Input("barber");
        inputs[2].Input("new-secret");
        // A different repetition, so the first Save must be refused.
        inputs[3].Input("other");

        cut.WaitForButton("Save").Click();
        cut.WaitForAssertion(() => Assert.Contains("New passwords do not match.", cut.Markup), TimeSpan.FromSeconds(5));
        // The refused save left the old password working.
        Assert.Equal("", (await Login(ctx, "barber")).out_err);

        // Looked up again, since the list above was taken from an earlier render.
        cut.FindAll("input")[2].Input("new-secret");
        cut.FindAll("input")[3].Input("new-secret");
        cut.WaitForButton("Save").Click();
        // A successful change signs the user out through this script call.
        Assert.True(Called(ctx, "pE_Web.submitLogoutForm"));
        Assert.Equal("", (await Login(ctx, "new-secret")).out_err);
        // The old password no longer signs in.
        Assert.Equal("no_user", (await Login(ctx, "barber")).out_err);
    }

    [Fact]
    public async Task J24_ChangePin_StoresThePinEncryptedForThisAccount()
    {
        using var host = new WebApiHost();
        using var ctx = SignedInAlex(host);
        var cut = ctx.RenderWithDialogs<AuthenticationChangePin>();
        cut.WaitForButton("Change PIN").Click();
        var inputs = cut.FindAll("input");
        // Account, password and PIN, by position.
        inputs[0].Input("alex@example.com");
        // A wrong password is refused with the message below.
        inputs[1].Input("wrong");
        inputs[2].Input("4711");
        cut.WaitForButton("Save").Click();
        cut.WaitForAssertion(() => Assert.Contains("User does not exist locally!", cut.Markup), TimeSpan.FromSeconds(5));

        cut.FindAll("input")[1].Input("barber");
        cut.WaitForButton("Save").Click();
        Assert.True(Called(ctx, "pE_Web.storage.set"));

        // The PIN is saved under the key pin_Appointments; Single also fails if that key was
        // written more than once.
        var stored = ctx.JSInterop.Invocations["pE_Web.storage.set"].Single(i => Equals(i.Arguments[0], "pin_Appointments"));
        // Rebuilds the client info as the app hashes it: the pepper decrypted from the application
        // name, then the credentials and the account hashed with it.
        using var security = SecurityServerFactory.Create();
        var pepper = await security.DecryptPepperAsync(Appl.ApplicationNamePepper);
        var client = new PepperClientInfo
        {
            ApplicationNamePepper = pepper,
            PasHash = await security.HashCredentialsAsync("barber", "alex@example.com", pepper),
            AccountHash = await security.HashUsernameAsync("alex@example.com", pepper),
        };
#pragma warning disable CA1416
        var (_, account, pin) = await CookiePins.GetPinCookieValue((string)stored.Arguments[1]!, client);
#pragma warning restore CA1416
        Assert.Equal("alex@example.com", account);
        Assert.Equal("4711", pin);
    }

    [Fact]
    public void J25_StoredValues_AreListed_AndTheStorageLocationIsDeletedOnYes()
    {
        using var ctx = new AppTestContext();
        // Only these two storage keys answer; every other read gives null in loose mode.
        ctx.JSInterop.Setup<string?>("pE_Web.storage.get", "storagelocation_Appointments").SetResult("2");
        ctx.JSInterop.Setup<string?>("pE_Web.storage.get", "language_Appointments").SetResult("DE");
        var cut = ctx.RenderWithDialogs<AuthenticationCookies>();
        cut.WaitForAssertion(() => Assert.Contains("language_Appointments", cut.Markup), TimeSpan.FromSeconds(5));

        // The delete button is found by an aria-label naming the key; each button up to the match
        // must carry an aria-label, or the null-forgiving call throws.
        cut.FindAll("button").First(b => b.GetAttribute("aria-label")!.Contains("storagelocation_Appointments")).Click();
        // Yes in the confirmation box.
        cut.WaitForButton("Yes").Click();

        Assert.True(Called(ctx, "pE_Web.storage.remove"));
        // Exactly one removal, of that key only.
        Assert.Equal("storagelocation_Appointments", ctx.JSInterop.Invocations["pE_Web.storage.remove"].Single().Arguments[0]);
    }

    [Fact]
    public async Task J26_J27_DeleteCloudData_KeepsTheAccount_DeleteAccount_RemovesIt()
    {
        using var host = new WebApiHost();
        using var ctx = SignedInAlex(host);
        var cut = ctx.RenderWithDialogs<AuthenticationForm>();
        // The delete buttons appear only after the GDPR part is expanded.
        cut.WaitForButton("Expand GDPR").Click();

        cut.WaitForButton("Delete cloud data").Click();
        cut.WaitForButton("Yes").Click();
        Assert.True(Called(ctx, "pE_Web.submitLogoutForm"));
        // Deleting the cloud data signs out but keeps the account.
        Assert.Equal("", (await Login(ctx, "barber")).out_err);

        cut.WaitForButton("Delete cloud account").Click();
        cut.WaitForButton("Yes").Click();
        // Polls the sign-in, blocking on Result, until it reports no_user, for up to five seconds.
        Assert.True(SpinWait.SpinUntil(() => Login(ctx, "barber").Result.out_err == "no_user", TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task J30_J28_J29_TwoFactor_SetUp_SignInWithTheCode_ThenResetWithTheBackupCode()
    {
        // Without the web API no secret is made, and the user is told so.
        using (var offline = new AppTestContext())
        {
            var failed = offline.RenderWithDialogs<OtpSetup>();
            failed.WaitForAssertion(() => Assert.Equal("Error", failed.Find("div[role=dialog] h5").TextContent), TimeSpan.FromSeconds(5));
        }
        using var host = new WebApiHost();
        using var ctx = SignedInAlex(host);

        var setup = ctx.RenderWithDialogs<OtpSetup>();
        // The QR code is drawn as an svg once the secret exists.
        setup.WaitForAssertion(() => Assert.Contains("<svg", setup.Markup), TimeSpan.FromSeconds(5));
        var values = setup.FindAll("input").Select(i => i.GetAttribute("value") ?? "").ToList();
        string secret = values.Single(v => v.StartsWith("otpauth://")).Split("secret=")[1].Split('&')[0];
        // The backup code is the one other input value longer than 20 characters.
        string backup = values.Single(v => v.Length > 20 && !v.StartsWith("otpauth://"));

        // With two-factor sign-in on, the password alone is refused.
        Assert.Equal("no_userotp", (await Login(ctx, "barber")).out_err);
        // The current code computed from the base32 secret completes the sign-in.
        Assert.Equal("", (await Login(ctx, "barber", new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp())).out_err);

        var revoke = ctx.RenderWithDialogs<OtpRevoke>();
        revoke.WaitForButton("Lost Authenticator?").Click();
        // At least nine inputs once the reset form is shown.
        revoke.WaitForAssertion(() => Assert.True(revoke.FindAll("input").Count >= 9), TimeSpan.FromSeconds(5));
        // The first six inputs are skipped; the reset form's backup code, account and password
        // follow them in this order.
        var fields = revoke.FindAll("input").Skip(6).ToList();
        fields[0].Input("WRONG-BACKUP");
        fields[1].Input("alex@example.com");
        fields[2].Input("barber");
        revoke.WaitForButton("Reset 2FA").Click();
        revoke.WaitForAssertion(() => Assert.Contains("Disabling otp/2FA failed.", revoke.Markup), TimeSpan.FromSeconds(5));
        // Closes the error box before the second try.
        revoke.WaitForButton("OK").Click();

        // Index 6 is the backup code field, the first of the fields above.
        revoke.FindAll("input")[6].Input(backup);
        revoke.WaitForButton("Reset 2FA").Click();

        revoke.WaitForAssertion(() => Assert.Contains("Two-factor sign-in is reset.", revoke.Markup), TimeSpan.FromSeconds(5));
        // After the reset the password alone signs in again.
        Assert.Equal("", (await Login(ctx, "barber")).out_err);
    }

    [Fact]
    public async Task SecurityServer_DecryptsOnlyWithTheKeyItEncryptedWith()
    {
        using var security = SecurityServerFactory.Create();
        // Two different names give the two keys the assertions compare.
        byte[] key = await security.DecryptPepperAsync("one"), other = await security.DecryptPepperAsync("other");

        string secret = await security.EncryptBase32SecretAsync("4711", key);

        Assert.Equal("4711", await security.DecryptBase32SecretAsync(secret, key));
        // ThrowsAny also accepts subclasses of CryptographicException.
        await Assert.ThrowsAnyAsync<System.Security.Cryptography.CryptographicException>(() => security.DecryptBase32SecretAsync(secret, other));
        // The account's case does not change the credentials hash.
        Assert.Equal(await security.HashCredentialsAsync("pw", "Alex@Example.com", key), await security.HashCredentialsAsync("pw", "alex@example.com", key));
        // The same credentials give another hash under another key.
        Assert.NotEqual(await security.HashCredentialsAsync("pw", "alex@example.com", key), await security.HashCredentialsAsync("pw", "alex@example.com", other));
    }
}
