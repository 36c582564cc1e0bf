using System.Collections.Concurrent;
using System.Net.Http.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using pE.Utility;
using pE.Utility.Model;

namespace pE.Services.GlobalState
{
    /// <summary>
    /// The state the whole program shares. The web API addresses come from the settings section
    /// "WebApi" (Url and Endpoints).
    /// </summary>
    public class GlobalStateBase : IGlobalStateBase
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, string>> _translations = new();

        public GlobalStateBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            IConfiguration configuration = serviceProvider.GetRequiredService<IConfiguration>();
            var endpoints = configuration.GetSection("WebApi:Endpoints").Get<JaltetorWebApiEndpointsModel>() ?? new JaltetorWebApiEndpointsModel();
            jaltetorWebApi = new JaltetorWebApiModel(configuration["WebApi:Url"] ?? "", endpoints);
        }

        public LocalStorageModel LocalStorage { get; } = new();
        public JaltetorWebApiModel jaltetorWebApi { get; }

        public Task EnsureInitializedAsync() => GetTranslationsAsync("EN");

        /// <summary>
        /// Asks the web API once per language; a language it could not deliver is asked again
        /// next time. The keys stand for English, so EN needs no entries.
        /// </summary>
        public async Task<IReadOnlyDictionary<string, string>> GetTranslationsAsync(string language)
        {
            if (_translations.TryGetValue(language, out var cached)) return cached;
            if (language == "EN") return _translations[language] = new Dictionary<string, string>();
            try
            {
                HttpClient http = _serviceProvider.GetRequiredService<IHttpClientFactory>().CreateClient();
                var entries = await http.GetFromJsonAsync(jaltetorWebApi.url_ExcelLang + "?language=" + Uri.EscapeDataString(language),
                    AotUtility.GetListTypeInfo<TranslationEntryModel>());
                var dictionary = new Dictionary<string, string>();
                foreach (var entry in entries ?? []) dictionary[entry.Key] = entry.Value;
                return _translations[language] = dictionary;
            }
            catch (Exception)
            {
                return new Dictionary<string, string>();
            }
        }
    }
}
