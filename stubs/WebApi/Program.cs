// Stands in for the program's cloud web API, which cannot be had: the endpoints the app calls,
// answered from SQLite. Address and database come from appsettings.json.
using WebApi;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<Database>();
builder.Services.AddSingleton<Cases>();
builder.Services.AddSingleton<SignIn>();
builder.Services.AddSignalR();

var app = builder.Build();
app.Services.GetRequiredService<Database>();

app.MapPost("/api/SetData", (Dictionary<string, string> parameters, Cases cases) => cases.Scalar(parameters));
app.MapPost("/api/GetScalar", (Dictionary<string, string> parameters, Cases cases) => cases.Scalar(parameters));
app.MapPost("/api/GetRows", (Dictionary<string, string> parameters, Cases cases) => cases.Rows(parameters));

app.MapPost("/api/GetTokenDataTPCuser", (Dictionary<string, string> request, SignIn signIn) => signIn.Token(request));
app.MapPost("/api/CheckToken", (Dictionary<string, string> request, SignIn signIn) =>
    signIn.CheckToken(request) is { } user ? Results.Ok(user) : Results.Unauthorized());
app.MapPost("/api/ChangePassword", (Dictionary<string, string> request, SignIn signIn) => signIn.ChangePassword(request));
app.MapPost("/api/Authorizedconnection", (Dictionary<string, string> request, SignIn signIn) => signIn.GenerateOtp(request));
// The sender is the name or e-mail given, else the address the message came from.
app.MapPost("/api/Feedback", (Dictionary<string, string> request, Cases cases, HttpContext context) =>
    cases.Feedback(request, string.IsNullOrWhiteSpace(request.GetValueOrDefault("NameEmail")) ? context.Connection.RemoteIpAddress?.ToString() ?? "" : request["NameEmail"].Trim().ToLowerInvariant()));
app.MapGet("/api/ExcelLang", (string language) => Translations.Of(language));
app.MapHub<AuthHub>("/authhub");

app.Run();
