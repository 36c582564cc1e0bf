namespace pE.Services.AppState
{
    /// <summary>
    /// INIT is the status before startup runs; READY and LOADED mount the Router.
    /// </summary>
    public enum APP_LOADING_STATUS { INIT, LOADING, FAILED_2FA, READY, LOADED, RELOADING }

    public enum LTR_RTL { LTR, RTL }

    /// <summary>
    /// Where the data is kept. The values are stored as numbers: CLOUD_LOCAL = 0 and LOCAL = 2.
    /// NATIVE, BOTH and LOCAL_STORAGE are the defaults the data services pass when saving.
    /// </summary>
    public enum STORAGE_LOCATION { CLOUD_LOCAL = 0, CLOUD = 1, LOCAL = 2, HALFCLOUD = 3, NATIVE = 4, BOTH = 5, LOCAL_STORAGE = 6 }

    public enum SETTINGS_TYPE { STRING_INPUT, STRING_SELECT, STRING_COLOR, BOOL_SWITCH, BOOL_CHECKBOX }

    public enum AppLogLevel { Log, Warning, Error }
}
