// The program's start: the Blazor Web App (interactive server) with every service it uses.
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using System.Security.Claims;
using pE.Services.Authentication;
using pE.Services.Dam;
using pMunus.Web;
using pMunus.Web.Components;

var builder = WebApplication.CreateBuilder(args);
// The static files of the class libraries (_content/...) are served from the build output too.
builder.WebHost.UseStaticWebAssets();
// A chosen photo comes back from the browser as a data URL in one message: a few megabytes.
builder.Services.AddRazorComponents().AddInteractiveServerComponents().AddHubOptions(options => options.MaximumReceiveMessageSize = 32 * 1024 * 1024);
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddAppServices();

var app = builder.Build();
if (!app.Environment.IsDevelopment())
{
    app.UseExceptionHandler("/Error", createScopeForErrors: true);
}
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapStaticAssets();
// Signs in with a ticket the web API gave the sign-in form: the cookie carries the user's key,
// role and identity provider.
app.MapPost("/api/login", async (HttpContext context, IAuthenticationBase authentication) =>
{
    var form = await context.Request.ReadFormAsync();
    var user = await authentication.CheckToken(new AuthTicketDto { WebApiToken = form["WebApiToken"], UnixTS = form["UnixTS"] });
    if (user == null) return Results.Redirect("/");
    var identity = new ClaimsIdentity(
    [
        new Claim(ClaimTypes.NameIdentifier, user.UnixTS),
        new Claim(ClaimTypes.Role, user.UserRole),
        new Claim(AuthenticationBase.IdPClaim, user.IdP),
    ], CookieAuthenticationDefaults.AuthenticationScheme);
    await context.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, new ClaimsPrincipal(identity));
    return Results.Redirect("/");
});
app.MapPost("/api/logout", async (HttpContext context) =>
{
    await context.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
    return Results.Redirect("/");
});
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Shared.Routes).Assembly);

app.Run();

public partial class Program { }
