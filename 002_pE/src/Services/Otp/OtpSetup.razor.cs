/*
 * Renders a two-factor setup panel with a QR code, the authenticator URI and a backup code, each
 * with a copy button, and a Close button on non-phone devices. On first initialization ShowSetup
 * runs only if SetupData has no QR SVG yet. It builds a backup code, asks the platform service for
 * an OTP secret, then has GenerateQrCodeSvg build the otpauth URI and its SVG. On success the
 * results are written back into SetupData, which the render tree reads. A failure in either step
 * is shown in a message box, and the spinner stays in place of the QR code.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using p11.UI.Services;
using System.Text.Json.Serialization;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.Platform;
using pE.Utility;
using Net.Codecrete.QrCodeGenerator;
using System;
using System.Threading.Tasks;

namespace pE.Services.Otp;

public class OtpSetup : ComponentBase
{
    [Inject] private IPlatformBase _platform { get; set; } = default!;
    [Inject] private IAppStateBase _appState { get; set; } = default!;
    [Inject] private IDamBase _dam { get; set; } = default!;
    [Inject] private IToastService _toastService { get; set; } = default!;
    [Inject] private IMessageBoxService _messageBoxService { get; set; } = default!;

    /// <summary>
    /// Generation runs only when QrSvg is empty, so a caller that passes filled data gets it
    /// displayed as is. ShowSetup fills QrSvg, OtpUri and BackupCode on this same object, so a
    /// parent holding the reference sees the values too.
    /// </summary>
    [Parameter] public OtpSetupDataModel SetupData { get; set; } = new();
    [Parameter] public Action<string>? OnInputUserCompleted { get; set; }
    [Parameter] public EventCallback OnClickCancel { get; set; }
    [Parameter] public string? QrWidth { get; set; }

    [Parameter]
    public EventCallback<OtpSetupResultModel> OnClose { get; set; }

    private bool IsLoading;

    /// <summary>
    /// The markup is built by hand, and every element renders only when _appState is injected.
    /// Sequence numbers only identify call sites for diffing, so the gaps between them do no harm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_appState != null)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "mb-4");
            builder.AddContent(2, _appState.T("Scan this QR code with your authentication app."));
            builder.CloseElement();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row justify-content-center");
            builder.OpenElement(5, "div");
            // Only a "px" suffix is stripped, after lowercasing. For example, "300PX" becomes
            // "300" and gives "width: 300px; height: 300px;". A null or empty QrWidth falls back
            // to 250px.
            var size = string.IsNullOrEmpty(QrWidth) ? null : QrWidth.ToLower().Replace("px", "");
            builder.AddAttribute(6, "style", size == null
                ? "width: 250px; height: 250px;"
                : "width: " + size + "px; height: " + size + "px;");
            if (!string.IsNullOrEmpty(SetupData.QrSvg))
            {
                // The cast to MarkupString inserts the SVG as markup instead of showing it as
                // escaped text.
                builder.AddContent(7, (MarkupString)SetupData.QrSvg);
            }
            else
            {
                // This spinner shows for as long as QrSvg is empty, including after a failed
                // generation, since only the success path fills QrSvg.
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "text-center mt-5");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "spinner-border text-secondary");
                builder.AddAttribute(12, "role", "status");
                builder.AddAttribute(13, "style", "width: 3rem; height: 3rem;");
                builder.OpenElement(14, "span");
                builder.AddAttribute(15, "class", "visually-hidden");
                builder.AddContent(16, _appState.T("Loading..."));
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "mt-3 text-secondary fw-semibold");
                builder.AddContent(20, _appState?.T("QR code preparation..."));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "d-flex flex-column");
            builder.OpenComponent<P11Label>(23);
            builder.AddComponentParameter(24, "CssClass", "mb-0");
            builder.AddComponentParameter(25, "Text", _appState!.T("Authenticator URI"));
            builder.CloseComponent();
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "input-group w-100");
            builder.OpenComponent<P11Input<string>>(29);
            builder.AddComponentParameter(30, "Value", SetupData.OtpUri);
            builder.AddComponentParameter(31, "CssClass", "mb-0 flex-fill");
            builder.AddComponentParameter(32, "AriaLabel", _appState.T("Otp Uri"));
            builder.AddComponentParameter(33, "ReadOnly", (bool?)true);
            builder.CloseComponent();
            builder.OpenComponent<P11Button>(35);
            builder.AddComponentParameter(36, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
            // The success toast follows the copy, so it appears only once copying succeeded.
            builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                await CopyToClipboard(SetupData.OtpUri);
                await _toastService.ShowSuccessAsync(_appState.T("Copied to clipboard!"), _appState.T("Info"), 5000, true, ToastPosition.BottomRight);
            }));
            builder.AddComponentParameter(38, "IconClass", "bi bi-clipboard");
            builder.AddComponentParameter(39, "AriaLabel", _appState.T("Copy URI"));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "alert alert-warning my-2");
            builder.AddAttribute(42, "style", "background-color: #fce1ca;");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "mb-2");
            builder.OpenElement(45, "strong");
            builder.AddContent(46, _appState.T("QR backup code"));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "d-flex");
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "input-group w-100");
            builder.OpenComponent<P11Input<string>>(52);
            builder.AddComponentParameter(53, "Value", SetupData.BackupCode);
            builder.AddComponentParameter(54, "CssClass", "mb-0 flex-fill");
            builder.AddComponentParameter(55, "ReadOnly", (bool?)true);
            builder.AddComponentParameter(56, "AriaLabel", _appState.T("QR backup code"));
            builder.CloseComponent();
            builder.OpenComponent<P11Button>(58);
            builder.AddComponentParameter(59, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
            // This works the same way as the URI copy button, but copies the backup code.
            builder.AddComponentParameter(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                await CopyToClipboard(SetupData.BackupCode);
                await _toastService.ShowSuccessAsync(_appState.T("Copied to clipboard!"), _appState.T("Info"), 5000, true, ToastPosition.BottomRight);
            }));
            builder.AddComponentParameter(61, "IconClass", "bi bi-clipboard");
            builder.AddComponentParameter(62, "AriaLabel", _appState.T("Copy backup code"));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(63, "p");
            builder.AddContent(64, _appState.T("Note: This code is displayed only once. Ensure you save the backup code in a secure location."));
            builder.CloseElement();

            // Phones get no Close button, so closing there depends on whatever hosts the
            // component.
            if (_appState != null && !_appState.IsPhone)
            {
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "d-flex w-100 gap-4 mt-4");
                builder.OpenComponent<P11Button>(67);
                builder.AddComponentParameter(68, "Text", _appState.T("Close"));
                builder.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCancel));
                builder.AddComponentParameter(70, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
                builder.AddComponentParameter(71, "CssClass", "flex-fill");
                builder.CloseComponent();
                builder.CloseElement();
            }
        }
    }

    /// <summary>
    /// OnInitializedAsync runs once per component instance, so later parameter changes do not start
    /// another generation.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await ShowSetup();
    }

    /// <summary>
    /// Tells the parent the setup was accepted by raising OnClose with IsAccepted set to true.
    /// </summary>
    private async Task HandleCloseAccepted()
    {
        await OnClose.InvokeAsync(new OtpSetupResultModel { IsAccepted = true });
    }

    private int? _inputUser = null;

    private async Task CopyToClipboard(string textToCopy)
    {
        await _platform.CopyTextToClipboard(textToCopy);
    }

    /// <summary>
    /// IsLoading is set and cleared around the work, but the markup decides between spinner and QR
    /// code from QrSvg alone.
    /// </summary>
    private async Task ShowSetup()
    {
        IsLoading = true;
        StateHasChanged();
        // The short delay yields so the render queued by StateHasChanged can reach the screen
        // before the slower generation work starts.
        await Task.Delay(20);

        // Passing an existing QrSvg skips every step below, including the secret request and the
        // stored flag.
        if (string.IsNullOrEmpty(SetupData.QrSvg))
        {
            // 1. Backup-Code generate
            var backupCode = DateTime.UtcNow.ToString("yyyyMMddHHmmss") +
                Utility.SecurityHelp.ComputeSha256Hash(Utility.Appl.GenerateBackupCode());

            // 2. OTP secret get from frontend
            var otpParams = new OtpParametersModel
            {
                UnixTS = _appState.GenerateUniqueId(),
                AuthUsers_UnixTS = _appState.UnixTS,
                OtpBackupCode = backupCode
            };

            // UnixTS is a fresh ID from the app state, and AuthUsers_UnixTS ties the secret to the
            // current user. The backup code built above goes along with it.
            var otpResult = await _platform.GenerateOtpAsync(otpParams);

            // A null result, a non-empty err or a null secret report an error to the user, as a
            // QR failure does.
            if (otpResult != null && string.IsNullOrEmpty(otpResult.err) && otpResult.secret != null)
            {
                // 3. Generate QR code frontend
                var qrResult = await GenerateQrCodeSvg(otpResult.secret, _appState.UnixTS, backupCode);

                // GenerateQrCodeSvg catches its own exceptions, so a failure arrives here only as
                // err text.
                if (string.IsNullOrEmpty(qrResult.err))
                {
                    // The value "1" is stored under a key built from the application name and the
                    // secure storage ID. This happens only after both the secret and the QR code
                    // were produced.
                    await _platform.SetAsync("activated2fa_" + Utility.Appl.ApplicationName + _appState.SecureStorageID, "1");
                    await Task.Delay(50);

                    // These three assignments swap the spinner for the code. The StateHasChanged
                    // that follows triggers that render.
                    SetupData.QrSvg = qrResult.QrSvg;
                    SetupData.OtpUri = qrResult.OtpUri;
                    SetupData.BackupCode = qrResult.BackupCode;
                    StateHasChanged();
                    await Task.Delay(20);
                }
                else
                {
                    // The message is the translated default error text followed by the raw err
                    // text, which is not translated.
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Utility.Appl.DefaultErrorText) + " " + qrResult.err);
                }
            }
            else
            {
                // When otpResult itself is null, otpResult?.err is null and concatenates as an
                // empty string, so only the default error text shows.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Utility.Appl.DefaultErrorText) + " " + otpResult?.err);
            }
        }
        IsLoading = false;
        StateHasChanged();
        await Task.Delay(20);
    }

    /// <summary>
    /// Returns an OtpModel in every case. Exceptions are turned into err, so callers test err
    /// instead of catching.
    /// </summary>
    private async Task<OtpModel> GenerateQrCodeSvg(string secretKey, string authUsers_UnixTS, string backupCode)
    {
        OtpModel result = new OtpModel();
        try
        {
            // _dam is only tested for null here and is not otherwise used. When it is null, err
            // carries a translated message and no URI or SVG is built.
            if (_dam != null)
            {
                await Task.Delay(20);

                // The account label in the URI is the hash of the user's UnixTS, not the raw
                // value.
                var inputStable = Utility.SecurityHelp.ComputeSha256Hash(authUsers_UnixTS);
                result.OtpUri = $"otpauth://totp/{Uri.EscapeDataString(Utility.Appl.ApplicationName)}:" +
                                $"{Uri.EscapeDataString(inputStable)}?secret={secretKey}" +
                                $"&issuer={Uri.EscapeDataString(Utility.Appl.ApplicationName)}&digits=6";

                // The text is encoded at medium error correction, and the SVG is drawn with a
                // quiet border two modules wide.
                result.QrSvg = QrCode.EncodeText(result.OtpUri, QrCode.Ecc.Medium).ToSvgString(2);
                result.BackupCode = backupCode;
            }
            else
            {
                result.err = _appState.T("Database access not possible (dam is null).");
            }
        }
        catch (Exception ex)
        {
            result.err = ex.Message;
        }
        return result;
    }

    /// <summary>
    /// If the parent bound no OnClickCancel handler, the Close button does nothing.
    /// </summary>
    private async Task HandleCancel()
    {
        if (OnClickCancel.HasDelegate)
        {
            await OnClickCancel.InvokeAsync();
        }
    }
}
