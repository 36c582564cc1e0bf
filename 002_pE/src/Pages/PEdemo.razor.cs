/*
 * Renders a demo page as a hand-built render tree: an AuthorizeView shows the full demo to
 * signed-in users and only a spacer otherwise. The signed-in content stacks a local notification
 * form, an image picker, two OTP inputs, an OTP revoke control, three accordions with legal texts,
 * app settings and a few translated labels. Page fields are passed down as component parameters
 * and written back through ValueChanged callbacks created with this as receiver, so each change
 * re-renders the page. After the first render the page reads the native-app flag and the selected
 * language from app state, and changing the translation select reloads translations.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using p11.UI.Services;
using pE.Resources;
using pE.Services.AppState;
using pE.Services.Authentication;
using pE.Services.GlobalState;
using pE.Services.LocalNotification;
using pE.Services.Otp;
using System;
using System.Collections.Immutable;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace pE.Pages;

public class PEdemo : ComponentBase
{

    [Inject] private IGlobalStateBase _globalState { get; set; } = default!;
    /// <summary>
    /// Supplies IsNativeApp, SelectedLanguage, the T lookup used for the labels and
    /// LoadTranslations.
    /// </summary>
    [Inject] private IAppStateBase _appState { get; set; } = default!;
    [Inject] private ILocalNotification LocalNotification { get; set; } = default!;
    [Inject] private IToastService ToastService { get; set; } = default!;    

    private LoginModel loginModel = new();
    private bool showLoginModal = false;
    private bool isLoading = false;
    /// <summary>
    /// Stays false until OnAfterRenderAsync copies IsNativeApp after the first render.
    /// </summary>
    private bool UseNativeFeatures;

    private OtpRevokeTextModel _revokeTexts;

    private string NotificationMessage = string.Empty;
    private string ImageData = string.Empty;
    private string ThumbnailData = string.Empty;
    /// <summary>
    /// Each accordion binds its own field, so changing one accordion's language leaves the other
    /// two unchanged.
    /// </summary>
    private string LanguageImprint = "EN";
    private string LanguagePolicy = "EN";
    private string LanguageTerm = "EN";
    /// <summary>
    /// Empty until OnAfterRenderAsync copies the app state's selected language into it.
    /// </summary>
    private string LanguageTranslation = string.Empty;
    private string LanguageText = string.Empty;

    /// <summary>
    /// A static fragment shared by every language select; the option values are culture names, and
    /// one of them reaches setValue or OnChanged when picked.
    /// </summary>
    private static readonly RenderFragment LanguageOptions = options =>
    {
        options.AddMarkupContent(0,
            "<option value=\"sr-Cyrl\">Српски</option>\r\n" +
            "<option value=\"sr-Latn\">Srpski</option>\r\n" +
            "<option value=\"en-US\">English</option>\r\n" +
            "<option value=\"de-DE\">Deutsch</option>");
    };

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders;
    /// AuthorizeView picks Authorized or NotAuthorized from the authentication state, and both
    /// fragments ignore that state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>garvaRo Demo</h3>\r\n<br>\r\n<hr>\r\n<br>\r\n");
        builder.OpenComponent<AuthorizeView>(1);
        // The lambda turns the method group into a RenderFragment, so the authorized content is
        // rebuilt on every render of this component.
        builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAuthorizedContent));
        builder.AddAttribute(3, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content => content.AddMarkupContent(0, "<br><br><br>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Nested fragments and regions start their own sequence numbering at 0, which is why the
    /// lambdas below reuse small numbers without clashing with this method's.
    /// </summary>
    private void BuildAuthorizedContent(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<h3>Abmeldung aus der App</h3>\r\n<br> <br>\r\n" +
            "<h3>Passwort ändern</h3>\r\n<br> <hr> <br>\r\n" +
            "<h3>Lokale Notifikation (aktivieren in 20 Sekunden)</h3>\r\n");

        builder.OpenComponent<P11Textarea<string>>(1);
        builder.AddComponentParameter(2, "Label", "Ihre Benachrichtigungsbeldung");
        builder.AddComponentParameter(3, "Description", "Schreiben Sie hier einen Text");
        builder.AddComponentParameter(4, "Value", NotificationMessage);
        // Without this write-back, the next render would push the old NotificationMessage back
        // into the textarea and discard the typed text.
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => NotificationMessage = value));
        builder.CloseComponent();

        builder.OpenComponent<P11Button>(6);
        builder.AddComponentParameter(7, "Text", "Send");
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SendNotificationAsync));
        builder.AddComponentParameter(9, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
        builder.CloseComponent();

        builder.AddMarkupContent(10, "\r\n<br> <hr> <br>\r\n<h3>Bild laden (Speicher / Kamera)</h3>\r\n");
        builder.OpenComponent<Services.Media.Media>(11);
        builder.AddComponentParameter(12, "ButtonMinWidth", "40px");
        builder.AddComponentParameter(13, "Size", Size.Medium);
        builder.AddComponentParameter(14, "PreviewModalTitle", "Bild");
        builder.AddComponentParameter(15, "ImageQuality", 5);
        builder.AddComponentParameter(16, "CropToSquare", true);
        builder.AddComponentParameter(17, "ButtonOrientation", ButtonOrientation.Horizontal);
        // ImageData is bound both ways through ImageDataUrlChanged, so a picked image survives
        // later re-renders.
        builder.AddComponentParameter(18, "ImageDataUrl", ImageData);
        builder.AddComponentParameter(19, "ThumbnailDataUrl", ThumbnailData);
        builder.AddComponentParameter(20, "ThumbnailSize", (int?)64);
        builder.AddComponentParameter(21, "ImageDataUrlChanged", EventCallback.Factory.Create<string>(this, value => ImageData = value));
        builder.CloseComponent();

        builder.AddMarkupContent(22, "\r\n<br> <hr> <br>\r\n<h3>OTP-Setup</h3>\r\n<br> <hr> <br>\r\n<h3>2FA</h3>\r\n");
        builder.OpenComponent<Services.Otp.Otp>(23);
        builder.AddComponentParameter(24, "FocusDelayMilliseconds", 80);
        // An empty Pin asks for the one-time code; the instance below asks for the PIN 1234.
        builder.AddComponentParameter(25, "Pin", "");
        builder.CloseComponent();

        builder.AddMarkupContent(26, "\r\n<br> <hr> <br>\r\n<h3>Pin</h3>\r\n");
        builder.OpenComponent<Services.Otp.Otp>(27);
        builder.AddComponentParameter(28, "FocusDelayMilliseconds", 80);
        builder.AddComponentParameter(29, "Pin", "1234");
        builder.CloseComponent();

        builder.AddMarkupContent(30, "\r\n<br> <hr> <br>\r\n<h3>2FA Deaktivieren</h3>\r\n");
        builder.OpenComponent<OtpRevoke>(31);
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\r\n<br> <hr> <br>\r\n");

        // The outer sequence 34 keeps this accordion apart from the ones at 35 and 36, which reuse
        // the same inner numbers.
        AddAccordion(builder, 34, "Impressum anzeige", content =>
        {
            // Value, setter and expression all refer to LanguageImprint; the expression lets
            // P11Select identify the bound field in the same way @bind-Value would supply it.
            AddLanguageSelect(content, 0, "idLanguage1", "languageImprint", LanguageImprint, value => LanguageImprint = value, () => LanguageImprint);
            content.AddMarkupContent(1, "\r\n<hr>\r\n");
            content.OpenComponent<Imprint>(2);
            content.CloseComponent();
        });

        AddAccordion(builder, 35, "Datenschutz anzeige", content =>
        {
            AddLanguageSelect(content, 0, "idLanguage2", "languagePolicy", LanguagePolicy, value => LanguagePolicy = value, () => LanguagePolicy);
            content.AddMarkupContent(1, "\r\n<hr>\r\n");
            content.OpenComponent<Privacy>(2);
            content.CloseComponent();
        });

        AddAccordion(builder, 36, "AGB anzeige", content =>
        {
            AddLanguageSelect(content, 0, "idLanguage3", "languageAGB", LanguageTerm, value => LanguageTerm = value, () => LanguageTerm);
            content.AddMarkupContent(1, "\r\n<hr>\r\n");
            content.OpenComponent<Terms>(2);
            content.CloseComponent();
        });

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "col-12 col-md-6 mx-auto");
        builder.AddMarkupContent(39, "<h3>Einstellungen</h3>\r\n");
        builder.OpenComponent<AppStateSettings>(40);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(41, "\r\n<br> <hr> <br>\r\n<h3>Sprachübersetzung</h3>\r\n");
        // Only this select passes onChanged, so only the translation choice triggers a reload of
        // translations.
        AddLanguageSelect(builder, 42, "idLanguage4", "languageTranslation", LanguageTranslation, value => LanguageTranslation = value, () => LanguageTranslation, OnChanged_Translation);
        builder.AddMarkupContent(43, "\r\n<br>\r\n");

        builder.OpenComponent<P11Label>(44);
        // T is evaluated on each render, so these labels show whatever translations app state
        // holds when the page next renders.
        builder.AddComponentParameter(45, "Text", _appState.T("English"));
        builder.CloseComponent();
        builder.AddMarkupContent(46, "<br>\r\n");

        builder.OpenComponent<P11Label>(47);
        builder.AddComponentParameter(48, "Text", _appState.T("Hi, how are you!"));
        builder.CloseComponent();
        builder.AddMarkupContent(49, "<br>\r\n");

        builder.OpenComponent<P11Label>(50);
        builder.AddComponentParameter(51, "Text", _appState.T("Hello"));
        builder.CloseComponent();
        builder.AddMarkupContent(52, "<br>\r\n<br><br><br>");
    }

    /// <summary>
    /// The region gives the helper a private sequence space, so all three calls can use inner
    /// numbers 0 to 4; the title is always the fixed "öffnen" span and content becomes
    /// ChildContent.
    /// </summary>
    private static void AddAccordion(RenderTreeBuilder builder, int sequence, string heading, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.AddMarkupContent(0, $"<h3>{heading}</h3>\r\n");
        builder.OpenComponent<P11AccordionNative>(1);
        builder.AddAttribute(2, "Title", (RenderFragment)(title => title.AddMarkupContent(0, "<span>öffnen</span>")));
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n<br> <hr> <br>\r\n");
        builder.CloseRegion();
    }

    /// <summary>
    /// The caller passes the current value, a setter that writes the field back, and an expression
    /// naming that field; onChanged is optional.
    /// </summary>
    private void AddLanguageSelect(RenderTreeBuilder builder, int sequence, string id, string name, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression, Action<string>? onChanged = null)
    {
        builder.OpenRegion(sequence);
        builder.AddMarkupContent(0, $"<label for=\"{id}\" class=\"form-label\">Sprache</label>\r\n");
        builder.OpenComponent<P11Select<string, string>>(1);
        builder.AddComponentParameter(2, "Id", id);
        // Frame 3 appears only when onChanged is given; a conditional frame with a fixed sequence
        // number still diffs correctly because matching is by sequence.
        if (onChanged != null)
        {
            builder.AddComponentParameter(3, "OnChanged", EventCallback.Factory.Create<string>(this, onChanged));
        }
        builder.AddComponentParameter(4, "Name", name);
        builder.AddComponentParameter(5, "PlaceholderText", "Sprache auswählen");
        builder.AddComponentParameter(6, "AriaLabel", "Sprache auswählen");
        builder.AddComponentParameter(7, "Value", value);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(9, "ValueExpression", valueExpression);
        builder.AddAttribute(10, "ChildContent", LanguageOptions);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// For example, sending "Hi" at 12:00:00 local time schedules a notification for 12:00:20,
    /// shows a success toast with duration 5000, and clears the field. An empty message schedules
    /// nothing and shows an error toast with duration 0.
    /// </summary>
    private async Task SendNotificationAsync()
    {
        if (!string.IsNullOrEmpty(NotificationMessage))
        {
            // Every call uses the same fixed id "id" and a time based on local DateTime.Now.
            LocalNotification.ScheduleNotification("id", "Erinnerung", NotificationMessage, DateTime.Now.AddSeconds(20));
            await ToastService.ShowSuccessAsync("Lokale Benachrichtigung erfolgreich geplant!", "Erfolgreich", 5000, true, ToastPosition.BottomRight);
            // Clearing after the toast empties the textarea on the re-render that follows the
            // click handler.
            NotificationMessage = string.Empty;
        }
        else
        {
            await ToastService.ShowErrorAsync("Bitte geben Sie eine lokale Benachrichtigung ein!", "Achtung", 0, true, ToastPosition.BottomRight);
        }
    }


    /// <summary>
    /// Runs its body only on the first render; the short Task.Delay yields once before app state is
    /// read.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            if (firstRender)
            {
                await Task.Delay(10);
                // A null app state falls back to false here, although the next line reads
                // SelectedLanguage without a null check.
                UseNativeFeatures = _appState?.IsNativeApp ?? false;

               

                LanguageTranslation = _appState.SelectedLanguage;               
                // Fields changed in OnAfterRenderAsync are not rendered automatically, so this
                // call makes the translation select show the selected language.
                StateHasChanged();
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// A null selection falls back to "en-US" before translations are loaded.
    /// </summary>
    private void OnChanged_Translation(string newLanguage)
    {
        _appState.LoadTranslations(load: true, new_language: newLanguage ?? "en-US");
    }
}
