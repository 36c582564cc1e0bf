namespace pE.Services.Otp
{
    /// <summary>
    /// What the one-time code forms collect: the backup code with the account and password it
    /// belongs to, and the keys of the user.
    /// </summary>
    public class OtpParametersModel
    {
        public string UnixTS { get; set; } = "";
        public string AuthUsers_UnixTS { get; set; } = "";
        public string OtpBackupCode { get; set; } = "";
        public string Account { get; set; } = "";
        public string Password { get; set; } = "";

        public void Reset()
        {
            OtpBackupCode = "";
            Account = "";
            Password = "";
        }
    }
}

namespace pE.Services.Otp
{
    /// <summary>
    /// Texts of the reset form of two-factor sign-in; no member is read yet.
    /// </summary>
    public class OtpRevokeTextModel
    {
    }
}
