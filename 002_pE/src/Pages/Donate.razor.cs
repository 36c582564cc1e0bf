/*
 * Drives a donation modal in which the user picks a payment method and an amount. A selection
 * opens the matching fixed address through the platform's AuthenticateAsync, and GetDonationUrl
 * maps the same pairs to addresses. OnInitialized sets _isWeb once from the platform type. Closing
 * clears Visible, reports it through VisibleChanged for two-way binding, and then raises OnClose
 * if a handler is attached.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using pE.Services;
using pE.Services.AppState;
using pE.Services.Platform;

namespace pE.Pages;

public partial class Donate
{
    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public EventCallback<bool> VisibleChanged { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    [Inject] private IPlatformBase _platform { get; set; } = null!;
    [Inject] private IAppStateBase _appState { get; set; } = null!;

    /// <summary>
    /// The default amount "none" means nothing is chosen yet. OnClickDonate returns without action
    /// in that case, and GetDonationUrl yields "#".
    /// </summary>
    private string SelectedPaymentMethod { get; set; } = "paypal";
    private string SelectedDonationAmount { get; set; } = "none";

    /// <summary>
    /// True only when the platform reports Windows or WASM; it stays false if no platform service
    /// was injected.
    /// </summary>
    private bool _isWeb;

    [Parameter]
    public string CssClassModalContent { get; set; } = string.Empty;

    protected override void OnInitialized()
    {
        if (_platform != null)
        {
            var platform = _platform.GetCurrPlatform();
            if (platform == PLATFORMS.WINDOWS || platform == PLATFORMS.WASM)
            {
                _isWeb = true;
            }
        }
    }

    private async Task OnClickDonate()
    {
        try
        {
            if (SelectedDonationAmount == "none")
            {
                return;
            }

            // Only amounts "5", "10" and "20" open an address. Any other amount, or a method other
            // than the two checked here, ends with no call.
            if (SelectedPaymentMethod == "paypal")
            {
                // PayPal-Flow
                switch (SelectedDonationAmount)
                {
                    case "5":
                        await _platform.AuthenticateAsync("https://donate.example/paypal/5", false);
                        break;
                    case "10":
                        await _platform.AuthenticateAsync("https://donate.example/paypal/10", false);
                        break;
                    case "20":
                        await _platform.AuthenticateAsync("https://donate.example/paypal/20", false);
                        break;
                    default:
                        break;
                }
            }
            else if (SelectedPaymentMethod == "stripe")
            {
                // Stripe-Flow
                switch (SelectedDonationAmount)
                {
                    case "5":
                        await _platform.AuthenticateAsync("https://donate.example/stripe/5", false);
                        break;
                    case "10":
                        await _platform.AuthenticateAsync("https://donate.example/stripe/10", false);
                        break;
                    case "20":
                        await _platform.AuthenticateAsync("https://donate.example/stripe/20", false);
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception)
        {
            // Exceptions from the platform call reach the caller unchanged.
            throw;
        }
    }

    private string GetDonationUrl()
    {
        // The method and amount are matched as a pair. For example, ("stripe", "10") gives the
        // stripe/10 address, while ("paypal", "none") or an unknown method falls to "#".
        return (SelectedPaymentMethod, SelectedDonationAmount) switch
        {
            ("paypal", "5") => "https://donate.example/paypal/5",
            ("paypal", "10") => "https://donate.example/paypal/10",
            ("paypal", "20") => "https://donate.example/paypal/20",
            ("stripe", "5") => "https://donate.example/stripe/5",
            ("stripe", "10") => "https://donate.example/stripe/10",
            ("stripe", "20") => "https://donate.example/stripe/20",
            _ => "#"
        };
    }

    private async Task OnCloseModal()
    {
        // Visible is updated locally first and then sent through VisibleChanged, so a parent using
        // @bind-Visible sees the modal as closed before OnClose runs.
        Visible = false;
        await VisibleChanged.InvokeAsync(Visible);
        if (OnClose.HasDelegate)
        {
            await OnClose.InvokeAsync();
        }
    }
}
