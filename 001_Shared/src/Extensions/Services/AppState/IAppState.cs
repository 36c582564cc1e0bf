using pE.Services.AppState;

namespace Extensions.Services.AppState
{
    /// <summary>
    /// The app state as this program's parts ask for it; the same instance as IAppStateBase.
    /// </summary>
    public interface IAppState : IAppStateBase
    {
    }
}
