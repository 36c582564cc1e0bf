using System.Diagnostics.CodeAnalysis;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Base class for authentication models.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class AuthenticationModelBase
    {
    }

    /// <summary>
    /// Keeps the public properties when the app is trimmed, so code that reads them by reflection
    /// still finds them.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)]
    public class AccountPasswordModel
    {
        /// <summary>
        /// Empty-string defaults mean bound inputs never start as null.
        /// </summary>
        public string Account { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string PasswordRepeat { get; set; } = string.Empty;
    }

    /// <summary>
    /// Defines the data model specifically for the P11Login feature. This class holds all data required for a user
    /// login attempt.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)]
    public class LoginModel : AccountPasswordModel
    {
        /// <summary>
        /// Starts as "EN", the same default as Sprache in ClientStorageModel.
        /// </summary>
        public string Language { get; set; } = "EN";
        public bool Register { get; set; }
        public bool Termseula { get; set; }

        public string OtpUserDigitInput { get; set; } = string.Empty;
        public string OtpBackupCode { get; set; } = string.Empty;
        public IdentityProvider Idp { get; set; } = IdentityProvider.JALTETOR;
    }

    /// <summary>
    /// Holds the data required for a password change request.
    /// </summary>
    public class ChangePasswordRequestModel : AccountPasswordModel
    {
        /// <summary>
        /// The change-password component compares NewPasswordRepeat with NewPassword; it does not
        /// read the inherited PasswordRepeat.
        /// </summary>
        public string NewPassword { get; set; } = string.Empty;
        public string NewPasswordRepeat { get; set; } = string.Empty;
    }
}
