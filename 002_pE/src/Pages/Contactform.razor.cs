/*
 * Checks a feedback form, submits it through the platform service and shows a localized message
 * box for each returned status. On send, the form is checked first, then a busy flag is set and a
 * render requested while the submit call runs. The status string in the result picks the message
 * and decides whether the form is cleared. A recognized or unrecognized status is then passed to
 * the parent's OnClickSend handler, if one is attached.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Pages;

public partial class Contactform
{
    [Inject] private IPlatformBase _platform { get; set; } = null!;
    [Inject] private IAppStateBase _appState { get; set; } = null!;
    [Inject] private IDamBase _dam { get; set; } = null!;
    [Inject] private IMessageBoxService _messageBoxService { get; set; } = null!;

    [Parameter]
    public EventCallback<string> OnClickSend { get; set; }

    /// <summary>
    /// Bound to the form inputs and sent as a whole to the platform call; Reset clears it only
    /// after certain statuses.
    /// </summary>
    private ContactformModel ContactForm = new();
    private bool IsSaving;

    private async Task OnSend()
    {
        // Whitespace-only text counts as empty, so "   " blocks sending. The name/email field is
        // not required here.
        if (string.IsNullOrWhiteSpace(ContactForm.Title) || string.IsNullOrWhiteSpace(ContactForm.Message))
        {
            await _messageBoxService.ShowOkAsync(_appState.T("Info"), _appState.T("Title or message is empty, feedback cannot be sent!"));
            return;
        }

        // Each field is capped separately: a 1001-character message stops the send even if the
        // other fields are short.
        if (ContactForm.NameEmail.Length > 1000 || ContactForm.Title.Length > 1000 || ContactForm.Message.Length > 1000)
        {
            await _messageBoxService.ShowOkAsync(_appState.T("Info"), _appState.T("Messages may be no longer than 1000 characters!"));
            return;
        }

        // The busy flag is set and a render is requested before the submit call, so the form can
        // show its saving state while it waits. The 100 ms delay comes before that render request.
        IsSaving = true;
        await Task.Delay(100);
        this.StateHasChanged();

        ScalarModel? result = await _platform.Feedback(ContactForm);

        IsSaving = false;
        this.StateHasChanged();

        // A null result or any non-empty out_err goes to the error branch. Otherwise out_value_str
        // picks the message, and a status not listed below shows nothing.
        if (result != null && string.IsNullOrEmpty(result.out_err))
        {
            switch (result.out_value_str)
            {
                case "too_soon": await _messageBoxService.ShowOkAsync(_appState.T("Info"), _appState.T("To reduce spam, we only receive one message every 10 minutes.")); break;
                case "record_exists_no_adding":
                {
                    await _messageBoxService.ShowOkAsync(_appState.T("Info"), _appState.T("We have already received the same message once before!"));
                    // The form is cleared only for duplicate and saved results, so after too_soon
                    // or not_saved the user keeps the text for another try.
                    ContactForm.Reset();
                    break;
                }
                case "not_saved": await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " not_saved."); break;
                case "saved":
                {
                    await _messageBoxService.ShowOkAsync(_appState.T("Info"), _appState.T("The data has been sent successfully. Thank you for your feedback."));
                    ContactForm.Reset();
                    break;
                }
            }

            if (OnClickSend.HasDelegate)
            {
                await OnClickSend.InvokeAsync(result.out_value_str);
            }
        }
        else
        {
            // When no result came back, the name of the call is used as the error detail.
            string err = result != null && result.out_err != null ? result.out_err : "_platform.Feedback";
            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + err);
        }

        this.StateHasChanged();
    }
}
