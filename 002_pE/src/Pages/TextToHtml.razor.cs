/*
 * Renders a plain-text Body as an accessible card of HTML blocks, tagged with the reader's
 * language. OnParametersSetAsync fills Language once, first from app state, then from a stored
 * platform value, then falls back to "EN", and on every parameter set it splits Body into lines in
 * BodyBlocks. BuildRenderTree renders nothing until Language is set. After that it turns each
 * non-empty line into a heading, a lead line with a bulleted list, a div or a closing paragraph,
 * depending on the line that follows it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using p11.UI.Components.Security;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;
using static pE.Services.SqlClient.ScalarModel;
using DialogPurpose = p11.UI.DialogPurpose;

namespace pE.Pages;

public partial class TextToHtml : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Language is only set in OnParametersSetAsync after an awaited delay, so the first render
        // of the component is empty.
        if (Language != null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "card");
            __builder.AddAttribute(2, "role", "region");
            __builder.AddAttribute(3, "aria-labelledby", "policy-header");
            __builder.AddAttribute(4, "lang", TranslationLanguages.HtmlLang(Language));
            __builder.AddAttribute(5, "tabindex", "0");
            if (!IsHeaderHidden)
            {
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "card-header");
                __builder.OpenElement(8, "h2");
                __builder.AddAttribute(9, "id", "policy-header");
                __builder.AddContent(10, Header);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "card-body");
            __builder.AddAttribute(13, "aria-live", "polite");
            __builder.AddAttribute(14, "role", "article");
            if (BodyBlocks != null)
            {
                for (int i = 0; i < BodyBlocks.Length; i++)
                {
                    // Empty lines produce no element, and their only effect is to turn the line
                    // before them into a heading.
                    if (!string.IsNullOrEmpty(BodyBlocks[i]))
                    {
                        if (i + 1 < BodyBlocks.Length)
                        {
                            // For ["Terms", "", "Text"], "Terms" becomes an h4 because the next
                            // line is empty, the empty line is skipped, and "Text" is the last
                            // line, so it becomes a p.
                            if (!string.IsNullOrEmpty(BodyBlocks[i]) && string.IsNullOrEmpty(BodyBlocks[i + 1]))
                            {
                                __builder.OpenElement(15, "h4");
                                __builder.AddContent(16, BodyBlocks[i]);
                                __builder.CloseElement();
                            }
                            else if (!string.IsNullOrEmpty(BodyBlocks[i]) && BodyBlocks[i + 1].StartsWith("-"))
                            {
                                // For ["Rules", "- a", "- b", "End"], "Rules" becomes a div and is
                                // followed by a ul with items "a" and "b", and "End" becomes a p.
                                // A dash line without a lead line falls to the plain div branch
                                // with its dash kept.
                                __builder.OpenElement(17, "div");
                                __builder.AddContent(18, BodyBlocks[i]);
                                __builder.CloseElement();
                                __builder.OpenElement(19, "ul");
                                // Moves past the lead line so that the list loop starts at the
                                // first dash line.
                                i++;
                                // An empty line ends the list, because "" does not start with "-".
                                for (; i < BodyBlocks.Length && BodyBlocks[i].StartsWith("-"); i++)
                                {
                                    __builder.OpenElement(20, "li");
                                    // Drops only the leading dash and then trims, so "-  item "
                                    // becomes "item".
                                    __builder.AddContent(21, BodyBlocks[i].Substring(1).Trim());
                                    __builder.CloseElement();
                                }

                                // The inner loop stops on the first line that is not part of the
                                // list. Stepping back lets the outer loop's increment land on that
                                // line instead of skipping it.
                                i--;
                                __builder.CloseElement();
                            }
                            else
                            {
                                __builder.OpenElement(22, "div");
                                __builder.AddContent(23, BodyBlocks[i]);
                                __builder.CloseElement();
                            }
                        }
                        else
                        {
                            // The last line has no following line to inspect, so it always becomes
                            // a paragraph, even when it starts with "-".
                            __builder.OpenElement(24, "p");
                            __builder.AddContent(25, BodyBlocks[i]);
                            __builder.CloseElement();
                        }
                    }
                }
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    [Parameter]
    public string? Header { get; set; } = string.Empty;

    [Parameter]
    public string Body { get; set; } = string.Empty;

    [Parameter]
    public string[]? BodyBlocks { get; set; }

    [Parameter]
    public bool IsHeaderHidden { get; set; }

    [Inject] protected IPlatformBase _platform { get; set; } = null!;
    [Inject] IGlobalStateBase _globalState { get; set; } = null!;
    [Inject] IAppStateBase _appState { get; set; } = null!;
    [Inject] IMessageBoxService _messageBoxService { get; set; } = null!;
    /// <summary>
    /// This is not a parameter. Once a language is chosen it is kept, and later parameter sets skip
    /// the lookup.
    /// </summary>
    public string? Language { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        await Task.Delay(30);
        if (string.IsNullOrWhiteSpace(Language))
        {
            if (_appState!.HasSelectedLanguage())
                Language = _appState.SelectedLanguage;
            else
            {
                // The storage key is the local-storage language key with the application name
                // appended.
                var languageResult = await _platform!.GetAsync($"{_globalState!.LocalStorage!.language!}{Appl.ApplicationName}");
                if (languageResult != null && string.IsNullOrEmpty(languageResult.out_err) && !string.IsNullOrEmpty(languageResult.out_value_str))
                    Language = languageResult.out_value_str;
                else
                {
                    if (languageResult == null || !string.IsNullOrEmpty(languageResult.out_err))
                        await _messageBoxService!.ShowOkAsync(_appState?.T("Error") ?? "Error", $"{_appState?.T(Appl.DefaultErrorText)} {(languageResult != null ? languageResult.out_err : "Unknown: Eula")}", DialogPurpose.Information, "Ok");
                    // Fall back to English, after the error message when the stored language
                    // lookup fails, and silently when nothing was stored.
                    Language = "EN";
                }
            }
        }
        // "\r\n" comes before "\r" and "\n" so that a Windows line ending counts as one break.
        // Splitting it into two would add an empty line, and that empty line would turn the
        // preceding line into a heading. This also replaces any BodyBlocks passed in as a
        // parameter.
        BodyBlocks = (Body.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None));
    }
}
