using pE.Utility.Model;

namespace pE.Services.GlobalState
{
    /// <summary>
    /// What the whole program shares: the storage keys, the web API addresses and the translations.
    /// </summary>
    public interface IGlobalStateBase
    {
        LocalStorageModel LocalStorage { get; }
        JaltetorWebApiModel jaltetorWebApi { get; }
        Task EnsureInitializedAsync();
        /// <summary>The translations of a language, by their English key.</summary>
        Task<IReadOnlyDictionary<string, string>> GetTranslationsAsync(string language);
    }

    /// <summary>
    /// Initializes the global state once, outside any component scope.
    /// </summary>
    public interface IGlobalStateInitializer
    {
        Task InitializeAsync();
    }

    /// <summary>
    /// The prefixes of the keys kept in the browser's storage; the application name is appended.
    /// They are public fields, because the stored values are listed by reflecting over them.
    /// </summary>
    public class LocalStorageModel
    {
        public string language = "language_";
        public string ltrrtl = "ltrrtl_";
        public string pin = "pin_";
        public string identityProvider = "identityProvider_";
        public string realmkey = "realmkey_";
    }
}
