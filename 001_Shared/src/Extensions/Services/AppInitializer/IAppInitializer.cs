/*
 * Gives this program its own name for the app initializer contract, with no added members.
 */
using pE.Services.AppInitializer;

namespace Extensions.Services.AppInitializer
{
    public interface IAppInitializer : IAppInitializerBase
    {
    }
}
