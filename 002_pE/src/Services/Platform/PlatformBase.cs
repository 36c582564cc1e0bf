/*
 * Implements the device services for a browser. Storage, links, clipboard, sharing, back
 * navigation and exit each map to one pE_Web script call through IJSRuntime, while the
 * one-time-code setup and the feedback go as JSON posts to the web API. GetAsync, GenerateOtpAsync
 * and Feedback put failures in their result models. The other script calls pass exceptions on to
 * the caller. Every script call needs the pE_Web script to be present in the page.
 */
using Microsoft.JSInterop;
using System.Net.Http.Json;
using pE.Pages;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Otp;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Services.Platform
{
    public enum PLATFORMS { ANDROID, IOS, WASM, WINDOWS }

    /// <summary>
    /// What the app asks of the device it runs on: storage, links, clipboard, sharing and the
    /// back navigation.
    /// </summary>
    public interface IPlatformBase
    {
        PLATFORMS GetCurrPlatform();
        Task<string> InitializeJSAsync();
        /// <summary>The stored value in out_value_str (null when none); a failure in out_err.</summary>
        Task<ScalarModel> GetAsync(string key);
        Task SetAsync(string key, string value);
        Task RemoveAsync(string key);
        /// <summary>Opens the address outside the app.</summary>
        Task AuthenticateAsync(string url, bool inApp);
        Task CopyTextToClipboard(string text);
        Task ShareText(string title, string text);
        Task NavigateBackAsync();
        Task ExitAppAsync();
        /// <summary>The device's back requests reach HandleNativeBack(bool canGoBack) of the given object.</summary>
        Task RegisterNativeNavigationAsync<T>(DotNetObjectReference<T> reference) where T : class;
        /// <summary>The web API creates and keeps the user's authenticator secret and backup code; err tells a failure.</summary>
        Task<OtpModel> GenerateOtpAsync(OtpParametersModel parameters);
        /// <summary>Sends the message; out_value_str is "saved", "too_soon", "record_exists_no_adding" or "not_saved".</summary>
        Task<ScalarModel> Feedback(ContactformModel contactform);
    }

    /// <summary>
    /// The platform of a browser: the device is not here, so each member does what a browser can,
    /// through the script pE_Web.
    /// </summary>
    public class PlatformBase : IPlatformBase
    {
        private readonly IJSRuntime _js;
        private readonly IGlobalStateBase _globalState;
        private readonly IHttpClientFactory _httpClientFactory;

        public PlatformBase(IJSRuntime js, IGlobalStateBase globalState, IHttpClientFactory httpClientFactory)
        {
            _js = js;
            _globalState = globalState;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Always WASM, whatever browser or device the page is opened on.
        /// </summary>
        public PLATFORMS GetCurrPlatform() => PLATFORMS.WASM;

        public async Task<string> InitializeJSAsync() => await _js.InvokeAsync<string>("pE_Web.initialize");

        public async Task<ScalarModel> GetAsync(string key)
        {
            ScalarModel result = new ScalarModel();
            try
            {
                // A missing key comes back as null and is stored as null in out_value_str, with
                // out_err left empty.
                result.out_value_str = await _js.InvokeAsync<string?>("pE_Web.storage.get", key);
            }
            catch (Exception ex)
            {
                // Script failures are returned here instead of thrown, unlike in SetAsync and
                // RemoveAsync.
                result.out_err = ex.Message;
            }
            return result;
        }

        public async Task SetAsync(string key, string value) => await _js.InvokeVoidAsync("pE_Web.storage.set", key, value);

        public async Task RemoveAsync(string key) => await _js.InvokeVoidAsync("pE_Web.storage.remove", key);

        /// <summary>
        /// inApp is not passed on, so the script gets only the address.
        /// </summary>
        public async Task AuthenticateAsync(string url, bool inApp) => await _js.InvokeVoidAsync("pE_Web.openUrl", url);

        public async Task CopyTextToClipboard(string text) => await _js.InvokeVoidAsync("pE_Web.copyText", text);

        public async Task ShareText(string title, string text) => await _js.InvokeVoidAsync("pE_Web.shareText", title, text);

        public async Task NavigateBackAsync() => await _js.InvokeVoidAsync("pE_Web.back");

        public async Task ExitAppAsync() => await _js.InvokeVoidAsync("pE_Web.exit");

        public async Task<OtpModel> GenerateOtpAsync(OtpParametersModel parameters)
        {
            // Only the two keys and the backup code are sent; the model's Account and Password are
            // not part of this request.
            var request = new Dictionary<string, string>
            {
                ["UnixTS"] = parameters.UnixTS,
                ["AuthUsers_UnixTS"] = parameters.AuthUsers_UnixTS,
                ["OtpBackupCode"] = parameters.OtpBackupCode,
            };
            try
            {
                using var response = await _httpClientFactory.PostParametersAsync(_globalState.jaltetorWebApi.url_Authorizedconnection, request);
                // The answer is read as a flat string map, so a missing secret or err becomes an
                // empty string, and a JSON null body becomes an empty map.
                var answer = await response.Content.ReadFromJsonAsync(JsonContext.Default.DictionaryStringString) ?? new();
                return new OtpModel { secret = answer.GetValueOrDefault("secret") ?? "", err = answer.GetValueOrDefault("err") ?? "" };
            }
            catch (Exception ex) when (ex is HttpRequestException or System.Text.Json.JsonException or TaskCanceledException)
            {
                // Only network, JSON, timeout and cancellation errors get here; any other
                // exception reaches the caller.
                return new OtpModel { err = ex.Message };
            }
        }

        public async Task<ScalarModel> Feedback(ContactformModel contactform)
        {
            // Each contact form field goes under its own key, and the web API decides between
            // saved, too_soon and its other answers.
            var request = new Dictionary<string, string> { ["NameEmail"] = contactform.NameEmail, ["Title"] = contactform.Title, ["Message"] = contactform.Message };
            try
            {
                using var response = await _httpClientFactory.PostParametersAsync(_globalState.jaltetorWebApi.url_Feedback, request);
                // A JSON null answer becomes no_feedback_result, so the caller still sees a
                // failure.
                return await response.Content.ReadFromJsonAsync(JsonContext.Default.ScalarModel) ?? new ScalarModel { out_err = MSG_CODES.no_feedback_result.ToString() };
            }
            catch (Exception ex) when (ex is HttpRequestException or System.Text.Json.JsonException or TaskCanceledException)
            {
                // Here the caller gets the exception message, not an MSG_CODES name.
                return new ScalarModel { out_err = ex.Message };
            }
        }

        /// <summary>
        /// The reference is handed to pE_Web.registerBack, which is how the back requests reach
        /// HandleNativeBack on the caller's object.
        /// </summary>
        public async Task RegisterNativeNavigationAsync<T>(DotNetObjectReference<T> reference) where T : class =>
            await _js.InvokeVoidAsync("pE_Web.registerBack", reference);
    }
}
