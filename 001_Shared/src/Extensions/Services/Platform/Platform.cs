/*
 * Gives this program its own IPlatform type over PlatformBase, adding no behavior of its own.
 */
using Microsoft.JSInterop;
using pE.Services.GlobalState;
using pE.Services.Platform;

namespace Extensions.Services.Platform
{
    public interface IPlatform : IPlatformBase
    {
    }

    // Platform Service
    public class Platform : PlatformBase, IPlatform
    {
        /// <summary>
        /// Passes the JS runtime, global state and HTTP client factory unchanged to the base.
        /// </summary>
        public Platform(IJSRuntime js, IGlobalStateBase globalState, IHttpClientFactory httpClientFactory) : base(js, globalState, httpClientFactory) { }
    }
}
