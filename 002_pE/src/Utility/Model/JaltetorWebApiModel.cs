/*
 * Builds full Web API URLs by joining a base URL with endpoint paths, and holds Argon2 settings.
 * JaltetorWebApiEndpointsModel carries the settable endpoint paths, and JaltetorWebApiModel copies
 * each one once, in its constructor, into a read-only URL. Argon2ParameterModel is a separate set
 * of defaults.
 */
namespace pE.Utility.Model
{
    public class JaltetorWebApiModel
    {
        /// <summary>
        /// Each URL has a private setter and is only assigned in the constructor, so later edits to
        /// the endpoints object do not reach it.
        /// </summary>
        public string url_GetTokenDataTPCuser { get; private set; } = "";
        public string url_GetTokenDataIDPuser { get; private set; } = "";
        public string url_ChangePassword { get; private set; } = "";
        public string url_GetScalar { get; private set; } = "";
        public string url_SetData { get; private set; } = "";
        public string url_GetRows { get; private set; } = "";
        public string url_ExcelLang { get; private set; } = "";
        public string url_Feedback { get; private set; } = "";
        public string url_Anonymous { get; private set; } = "";
        public string url_Authorizedconnection { get; private set; } = "";
        public string url_CheckToken { get; private set; } = "";
        public string url_AuthHub { get; private set; } = "";

        /// <summary>
        /// Each URL is plain string concatenation with no slash handling: "base/" + "GetRows" gives
        /// "base/GetRows", but "base" + "GetRows" gives "baseGetRows". An endpoint left at its ""
        /// default yields just the base URL. A null endpoints object throws NullReferenceException.
        /// </summary>
        public JaltetorWebApiModel(string webApiUrl, JaltetorWebApiEndpointsModel jaltetorWebApiEndpoints)
        {
            url_GetTokenDataTPCuser = webApiUrl + jaltetorWebApiEndpoints.endpoint_GetTokenDataTPCuser;
            url_GetTokenDataIDPuser = webApiUrl + jaltetorWebApiEndpoints.endpoint_GetTokenDataIDPuser;
            url_ChangePassword = webApiUrl + jaltetorWebApiEndpoints.endpoint_ChangePassword;
            url_GetScalar = webApiUrl + jaltetorWebApiEndpoints.endpoint_GetScalar;
            url_SetData = webApiUrl + jaltetorWebApiEndpoints.endpoint_SetData;
            url_GetRows = webApiUrl + jaltetorWebApiEndpoints.endpoint_GetRows;
            url_ExcelLang = webApiUrl + jaltetorWebApiEndpoints.endpoint_ExcelLang;
            url_Feedback = webApiUrl + jaltetorWebApiEndpoints.endpoint_Feedback;
            url_Anonymous = webApiUrl + jaltetorWebApiEndpoints.endpoint_Anonymous;
            url_Authorizedconnection = webApiUrl + jaltetorWebApiEndpoints.endpoint_Authorizedconnection;
            url_CheckToken = webApiUrl + jaltetorWebApiEndpoints.endpoint_CheckToken;
            url_AuthHub = webApiUrl + jaltetorWebApiEndpoints.endpoint_AuthHub;
        }
    }

    public class JaltetorWebApiEndpointsModel
    {
        /// <summary>
        /// Defaults are "" so that concatenation in JaltetorWebApiModel never sees a null unless
        /// one is assigned.
        /// </summary>
        public string endpoint_GetTokenDataTPCuser { get; set; } = "";
        public string endpoint_GetTokenDataIDPuser { get; set; } = "";
        public string endpoint_ChangePassword { get; set; } = "";
        public string endpoint_GetScalar { get; set; } = "";
        public string endpoint_SetData { get; set; } = "";
        public string endpoint_GetRows { get; set; } = "";
        public string endpoint_ExcelLang { get; set; } = "";
        public string endpoint_Feedback { get; set; } = "";
        public string endpoint_Anonymous { get; set; } = "";
        public string endpoint_Authorizedconnection { get; set; } = "";
        public string endpoint_CheckToken { get; set; } = "";
        public string endpoint_AuthHub { get; set; } = "";
    }

    public class Argon2ParameterModel
    {
        public int DegreeOfParallelism { get; set; } = 2;
        /// <summary>
        /// MemorySize and MemorySizeInt are independent properties, so changing one does not update
        /// the other; the defaults agree at 32 KB, which is 32 * 1024 = 32768.
        /// </summary>
        public string MemorySize { get; set; } = "32 KB";
        public int MemorySizeInt { get; set; } = 32 * 1024;
        public int Iterations { get; set; } = 1;
    }

}
