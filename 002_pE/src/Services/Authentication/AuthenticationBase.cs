using System.Net.Http.Json;
using System.Text.Json;
using pE.Models;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Who signed the user in; the sign-in service of this program is JALTETOR.
    /// </summary>
    public enum IdentityProvider { JALTETOR }

    /// <summary>
    /// The signed-in user's account: sign-in through the web API's token service, sign-out and the
    /// password.
    /// </summary>
    public interface IAuthenticationBase
    {
        /// <summary>The ticket (WebApiToken and UnixTS) of the account, or the MSG_CODES name of the failure in out_err.</summary>
        Task<ClientStorageModel> Login(LoginModel login);
        /// <summary>The user a ticket belongs to; null when the web API does not know the ticket.</summary>
        Task<AuthUsersModel?> CheckToken(AuthTicketDto ticket);
        /// <summary>The web API's answer in out_value_str: "updated:..." or "not_updated:-1:-1" for another identity provider.</summary>
        Task<ScalarModel> ChangePassword(Dictionary<string, string> parameters, string password, string newPassword, string account);
        Task Logout();
    }

    public class AuthenticationBase : IAuthenticationBase
    {
        /// <summary>The claim that carries the identity provider in the sign-in cookie.</summary>
        public const string IdPClaim = "idp";

        private readonly IGlobalStateBase _globalState;
        private readonly IHttpClientFactory _httpClientFactory;

        public AuthenticationBase(IGlobalStateBase globalState, IHttpClientFactory httpClientFactory)
        {
            _globalState = globalState;
            _httpClientFactory = httpClientFactory;
        }

        public async Task<ClientStorageModel> Login(LoginModel login)
        {
            var request = new Dictionary<string, string>
            {
                ["Account"] = login.Account,
                ["Password"] = login.Password,
                ["OtpUserDigitInput"] = login.OtpUserDigitInput,
                ["OtpBackupCode"] = login.OtpBackupCode,
                ["Language"] = login.Language,
            };
            try
            {
                using var response = await _httpClientFactory.PostParametersAsync(_globalState.jaltetorWebApi.url_GetTokenDataTPCuser, request);
                return await response.Content.ReadFromJsonAsync(JsonContext.Default.ClientStorageModel) ?? new ClientStorageModel { out_err = MSG_CODES.no_result.ToString() };
            }
            catch (Exception ex) when (ex is HttpRequestException or JsonException or TaskCanceledException)
            {
                return new ClientStorageModel { out_err = MSG_CODES.no_connection.ToString() };
            }
        }

        public async Task<AuthUsersModel?> CheckToken(AuthTicketDto ticket)
        {
            var request = new Dictionary<string, string> { ["WebApiToken"] = ticket.WebApiToken ?? "", ["UnixTS"] = ticket.UnixTS ?? "" };
            using var response = await _httpClientFactory.PostParametersAsync(_globalState.jaltetorWebApi.url_CheckToken, request);
            return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync(JsonContext.Default.AuthUsersModel) : null;
        }

        public async Task<ScalarModel> ChangePassword(Dictionary<string, string> parameters, string password, string newPassword, string account)
        {
            try
            {
                using var response = await _httpClientFactory.PostParametersAsync(_globalState.jaltetorWebApi.url_ChangePassword, parameters);
                return await response.Content.ReadFromJsonAsync(JsonContext.Default.ScalarModel) ?? new ScalarModel { out_err = MSG_CODES.no_result.ToString() };
            }
            catch (Exception ex) when (ex is HttpRequestException or JsonException or TaskCanceledException)
            {
                return new ScalarModel { out_err = ex.Message };
            }
        }

        /// <summary>
        /// Nothing is kept in the circuit: in the browser the sign-in cookie is removed by the
        /// POST to /api/logout.
        /// </summary>
        public Task Logout() => Task.CompletedTask;
    }
}
