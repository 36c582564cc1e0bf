/*
 * Shows a language select above two collapsible panels holding the Terms and EULA texts, with
 * optional Accept and Cancel buttons below. The chosen language flows from the select into both
 * panels on each render. When the parameters are set and no language is chosen yet, it is filled
 * from the app state, then from platform storage, and otherwise set to "EN". Accept can first save
 * the signed-in user's acceptance through the data service. Both buttons report the outcome
 * through OnResult: true for accept, false for cancel. A failed save reports nothing.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using p11.UI;
using p11.UI.Services;
using pE.Pages;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Shared;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Services.Authentication
{
    public class AuthenticationTermsEula : ComponentBase
    {
        [Inject] IGlobalStateBase _globalState { get; set; } = default!;
        [Inject] IAppStateBase _appState { get; set; } = default!;
        [Inject] IPlatformBase _platform { get; set; } = default!;
        [Inject] IMessageBoxService _messageBoxService { get; set; } = default!;

        /// <summary>
        /// False hides only the select and the two panels; the buttons follow their own flags
        /// below.
        /// </summary>
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public bool IsAcceptButtonHidden { get; set; } = false;
        [Parameter] public bool IsInitiallyOpen { get; set; } = false;
        /// <summary>
        /// A plain Action rather than an EventCallback, so calling it does not by itself re-render
        /// the parent; it gets true on accept and false on cancel.
        /// </summary>
        [Parameter] public Action<bool>? OnResult { get; set; }
        /// <summary>Accept saves the acceptance of the signed-in user before it reports true.</summary>
        [Parameter] public bool SaveDirectly { get; set; }
        /// <summary>The texts can only be read: no Accept and Cancel buttons.</summary>
        [Parameter] public bool IsReadOnly { get; set; }
        /// <summary>
        /// The buttons render only when ShowButtons is true and IsAcceptButtonHidden and IsReadOnly
        /// are both false; any one of these hides Accept and Cancel together.
        /// </summary>
        [Parameter] public bool ShowButtons { get; set; } = true;
        /// <summary>
        /// Used only by HandleAccept, and only when SaveDirectly is set.
        /// </summary>
        [Inject] pE.Services.Dam.IDamBase _dam { get; set; } = default!;
        /// <summary>
        /// Not a [Parameter], so a parent cannot set it; it is filled in OnParametersSetAsync,
        /// changed by the select and handed on to Terms and Eula.
        /// </summary>
        public string Language { get; set; } = default!;

        /// <summary>
        /// Each panel has its own expanded flag, so Terms and EULA open and close independently.
        /// Both start as IsInitiallyOpen says.
        /// </summary>
        bool _isTermsExpanded = false;
        bool _isEulaExpanded = false;

        /// <summary>
        /// This runs once per component instance, so a later change to IsInitiallyOpen does not
        /// reopen or close the panels.
        /// </summary>
        protected override void OnInitialized() => _isTermsExpanded = _isEulaExpanded = IsInitiallyOpen;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Visible)
            {
                // Each sequence number is a fixed constant for its source position, which the
                // render-tree diff uses to match frames between renders.
                __builder.AddMarkupContent(0, "<div class=\"mt-3\"></div>");

                __builder.OpenComponent<P11Select<string, string>>(1);
                __builder.AddComponentParameter(2, "Name", "language");
                __builder.AddComponentParameter(3, "PlaceholderText", _appState.T("Select language"));
                __builder.AddComponentParameter(4, "AriaLabel", _appState.T("Select language"));
                __builder.AddComponentParameter(5, "Value", Language);
                // Choosing an option writes Language here. The following render then passes the
                // new value to the select and to both Terms and Eula, so the texts switch language
                // together.
                __builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Language = value));
                __builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Language));
                __builder.AddAttribute(8, "ChildContent", (RenderFragment)(optionsBuilder =>
                {
                    // Each entry's key becomes the option value stored in Language, and its value
                    // becomes the visible label.
                    foreach (var language in TranslationLanguages.AvailableLanguages)
                    {
                        optionsBuilder.OpenElement(9, "option");
                        optionsBuilder.AddAttribute(10, "value", language.Key);
                        optionsBuilder.AddContent(11, language.Value);
                        optionsBuilder.CloseElement();
                    }
                }));
                __builder.CloseComponent();

                __builder.AddMarkupContent(12, "<div class=\"mb-1\"></div>");

                __builder.OpenComponent<P11HoverEffect>(13);
                __builder.AddComponentParameter(14, "HoverEffectVariant", HoverEffectVariant.Lift);
                __builder.AddAttribute(15, "ChildContent", (RenderFragment)(hoverBuilder =>
                {
                    hoverBuilder.OpenComponent<P11AccordionPanel>(16);
                    hoverBuilder.AddComponentParameter(17, "CssClass", "mb-2");
                    hoverBuilder.AddComponentParameter(18, "HeaderBackgroundClass", "accordion-item");
                    hoverBuilder.AddComponentParameter(19, "ToggleButtonPosition", IconPosition.Right);
                    hoverBuilder.AddComponentParameter(20, "HeaderTextVariant", LabelVariant.Title);
                    // Expansion is two-way: the panel reports its own toggles through
                    // IsExpandedChanged, and the header button flips the same flag directly.
                    hoverBuilder.AddComponentParameter(21, "IsExpanded", _isTermsExpanded);
                    hoverBuilder.AddComponentParameter(22, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, value => _isTermsExpanded = value));
                    hoverBuilder.AddAttribute(23, "HeaderContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<P11Button>(24);
                        headerBuilder.AddComponentParameter(25, "ButtonVariant", ButtonVariant.None);
                        headerBuilder.AddComponentParameter(26, "CssClass", "col-12 jaltetor-glass");
                        headerBuilder.AddComponentParameter(27, "Title", "Open");
                        // Flipping the flag is enough, because the re-render after this event
                        // callback passes the new value to IsExpanded.
                        headerBuilder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isTermsExpanded = !_isTermsExpanded; }));
                        headerBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.OpenElement(30, "span");
                            textBuilder.AddContent(31, _appState.T("Terms"));
                            textBuilder.CloseElement();
                        }));
                        headerBuilder.CloseComponent();
                    }));
                    hoverBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenElement(33, "div");
                        // The text is held to 300 pixels high and scrolls inside the panel, so a
                        // long document does not push the buttons off screen.
                        contentBuilder.AddAttribute(34, "style", "max-height: 300px; overflow-y: auto;");
                        contentBuilder.OpenComponent<Terms>(35);
                        contentBuilder.AddComponentParameter(36, "IsHeaderHidden", true);
                        contentBuilder.AddComponentParameter(73, "Language", Language);
                        contentBuilder.CloseComponent();
                        contentBuilder.CloseElement();
                    }));
                    hoverBuilder.CloseComponent();
                }));
                __builder.CloseComponent();

                __builder.AddMarkupContent(37, "<div class=\"mb-1\"></div>");

                // This panel mirrors the Terms panel, but uses _isEulaExpanded, so the two open
                // and close independently.
                __builder.OpenComponent<P11HoverEffect>(38);
                __builder.AddComponentParameter(39, "HoverEffectVariant", HoverEffectVariant.Lift);
                __builder.AddAttribute(40, "ChildContent", (RenderFragment)(hoverBuilder =>
                {
                    hoverBuilder.OpenComponent<P11AccordionPanel>(41);
                    hoverBuilder.AddComponentParameter(42, "CssClass", "mb-2");
                    hoverBuilder.AddComponentParameter(43, "HeaderBackgroundClass", "accordion-item");
                    hoverBuilder.AddComponentParameter(44, "ToggleButtonPosition", IconPosition.Right);
                    hoverBuilder.AddComponentParameter(45, "HeaderTextVariant", LabelVariant.Title);
                    hoverBuilder.AddComponentParameter(46, "IsExpanded", _isEulaExpanded);
                    hoverBuilder.AddComponentParameter(47, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, value => _isEulaExpanded = value));
                    hoverBuilder.AddAttribute(48, "HeaderContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<P11Button>(49);
                        headerBuilder.AddComponentParameter(50, "ButtonVariant", ButtonVariant.None);
                        headerBuilder.AddComponentParameter(51, "CssClass", "col-12 jaltetor-glass");
                        headerBuilder.AddComponentParameter(52, "Title", "Open");
                        headerBuilder.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isEulaExpanded = !_isEulaExpanded; }));
                        headerBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.OpenElement(55, "span");
                            textBuilder.AddContent(56, _appState.T("EULA"));
                            textBuilder.CloseElement();
                        }));
                        headerBuilder.CloseComponent();
                    }));
                    hoverBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenElement(58, "div");
                        contentBuilder.AddAttribute(59, "style", "max-height: 300px; overflow-y: auto;");
                        contentBuilder.OpenComponent<Eula>(60);
                        contentBuilder.AddComponentParameter(61, "IsHeaderHidden", true);
                        contentBuilder.AddComponentParameter(74, "Language", Language);
                        contentBuilder.CloseComponent();
                        contentBuilder.CloseElement();
                    }));
                    hoverBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
            }

            // The Accept and Cancel buttons are stacked in one column with a small gap.
            if (!IsAcceptButtonHidden && ShowButtons && !IsReadOnly)
            {
                __builder.OpenElement(62, "div");
                __builder.AddAttribute(63, "class", "d-flex flex-column gap-2 mt-3");

                __builder.OpenComponent<P11Button>(64);
                __builder.AddComponentParameter(65, "Text", _appState.T("Accept"));
                __builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleAccept));
                __builder.AddComponentParameter(67, "ButtonVariant", ButtonVariant.Primary);
                __builder.CloseComponent();

                __builder.OpenComponent<P11Button>(69);
                __builder.AddComponentParameter(70, "Text", _appState.T("Cancel"));
                __builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCancel));
                __builder.AddComponentParameter(72, "ButtonVariant", ButtonVariant.Outline_Danger);
                __builder.CloseComponent();

                __builder.CloseElement();
            }
        }

        /// <summary>
        /// This runs on every parameter update but fills Language only while it is blank, so a
        /// choice made in the select survives later updates. For example, with no app-state choice,
        /// a stored value "DE" and no error gives "DE". An empty value with no error falls back to
        /// "EN" silently. An error shows a message first and then also gives "EN".
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // With no app state service, Language stays blank and no fallback is applied.
            if (_appState != null && string.IsNullOrWhiteSpace(Language))
            {
                if (_appState.HasSelectedLanguage() == true)
                {
                    Language = _appState.SelectedLanguage;
                }
                else
                {
                    // The storage key is the language key from global state with the application
                    // name appended, so each application keeps its own stored language.
                    var scalarTmp = await _platform.GetAsync(_globalState.LocalStorage.language + Appl.ApplicationName);

                    if (scalarTmp != null && string.IsNullOrEmpty(scalarTmp.out_err) && !string.IsNullOrEmpty(scalarTmp.out_value_str))
                    {
                        Language = scalarTmp.out_value_str;
                    }
                    else
                    {
                        if (scalarTmp != null && !string.IsNullOrEmpty(scalarTmp.out_err))
                        {
                            // The message joins the translated default error text with the raw
                            // error, and the fallback to "EN" still follows once the box is
                            // closed.
                            await _messageBoxService.ShowOkAsync(_appState?.T("Error") ?? "Error", _appState?.T(Appl.DefaultErrorText) + " " + scalarTmp.out_err);
                        }
                        Language = "EN";
                    }
                }
            }
        }

        /// <summary>
        /// Without SaveDirectly, Accept only reports true. With it, the result is reported only
        /// after the save returns no error. On error, a message is shown and the method returns
        /// early, so OnResult is never called and the user can press Accept again.
        /// </summary>
        async Task HandleAccept()
        {
            await Task.Delay(10);
            if (SaveDirectly)
            {
                // The request carries two entries: the case name and the app state's Unix
                // timestamp.
                var saved = await _dam.Save(new Dictionary<string, string> { { "@Case_", "UpdateTermsAccepted>>AuthUsers" }, { "@UnixTS", _appState.UnixTS } });
                if (!string.IsNullOrEmpty(saved.out_err))
                {
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + saved.out_err);
                    return;
                }
            }
            OnResult?.Invoke(true);
        }

        /// <summary>
        /// Cancel never saves anything and always reports false, after the same short yield as
        /// Accept.
        /// </summary>
        async Task HandleCancel()
        {
            await Task.Delay(10);
            OnResult?.Invoke(false);
        }
    }
}
