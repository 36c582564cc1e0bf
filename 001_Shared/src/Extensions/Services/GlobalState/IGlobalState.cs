/*
 * Gives this program its own name for the global state contract, with no added members.
 */
using pE.Services.GlobalState;

namespace Extensions.Services.GlobalState
{
    public interface IGlobalState : IGlobalStateBase
    {
    }
}
