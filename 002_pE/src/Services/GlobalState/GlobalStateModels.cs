namespace pE.Services.GlobalState
{
    public class CommandBehaviorModel
    {
    }

    public class ConnectionStringParametersModel
    {
    }

    public class TranslationEntryModel
    {
    }

    public class DownloadAppModel
    {
    }
}
