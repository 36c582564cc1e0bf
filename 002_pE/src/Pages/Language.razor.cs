/*
 * A language picker component that chooses the list of languages to offer, works out which
 * language is currently selected, and applies a new choice across the app. On initialization the
 * list comes from the Languages parameter, or is built from
 * TranslationLanguages.AvailableLanguages when none is passed. When parameters are set, the
 * selected language is looked up in app state first, then in platform storage, and "EN" is used if
 * neither has a value. Changing the language sets text direction through JavaScript, can save the
 * choice to storage, reloads translations and then notifies the parent and app state. Each step
 * catches errors, logs them and shows them in a message box.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Services.SqlClient;
using System;
using pE.Utility;


namespace pE.Pages;

public partial class Language : ComponentBase
{
    [Inject] private IJSRuntime _jsRuntime { get; set; } = null!;
    [Inject] private IGlobalStateBase _globalState { get; set; } = null!;
    [Inject] private IAppStateBase _appState { get; set; } = null!;
    [Inject] private IPlatformBase _platform { get; set; } = null!;
    [Inject] private IDamBase _dam { get; set; } = null!;
    [Inject] private IToastService _toastService { get; set; } = null!;
    [Inject] private IMessageBoxService _messageBoxService { get; set; } = null!;

    [Parameter] public EventCallback<string> SelectedLanguageChanged { get; set; }
    [Parameter] public bool IsWidthInPixel { get; set; }
    
    /// <summary>
    /// When true, OnChangedLanguage saves the direction and the language under keys ending in
    /// Appl.ApplicationName, and OnParametersSetAsync reads the same language key back on a later
    /// load.
    /// </summary>
    [Parameter] public bool SaveLocalByChangeLanguage { get; set; }

    [Parameter]
    public List<LanguagesModel> Languages { get; set; } = [];
    
    [Parameter]
    public int Width { get; set; } = 100;

    /// <summary>
    /// This is the list the component shows: either the caller's list itself or a new list built
    /// from the available languages.
    /// </summary>
    private List<LanguagesModel> _languages { get; set; }
    /// <summary>
    /// Stays empty until OnParametersSetAsync resolves it, and later parameter updates do not
    /// overwrite a value that is already set.
    /// </summary>
    private string _selectedLanguage { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // A null list and an empty list both fall back to the built-in languages.
            if (Languages != null && Languages.Count > 0)
            {
                _languages = Languages;
            }
            else
            {
                _languages = new List<LanguagesModel>();
                // Each key/value pair becomes one entry, with the key as LocaleCodes and the value
                // as the display name.
                foreach (var lang in TranslationLanguages.AvailableLanguages)
                {
                    _languages.Add(new LanguagesModel
                    {
                        LocaleCodes = lang.Key,
                        Language = lang.Value
                    });
                }
            }

        }
        catch (Exception e)
        {
            await _appState.Error($"[Blazor Language.razor] ERROR OnInitialized: " + e.Message);
            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + ErrorHelper.GetErrorContext(e.Message, "OnInitializedAsync", "Pages/Language.razor", 83));
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        try
        {
            // Because of this check, lookup runs only while no language is held, not on every
            // parameter change.
            if (string.IsNullOrWhiteSpace(_selectedLanguage))
            {
                if (_appState != null && _appState.HasSelectedLanguage())
                {
                    _selectedLanguage = _appState.SelectedLanguage;
                }
                else
                {
                    ScalarModel? scalarModel =
                        await _platform.GetAsync((_globalState.LocalStorage.language + Appl.ApplicationName)!);
                    // A stored value counts only when the result is non-null, out_err is empty and
                    // out_value_str is non-empty.
                    if (scalarModel != null && string.IsNullOrEmpty(scalarModel.out_err) &&
                        !string.IsNullOrEmpty(scalarModel.out_value_str))
                    {
                        _selectedLanguage = scalarModel.out_value_str;
                    }
                    else
                    {
                        // Also reached when nothing was stored yet: English is used, and an error
                        // box is shown only when the read failed.
                        if (scalarModel == null || !string.IsNullOrEmpty(scalarModel.out_err))
                        {
                            await _messageBoxService.ShowOkAsync(_appState?.T("Error") ?? "Error",
                                _appState?.T(Appl.DefaultErrorText) + " " +
                                (scalarModel != null ? scalarModel.out_err : "Unknown: Eula"));
                        }
                        // Used both after a failed read and when nothing was stored yet.
                        _selectedLanguage = "EN";
                    }
                }
            }
        }
        catch (Exception e)
        {
            await _appState.Error($"[Blazor Language.razor] ERROR OnParametersSetAsync: " + e.Message);
            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + ErrorHelper.GetErrorContext(e.Message, "OnParametersSetAsync", "Pages/Language.razor", 120));
        }
    }

    private async Task OnChangedLanguage(string selectedLanguage)
    {
        await _appState.Log($"[Blazor Language.razor] START OnChangedLanguage");
        try
        {
            if (_appState != null)
            {
                // Choosing the language that is already active does nothing: nothing is saved,
                // reloaded or raised.
                if (_appState.SelectedLanguage == selectedLanguage)
                {
                    return;
                }
            }

            await _appState.Log("[Blazor Language.razor] selectedLanguage: " + selectedLanguage);

            // Only the exact code "AR" switches to right-to-left; every other code, including
            // null, goes left-to-right.
            if (selectedLanguage == "AR")
            {
                await _jsRuntime.InvokeVoidAsync("pE_Web.setRtl", true);
                _appState.UpdateLtrRtl(LTR_RTL.RTL);
                // The notice box is awaited, so the landing page refresh runs only after that call
                // returns.
                await _messageBoxService.ShowOkAsync(_appState.T("ملاحظة مهمة"),
                    _appState.T("هذه النسخة العربية لا تزال قيد التطوير وقد تحتوي على أخطاء، لأن فريقنا لا يضم متحدثين باللغة العربية كلغة أم. يُرجى إبلاغنا بأي مشكلات أو أخطاء – بهذا تساعدنا على التحسين! شكراً لكم."));
                _appState.RefreshLandingpage();
            }
            else
            {
                await _jsRuntime.InvokeVoidAsync("pE_Web.setRtl", false);
                _appState.UpdateLtrRtl(LTR_RTL.LTR);
                _appState.RefreshLandingpage();
            }

            await _appState.Log($"[Blazor Language.razor] SaveLocalByChangeLanguage: {SaveLocalByChangeLanguage}");
            if (SaveLocalByChangeLanguage)
            {
                if (selectedLanguage == "AR")
                {
                    // The direction is stored as the enum name, so the value is "RTL" or "LTR".
                    await _platform.SetAsync(_globalState.LocalStorage.ltrrtl + Appl.ApplicationName, LTR_RTL.RTL.ToString());
                }
                else
                {
                    await _platform.SetAsync(_globalState.LocalStorage.ltrrtl + Appl.ApplicationName, LTR_RTL.LTR.ToString());
                }

                // A null selection is saved as "EN".
                await _platform.SetAsync(_globalState.LocalStorage.language + Appl.ApplicationName, selectedLanguage??"EN");
            }

            if (_appState != null)
            {
                await _appState.LoadTranslations(true, selectedLanguage??"EN");
            }

            // The field keeps the raw value, which may be null, while the stored value and the
            // accessibility config get the "EN" fallback.
            _selectedLanguage = selectedLanguage;
            _appState.AccessibilityConfig.SelectedLanguage = selectedLanguage??"EN";

            // The parent is notified only after translations are reloaded and local state is
            // updated, and app state is told of the change last.
            await SelectedLanguageChanged.InvokeAsync(selectedLanguage);
            _appState.LanguageHasChanged();

        }
        catch (Exception e)
        {
            // The error is logged and shown to the user, and the END log below still runs after
            // the catch.
            await _appState.Error($"[Blazor Language.razor] ERROR OnChangedLanguage: " + e.Message);
            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + ErrorHelper.GetErrorContext(e.Message, "OnChangedLanguage", "Pages/Language.razor", 189));
        }

        await _appState.Log($"[Blazor Language.razor] END OnChangedLanguage");
    }
}
