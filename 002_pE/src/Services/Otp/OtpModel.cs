/*
 * Plain data shapes for one-time-password setup and verification, holding a QR image as SVG text,
 * the OTP URI, a backup code, the user's entered code, a secret, an outcome flag and error text.
 */
namespace pE.Services.Otp;

public class OtpSetupDataModel
{
    public string QrSvg { get; set; } = string.Empty;
    public string OtpUri { get; set; } = string.Empty;
    public string BackupCode { get; set; } = string.Empty;
}

/// <summary>
/// Extends the setup shape, so one instance can carry the QR, URI and backup code together with the
/// verification input and its result.
/// </summary>
public class OtpModel : OtpSetupDataModel
{
    public bool success { get; set; }
    public string AuthUsers_ID { get; set; } = string.Empty;
    public string UserInputCode { get; set; } = string.Empty;
    public string secret { get; set; } = string.Empty;
    public string err { get; set; } = string.Empty;
}

public class OtpSetupResultModel
{
    public bool IsAccepted { get; set; }
}

public class OtpStatus
{
    public bool ResetRequested { get; set; }
}
