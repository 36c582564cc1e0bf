using pE.Services.AppInitializer;
using System;

namespace Extensions.Services.AppInitializer
{
    // This service initializes the application state for the entire app.
    public class AppInitializer : AppInitializerBase, IAppInitializer
    {
        /// <summary>
        /// Passes the service provider on to AppInitializerBase and adds no behaviour of its own.
        /// </summary>
        public AppInitializer(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }
    }
}
