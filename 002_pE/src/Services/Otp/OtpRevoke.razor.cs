using Microsoft.AspNetCore.Components;

namespace pE.Services.Otp
{
    /// <summary>
    /// No members. Its markup and logic are defined elsewhere.
    /// </summary>
    public class OtpRevoke : ComponentBase
    {
    }
}
