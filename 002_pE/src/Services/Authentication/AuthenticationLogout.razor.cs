/*
 * Renders a logout button and, outside native mode, a hidden form with a script that posts it. A
 * click, an external trigger or TriggerLogoutAsync runs the same handler. The handler marks the
 * app as loading, removes the listed cookies through the platform service, and then logs out one
 * of two ways. In native mode it calls a parent callback, or signs out and reloads. Otherwise it
 * asks the page script to post the form. The parameter UseNativeFeatures is copied into a field on
 * each parameter set; rendering reads the field and the handler reads the parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using p11.UI;
using pE.Services.AppState;
using pE.Services.Platform;
using pE.Shared;

namespace pE.Services.Authentication
{
    public class AuthenticationLogout : ComponentBase, IDisposable
    {
        [Inject] NavigationManager _navigationManager { get; set; } = default!;
        [Inject] IAuthenticationBase _authentication { get; set; } = default!;
        [Inject] IJSRuntime _jsRuntime { get; set; } = default!;
        [Inject] IPlatformBase _platform { get; set; } = default!;
        [Inject] IAppStateBase _appState { get; set; } = default!;

        bool _logoutStarted = false;
        /// <summary>
        /// Rendering reads this field, not the parameter, so the form and script appear or vanish
        /// only after OnParametersSet has copied UseNativeFeatures here.
        /// </summary>
        public bool useNativeFeatures = false;

        /// <summary>
        /// The script creates window.pE_Web.submitLogoutForm, which finds the form by the id
        /// LogoutForm and posts its fields with fetch. It then sends the page to response.url, the
        /// final address after any redirects.
        /// </summary>
        private const string LogoutFormScript = """
            <script>
                    // Wir initialisieren das Objekt, falls es noch nicht existiert
                    window.pE_Web = window.pE_Web || {};

                    window.pE_Web.submitLogoutForm = async function () {
                        const form = document.getElementById('LogoutForm');
                        if (form) {
                            // Sicherer Check für den Logger
                            if (typeof p11LibInternal !== 'undefined') {
                                p11LibInternal.log("Auth", "Submitting LogoutForm.");
                            } else {
                                console.log("[pE_Web] Submitting LogoutForm (p11LibInternal not found).");
                            }
                        
                            // Awaited, so that a navigation right after it cannot cancel the post;
                            // the page then goes where the answer leads.
                            const response = await fetch(form.action, { method: 'POST', body: new FormData(form) });
                            window.location.assign(response.url);
                        } else {
                            console.error("[pE_Web][Auth] ERROR: LogoutForm not found.");
                        }
                    };
                </script>
            """;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The form and script are rendered only outside native mode, which is the only mode in
            // which OnLogoutClicked calls submitLogoutForm, and that function needs both.
            if (!useNativeFeatures)
            {
                __builder.OpenElement(0, "form");
                __builder.AddAttribute(1, "id", "LogoutForm");
                __builder.AddAttribute(2, "action", ApiEndpoint);
                __builder.AddAttribute(3, "method", "post");
                __builder.AddAttribute(4, "style", "display:none;");
                // The posted body carries the single field logout=true.
                __builder.AddMarkupContent(5, "<input type=\"hidden\" name=\"logout\" value=\"true\">");
                __builder.CloseElement();

                __builder.AddMarkupContent(6, LogoutFormScript);
            }

            // With the button hidden, logout can start only through the delegate handed to
            // OnExternalLogoutTrigger or through TriggerLogoutAsync.
            if (!IsButtonHidden)
            {
                __builder.OpenComponent<P11Button>(7);
                __builder.AddComponentParameter(8, "Text", Text);
                __builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLogoutClicked));
                __builder.AddComponentParameter(10, "ButtonVariant", ButtonVariant.Outline_Danger);
                __builder.AddComponentParameter(11, "IsLoading", IsLoading);
                __builder.CloseComponent();
            }
        }

        [Parameter] public bool IsButtonHidden { get; set; } = false;
        [Parameter] public bool UseNativeFeatures { get; set; } = false;
        [Parameter] public bool IsLoading { get; set; } = false;
        /// <summary>
        /// Used only in native mode; when it is wired, it replaces the built-in sign-out and
        /// navigation.
        /// </summary>
        [Parameter] public EventCallback OnLogout { get; set; }
        [Parameter] public EventCallback<Func<Task>> OnExternalLogoutTrigger { get; set; } // Für externe Trigger
        [Parameter] public string Text { get; set; } = "/";
        /// <summary>
        /// Each entry is a name passed to the platform's RemoveAsync; a null or empty list removes
        /// nothing.
        /// </summary>
        [Parameter] public List<string> CookiesToClear { get; set; } = new();
        [Parameter] public string ApiEndpoint { get; set; } = "/api/logout";
        [Parameter] public string NavigateTo { get; set; } = "/";

        protected override void OnInitialized()
        {
            // When the button is hidden and the caller wired an external trigger, the caller is
            // handed this component's logout handler to call. An unwired trigger stays empty.
            if (IsButtonHidden)
            {
                if (OnExternalLogoutTrigger.HasDelegate == true)
                {
                    _ = OnExternalLogoutTrigger.InvokeAsync(OnLogoutClicked);
                }
            }
        }

        protected override void OnParametersSet()
        {
            useNativeFeatures = UseNativeFeatures;
        }
        
        /// <summary>
        /// All three entry points lead here, and every step runs in order, awaiting each before the
        /// next.
        /// </summary>
        private async Task OnLogoutClicked()
        {
            _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.LOADING);
            _appState.RoutesStateHasChanged();
            IsLoading = true;
            // StateHasChanged only queues a render; the await below yields so the loading state
            // can be drawn before the slower work starts.
            StateHasChanged();

            await Task.Delay(200);

            if (CookiesToClear != null && CookiesToClear.Any())
            {
                // Cookies are removed one at a time, each awaited before the next, and always
                // before the logout itself.
                foreach (var cookie in CookiesToClear)
                {
                    await _platform.RemoveAsync(cookie);
                }
            }

            if (UseNativeFeatures == true)
            {
                if (OnLogout.HasDelegate == true)
                {
                    await OnLogout.InvokeAsync();
                }
                else
                {
                    // The null-conditional skips Logout when no authentication service is present,
                    // but navigation still happens.
                    _authentication?.Logout();
                    // The second argument forces a full page load, so client state held in memory
                    // is dropped along with the session.
                    _navigationManager.NavigateTo(NavigateTo, true);
                }
            }
            else
            {
                // This calls the function defined by LogoutFormScript; its fetch is awaited, so
                // this returns only after the post and the page redirect have started.
                await _jsRuntime.InvokeVoidAsync("pE_Web.submitLogoutForm");
            }

            // Runs after the form post is done or the navigation has been started, so it may run
            // while the page is already unloading.
            _appState.UpdateIsAppInitialized(false);
            IsLoading = false;
        }

        /// <summary>
        /// Lets a parent holding a reference to this component start the same logout flow without a
        /// click.
        /// </summary>
        public async Task TriggerLogoutAsync()
        {
            await OnLogoutClicked();
        }

        public void Dispose()
        {
            // Any exception the call throws synchronously is swallowed, so disposal itself never
            // throws.
            if (_jsRuntime != null)
            {
                try
                {
                    _jsRuntime.InvokeVoidAsync("pE_Web.notifications.dispose");
                }
                catch
                {
                }
            }
        }
    }
}
