using pE.Services.SqlClient;
using System.Text.Json.Serialization;

namespace pE.Services.Dam
{
    /// <summary>
    /// Represents the data structure used for client-side storage, primarily for Blazor Web App compatibility.
    /// </summary>
    public partial class ClientStorageModel
    {

        /// <summary>
        /// These three JSON names are fixed, so renaming the properties or applying a naming policy
        /// never changes the stored keys.
        /// </summary>
        [JsonPropertyName("WebApiToken")]
        public string WebApiToken { get; set; } = "";
        [JsonPropertyName("UnixTS")]
        public string UnixTS { get; set; } = "";
        [JsonPropertyName("Email")]
        public string Email { get; set; } = "";
        public string Sprache { get; set; } = "EN";
        public string out_err { get; set; } = "";
    }
}
