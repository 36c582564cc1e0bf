namespace pE.Services.GlobalState
{
    public class CommandBehaviorModel
    {
    }

    public class ConnectionStringParametersModel
    {
    }

    /// <summary>
    /// One translated text: Key is the English text, Value its translation.
    /// </summary>
    public class TranslationEntryModel
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
    }

    public class DownloadAppModel
    {
    }
}
