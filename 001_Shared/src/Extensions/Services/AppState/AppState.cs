/*
 * AppState passes the service provider straight to AppStateBase and adds nothing of its own, and
 * AppStateModel is an empty class.
 */
using Microsoft.JSInterop;
using p11.UI.Services;
using pE.Pages;
using pE.Services.AppState;
using pE.Services.Dam;
using System;

namespace Extensions.Services.AppState
{
    // Application State Service
    public class AppState : AppStateBase, IAppState
    {
        public AppState(IServiceProvider serviceProvider) : base(serviceProvider) { }
    }

    public class AppStateModel
    {
    }
}
