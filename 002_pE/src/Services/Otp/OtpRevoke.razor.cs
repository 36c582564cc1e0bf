using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Services.AppState;
using pE.Services.Authentication;

namespace pE.Services.Otp
{
    /// <summary>
    /// Resets two-factor sign-in with the backup code: the Otp component's revoke section collects
    /// it with the account and password, and the web API's sign-in clears the secret it belongs to.
    /// </summary>
    public class OtpRevoke : ComponentBase
    {
        [Inject] private IAuthenticationBase _authentication { get; set; } = null!;
        [Inject] private IAppStateBase _appState { get; set; } = null!;

        private string _error = "";
        private string _message = "";
        private int _attempt;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Otp>(0);
            builder.AddComponentParameter(1, "OnSecretEntered", EventCallback.Factory.Create<(string otpInput, string otpBackupCode, string account, string password)>(this, RevokeAsync));
            builder.CloseComponent();
            builder.OpenElement(2, "p");
            builder.AddContent(3, _message);
            builder.CloseElement();
            builder.OpenComponent<AuthenticationError>(4);
            builder.SetKey(_attempt);
            builder.AddComponentParameter(5, "ErrorCode", _error);
            builder.CloseComponent();
        }

        private async Task RevokeAsync((string otpInput, string otpBackupCode, string account, string password) entry)
        {
            // The error box shows its message on its first render only, so it is keyed anew once
            // the answer is here, as in the sign-in form.
            _message = "";
            if (string.IsNullOrEmpty(entry.otpBackupCode))
            {
                _attempt++;
                _error = Utility.MSG_CODES.no_userotp.ToString();
                return;
            }
            var answer = await _authentication.Login(new LoginModel { Account = entry.account, Password = entry.password, OtpBackupCode = entry.otpBackupCode });
            _attempt++;
            _error = answer.out_err;
            if (string.IsNullOrEmpty(_error)) _message = _appState.T("Two-factor sign-in is reset.");
        }
    }
}
