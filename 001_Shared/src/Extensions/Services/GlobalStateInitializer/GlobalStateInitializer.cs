/*
 * Sets up the global state on demand: InitializeAsync opens a new DI scope, resolves
 * IGlobalStateBase from it and awaits EnsureInitializedAsync on that instance.
 */
using Microsoft.Extensions.DependencyInjection;
using pE.Services.GlobalState;
using System;
using System.Threading.Tasks;

namespace Extensions.Services.GlobalStateInitializer
{
    public class GlobalStateInitializer : IGlobalStateInitializer
    {
        private readonly IServiceProvider _provider;

        public GlobalStateInitializer(IServiceProvider provider)
        {
            _provider = provider;
        }

        public async Task InitializeAsync()
        {
            // The scope is disposed when InitializeAsync returns, after the await has finished.
            using var scope = _provider.CreateScope();
            var globalState = scope.ServiceProvider.GetRequiredService<IGlobalStateBase>();
            await globalState.EnsureInitializedAsync();
        }
    }
}
