/*
 * Sends the program's data requests to the web API and turns every answer into a ScalarModel or
 * ReadModel, with any failure put in out_err instead of thrown. Save, ExecQuery and Scalar go
 * through PostScalar, while ReadData parses rows itself. All of them post through the
 * PostParametersAsync extension, which sends the parameter dictionary as JSON. SetMigrationFlags
 * edits that same dictionary, so it must run before the dictionary is posted.
 */
using System.Net.Http.Json;
using System.Text.Json;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Services.Dam
{
    /// <summary>
    /// The program's data access: each call posts its parameters (the "@Case_" and its values) to
    /// the web API. Failures come back in out_err.
    /// </summary>
    public interface IDamBase
    {
        Task<ScalarModel> Save(Dictionary<string, string> parameters);
        Task<ScalarModel> ExecQuery(Dictionary<string, string> parameters);
        Task<ScalarModel> Scalar(Dictionary<string, string> parameters);
        Task<ReadModel<T>> ReadData<T>(Dictionary<string, string> parameters);
        /// <summary>Writes the flags that say which store a query is for.</summary>
        void SetMigrationFlags(ref Dictionary<string, string> parameters, STORAGE_LOCATION storageLocation);
    }

    public class DamBase : IDamBase
    {
        /// <summary>
        /// Parameter keys whose presence marks the local or the cloud query as skipped;
        /// SetMigrationFlags adds or removes them.
        /// </summary>
        public const string NoLocalQuery = "cmd_nosqlite", NoCloudQuery = "cmd_nomssql";

        private readonly IGlobalStateBase _globalState;
        private readonly IHttpClientFactory _httpClientFactory;

        public DamBase(IGlobalStateBase globalState, IHttpClientFactory httpClientFactory)
        {
            _globalState = globalState;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Save and ExecQuery post to the same address, url_SetData, so they differ only in the
        /// name the caller uses.
        /// </summary>
        public Task<ScalarModel> Save(Dictionary<string, string> parameters) => PostScalar(_globalState.jaltetorWebApi.url_SetData, parameters);

        public Task<ScalarModel> ExecQuery(Dictionary<string, string> parameters) => PostScalar(_globalState.jaltetorWebApi.url_SetData, parameters);

        /// <summary>
        /// Scalar posts to url_GetScalar and gets back the same ScalarModel shape.
        /// </summary>
        public Task<ScalarModel> Scalar(Dictionary<string, string> parameters) => PostScalar(_globalState.jaltetorWebApi.url_GetScalar, parameters);

        /// <summary>
        /// The web API answers {"out_err": "...", "out_list": [rows]}; the rows are read through
        /// the source-generated context.
        /// </summary>
        public async Task<ReadModel<T>> ReadData<T>(Dictionary<string, string> parameters)
        {
            ReadModel<T> result = new ReadModel<T>();
            try
            {
                using HttpResponseMessage response = await Post(_globalState.jaltetorWebApi.url_GetRows, parameters);
                using JsonDocument answer = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
                // out_err and out_list are read separately, so a body that carries both an error
                // and rows keeps both, and an out_list that is not an array leaves out_list
                // untouched.
                if (answer.RootElement.TryGetProperty("out_err", out JsonElement err)) result.out_err = err.GetString() ?? "";
                if (answer.RootElement.TryGetProperty("out_list", out JsonElement rows) && rows.ValueKind == JsonValueKind.Array)
                    result.out_list = rows.Deserialize(AotUtility.GetListTypeInfo<T>()) ?? new List<T>();
                // An HTTP failure fills out_err only when the body gave no error of its own. For
                // example, a 500 with an empty out_err gets the reason phrase or, without one, the
                // status name InternalServerError.
                if (!response.IsSuccessStatusCode && string.IsNullOrEmpty(result.out_err)) result.out_err = response.ReasonPhrase ?? response.StatusCode.ToString();
            }
            catch (Exception ex)
            {
                // Also reached when the body is not JSON, because JsonDocument.Parse throws.
                result.out_err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// CLOUD and HALFCLOUD ask the cloud alone, LOCAL and LOCAL_STORAGE the local store alone,
        /// CLOUD_LOCAL and BOTH ask both; NATIVE keeps the caller's flags.
        /// </summary>
        public void SetMigrationFlags(ref Dictionary<string, string> parameters, STORAGE_LOCATION storageLocation)
        {
            // Any other value, NATIVE among them, matches no case and leaves the existing flags as
            // they are.
            switch (storageLocation)
            {
                case STORAGE_LOCATION.CLOUD:
                case STORAGE_LOCATION.HALFCLOUD:
                    // Setting one flag removes the other, so a dictionary reused across locations
                    // never carries both.
                    parameters[NoLocalQuery] = "no_local_query";
                    parameters.Remove(NoCloudQuery);
                    break;
                case STORAGE_LOCATION.LOCAL:
                case STORAGE_LOCATION.LOCAL_STORAGE:
                    parameters[NoCloudQuery] = "no_cloud_query";
                    parameters.Remove(NoLocalQuery);
                    break;
                case STORAGE_LOCATION.CLOUD_LOCAL:
                case STORAGE_LOCATION.BOTH:
                    parameters.Remove(NoLocalQuery);
                    parameters.Remove(NoCloudQuery);
                    break;
            }
        }

        private async Task<ScalarModel> PostScalar(string url, Dictionary<string, string> parameters)
        {
            ScalarModel result = new ScalarModel();
            try
            {
                using HttpResponseMessage response = await Post(url, parameters);
                string body = await response.Content.ReadAsStringAsync();
                // A body of JSON null gives an empty ScalarModel. A non-JSON body throws before
                // the assignment, so the catch writes on the fresh model.
                result = JsonSerializer.Deserialize(body, JsonContext.Default.ScalarModel) ?? new ScalarModel();
                if (!response.IsSuccessStatusCode && string.IsNullOrEmpty(result.out_err)) result.out_err = response.ReasonPhrase ?? response.StatusCode.ToString();
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }
            return result;
        }

        private Task<HttpResponseMessage> Post(string url, Dictionary<string, string> parameters) => _httpClientFactory.PostParametersAsync(url, parameters);
    }

    /// <summary>
    /// Each call creates a new client from the factory and posts the dictionary as one JSON object
    /// through the source-generated DictionaryStringString info.
    /// </summary>
    public static class WebApiRequest
    {
        /// <summary>Posts the parameters to a web API address as a JSON object of strings.</summary>
        public static Task<HttpResponseMessage> PostParametersAsync(this IHttpClientFactory httpClientFactory, string url, Dictionary<string, string> parameters) =>
            httpClientFactory.CreateClient().PostAsJsonAsync(url, parameters, JsonContext.Default.DictionaryStringString);
    }
}
