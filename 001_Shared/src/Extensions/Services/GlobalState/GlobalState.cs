/*
 * GlobalState hands the service provider to GlobalStateBase and adds no members, and
 * GlobalStateModel is an empty internal class.
 */
using p11.UI.Services;
using pE.Services.GlobalState;
using System;

namespace Extensions.Services.GlobalState
{
    // Global State Service
    public class GlobalState : GlobalStateBase, IGlobalState
    {
        public GlobalState(IServiceProvider serviceProvider) : base(serviceProvider) { }
    }

    internal class GlobalStateModel
    {
    }
}
