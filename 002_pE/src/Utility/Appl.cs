using System.Security.Cryptography;
using pE.Services.AppState;

namespace pE.Utility
{
    /// <summary>
    /// This program's fixed values: its name, version and the keys it stores values under.
    /// </summary>
    public static class Appl
    {
        public static string ApplicationName { get; } = "Appointments";
        public static string ApplicationDescription { get; } = "Book your appointment with your barber.";
        public static string AppVersion { get; } = "1.0.0";
        public static string Company { get; } = "example";
        public static string DefaultErrorText { get; } = "An error has occurred.";
        public static string StorageLocation { get; } = "storagelocation_" + ApplicationName;
        public static string OauthToken { get; } = "oauthtoken_" + ApplicationName;
        public static string ApplicationNamePepper { get; } = ApplicationName + "_pepper";
        /// <summary>Milliseconds the device's storage is given to keep a value.</summary>
        public static int TaskDelay_Capacitor { get; } = 100;
        public static bool IsDebugEnabled { get; } = false;

        public static IEnumerable<VersionChangeLog> VersionChangeLog { get; } =
        [
            new VersionChangeLog { Version = "1.0.0", Date = "2026-12-14", ChangeLog = "First version." }
        ];

        /// <summary>The MIME type of an image by the first bytes of its base64 text; JPEG when unknown.</summary>
        public static string DetectMimeFromBase64(string base64) => base64 switch
        {
            _ when base64.StartsWith("iVBOR") => "image/png",
            _ when base64.StartsWith("R0lGOD") => "image/gif",
            _ when base64.StartsWith("UklGR") => "image/webp",
            _ => "image/jpeg"
        };

        /// <summary>Ten random digits and capitals in two groups, e.g. "7QK2M-9XD4P".</summary>
        public static string GenerateBackupCode()
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            string code = RandomNumberGenerator.GetString(chars, 10);
            return code[..5] + "-" + code[5..];
        }
    }

    public static class ErrorHelper
    {
        /// <summary>The message with the place it came from, where that is given.</summary>
        public static string GetErrorContext(string message, string? member = null, string? file = null, int line = 0)
        {
            if (member == null) return message;
            return file == null ? $"{message} ({member})" : $"{message} ({member}, {file}:{line})";
        }
    }

    public static class TranslationLanguages
    {
        /// <summary>The languages of the texts: code and name. AR is written right to left.</summary>
        public static Dictionary<string, string> AvailableLanguages { get; } = new()
        {
            { "EN", "English" }, { "DE", "Deutsch" }, { "FR", "Français" }, { "IT", "Italiano" },
            { "AR", "العربية" }, { "ZH", "中文" }, { "HI", "हिन्दी" }, { "ES", "Español" },
            { "ID", "Bahasa Indonesia" }, { "PT", "Português" }, { "SRL", "Srpski (latinica)" }, { "SRC", "Српски (ћирилица)" }
        };

        /// <summary>A code as a lang attribute: lowercased, "EN" gives "en"; the Serbian codes name their script.</summary>
        public static string HtmlLang(string code) => code switch { "SRL" => "sr-Latn", "SRC" => "sr-Cyrl", _ => code.ToLower() };
    }

    /// <summary>
    /// The answers of the web API that the app explains to the user; parsed by name or number.
    /// </summary>
    public enum MSG_CODES
    {
        Unknown, no_userotp, no_user, locked, error_no_otp_empty, error_resetloginattempts, verifytotp_failed,
        error_selectotp, deleteotp_failed, empty_email_passwordhash, empty_secret, mssql_result_wrong_format,
        empty_mssql_result, empty_json, record_exists_no_adding, no_feedback_value, no_feedback_result,
        no_storeurl_value, no_storeurl_result, no_case, no_connection, no_result, empty_pollingid, no_userid
    }
}
