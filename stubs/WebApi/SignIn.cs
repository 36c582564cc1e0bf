// Stands in for the sign-in service behind the cloud web API: account and password against the
// AuthUsers table, the one-time code for an account with an authenticator secret, and tickets.
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.AspNetCore.SignalR;
using OtpNet;

namespace WebApi;

/// <summary>The hub the app connects to while it runs; being connected means the cloud is reachable.</summary>
public sealed class AuthHub : Hub;

public sealed class SignIn(Database database)
{
    public const int MaxFailedAttempts = 5;
    public static readonly TimeSpan LockTime = TimeSpan.FromMinutes(15);

    /// <summary>A ticket (WebApiToken, UnixTS) for the account, or the MSG_CODES name of the failure in out_err.</summary>
    public Dictionary<string, string> Token(Dictionary<string, string> request)
    {
        using var connection = database.Open();
        string account = request.GetValueOrDefault("Account") ?? "";
        var user = Database.Rows(connection, "SELECT * FROM AuthUsers WHERE EmailHash = @EmailHash AND active = 1",
            new Dictionary<string, string> { ["@EmailHash"] = Cases.EmailHash(account) }).FirstOrDefault();
        if (user == null) return Failure("no_user");
        var keys = new Dictionary<string, string> { ["@UnixTS"] = (string)user["UnixTS"]! };
        if (user["LockedUntil"] is string locked && DateTimeOffset.Parse(locked, CultureInfo.InvariantCulture) > DateTimeOffset.UtcNow) return Failure("locked");

        if ((string?)user["PasswordHash"] != Cases.PasswordHash(keys["@UnixTS"], request.GetValueOrDefault("Password") ?? ""))
            return Failed(connection, keys, "no_user");

        if (user["otp"] is string secret && secret.Length > 0)
        {
            string backup = request.GetValueOrDefault("OtpBackupCode") ?? "", code = request.GetValueOrDefault("OtpUserDigitInput") ?? "";
            if (backup.Length > 0)
            {
                if (backup != (string?)user["OtpBackupCode"]) return Failed(connection, keys, "deleteotp_failed");
                Database.Command(connection, "UPDATE AuthUsers SET otp = NULL, OtpBackupCode = NULL WHERE UnixTS = @UnixTS", keys).ExecuteNonQuery();
            }
            else if (code.Length == 0) return Failure("no_userotp");
            else if (!new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp(code, out _, VerificationWindow.RfcSpecifiedNetworkDelay))
                return Failed(connection, keys, "verifytotp_failed");
        }

        keys["@Token"] = Base64UrlToken();
        keys["@Now"] = DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture);
        Database.Command(connection, "UPDATE AuthUsers SET IdPToken = @Token, LastLogin = @Now, FailedLoginAttempts = 0, LockedUntil = NULL WHERE UnixTS = @UnixTS", keys).ExecuteNonQuery();
        return new() { ["WebApiToken"] = keys["@Token"], ["UnixTS"] = keys["@UnixTS"], ["Email"] = account, ["Sprache"] = request.GetValueOrDefault("Language") ?? "EN", ["out_err"] = "" };
    }

    /// <summary>The user of a valid ticket (no hashes, no secret); null otherwise.</summary>
    public Dictionary<string, object?>? CheckToken(Dictionary<string, string> request)
    {
        using var connection = database.Open();
        return Database.Rows(connection, """
            SELECT ID, UnixTS, active, TermsAccepted, IdP, UserRole, LastUpdateUnixTS, FailedLoginAttempts, LastLogin FROM AuthUsers
            WHERE UnixTS = @UnixTS AND IdPToken = @WebApiToken AND active = 1
            """, new Dictionary<string, string> { ["@UnixTS"] = request.GetValueOrDefault("UnixTS") ?? "", ["@WebApiToken"] = request.GetValueOrDefault("WebApiToken") ?? "" }).FirstOrDefault();
    }

    /// <summary>
    /// The account's new password, when the current one is right; the answer in out_value_str is
    /// "updated:UnixTS", or "not_updated:-1:-1" for an account of another identity provider.
    /// </summary>
    public ScalarAnswer ChangePassword(Dictionary<string, string> request)
    {
        using var connection = database.Open();
        var user = Database.Rows(connection, "SELECT UnixTS, PasswordHash, IdP FROM AuthUsers WHERE UnixTS = @UnixTS AND EmailHash = @EmailHash",
            new Dictionary<string, string> { ["@UnixTS"] = request.GetValueOrDefault("@UnixTS") ?? "", ["@EmailHash"] = Cases.EmailHash(request.GetValueOrDefault("@EmailHash") ?? "") }).FirstOrDefault();
        if (user == null) return new ScalarAnswer("", "not_found:-1:-1");
        if ((string?)user["IdP"] != "jaltetor") return new ScalarAnswer("", "not_updated:-1:-1");
        string unixTS = (string)user["UnixTS"]!;
        if ((string?)user["PasswordHash"] != Cases.PasswordHash(unixTS, request.GetValueOrDefault("@PasswordHash") ?? "")) return new ScalarAnswer("", "wrong_password:-1:-1");
        Database.Command(connection, "UPDATE AuthUsers SET PasswordHash = @Hash WHERE UnixTS = @UnixTS",
            new Dictionary<string, string> { ["@UnixTS"] = unixTS, ["@Hash"] = Cases.PasswordHash(unixTS, request.GetValueOrDefault("@PasswordHashNew") ?? "") }).ExecuteNonQuery();
        return new ScalarAnswer("", "updated:" + unixTS, true);
    }

    /// <summary>A new authenticator secret for the user, kept with the backup code that resets it.</summary>
    public Dictionary<string, string> GenerateOtp(Dictionary<string, string> request)
    {
        if (string.IsNullOrEmpty(request.GetValueOrDefault("OtpBackupCode"))) return new() { ["err"] = "empty_secret" };
        using var connection = database.Open();
        var values = new Dictionary<string, string>
        {
            ["@UnixTS"] = request.GetValueOrDefault("AuthUsers_UnixTS") ?? "",
            ["@Secret"] = Base32Encoding.ToString(RandomNumberGenerator.GetBytes(20)),
            ["@Backup"] = request["OtpBackupCode"],
        };
        int updated = Database.Command(connection, "UPDATE AuthUsers SET otp = @Secret, OtpBackupCode = @Backup WHERE UnixTS = @UnixTS", values).ExecuteNonQuery();
        return updated == 1 ? new() { ["secret"] = values["@Secret"], ["err"] = "" } : new() { ["err"] = "no_userid" };
    }

    /// <summary>A failed attempt counts; the fifth in a row locks the account for a while.</summary>
    private static Dictionary<string, string> Failed(Microsoft.Data.Sqlite.SqliteConnection connection, Dictionary<string, string> keys, string error)
    {
        keys["@Until"] = DateTimeOffset.UtcNow.Add(LockTime).ToString("O", CultureInfo.InvariantCulture);
        Database.Command(connection, $"""
            UPDATE AuthUsers SET LockedUntil = CASE WHEN FailedLoginAttempts + 1 >= {MaxFailedAttempts} THEN @Until ELSE NULL END,
            FailedLoginAttempts = CASE WHEN FailedLoginAttempts + 1 >= {MaxFailedAttempts} THEN 0 ELSE FailedLoginAttempts + 1 END
            WHERE UnixTS = @UnixTS
            """, keys).ExecuteNonQuery();
        return Failure(error);
    }

    private static Dictionary<string, string> Failure(string error) => new() { ["out_err"] = error };

    private static string Base64UrlToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
