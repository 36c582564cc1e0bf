/*
 * Code-behind for a donation modal that records the chosen payment method and amount, then hands a
 * matching checkout URL to the injected platform service when the donate action runs. Closing the
 * modal sets Visible to false and reports the change through VisibleChanged, so a parent bound to
 * Visible stays in sync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using pE.Services.AppState;
using pE.Services.Platform;
using System.ComponentModel.DataAnnotations;
using pE.Services;

namespace pE.Pages;

public partial class XDonate : ComponentBase
{
    [Inject]
    private IPlatformBase _platform { get; set; } = default!;

    [Inject]
    private IAppStateBase _appState { get; set; } = default!;

    private async Task OnClickDonate()
    {
        try
        {
            // The amount starts as "none", so nothing opens until the user picks one.
            if (SelectedDonationAmount != "none")
            {
                // Only "paypal" and "stripe" are handled, and within each only "5", "10" and "20";
                // any other combination falls through without calling the platform.
                switch (SelectedPaymentMethod)
                {
                    case "paypal":
                        switch (SelectedDonationAmount)
                        {
                            case "5":
                                await _platform.AuthenticateAsync("https://www.paypal.com/ncp/payment/PAYPAL_LINK_ID_5",false);
                                break;

                            case "10":
                                await _platform.AuthenticateAsync("https://www.paypal.com/ncp/payment/PAYPAL_LINK_ID_10", false);
                                break;

                            case "20":
                                await _platform.AuthenticateAsync("https://www.paypal.com/ncp/payment/PAYPAL_LINK_ID_20", false);
                                break;

                        }
                        break;

                    case "stripe":
                        switch (SelectedDonationAmount)
                        {
                            case "5":
                                await _platform.AuthenticateAsync("https://buy.stripe.com/STRIPE_LINK_ID_5", false);
                                break;

                            case "10":
                                await _platform.AuthenticateAsync("https://buy.stripe.com/STRIPE_LINK_ID_10", false);
                                break;

                            case "20":
                                await _platform.AuthenticateAsync("https://buy.stripe.com/STRIPE_LINK_ID_20", false);
                                break;

                        }
                        break;
                }
            }

            



        }
        catch (Exception)
        {

            throw;
        }

    }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public EventCallback<bool> VisibleChanged { get; set; }

    private async Task OnCloseModal()
    {
        // Visible is updated before the callback so the parent receives false, the new value.
        Visible = false;

        await VisibleChanged.InvokeAsync(Visible);
    }

    [Parameter]
    public string CssClassModalContent { get; set; } = string.Empty;

    /// <summary>
    /// These two fields start as "paypal" and "none", and they drive the nested switch in
    /// OnClickDonate.
    /// </summary>
    private string SelectedPaymentMethod { get; set; } = "paypal";
    private string SelectedDonationAmount { get; set; } = "none";
}
