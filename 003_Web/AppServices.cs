// Every service of the program, registered once: the start and the tests build the app from here.
using Extensions.Services.AppInitializer;
using Extensions.Services.AppState;
using Extensions.Services.GlobalState;
using Extensions.Services.GlobalStateInitializer;
using Extensions.Services.Platform;
using p11.UI.Services;
using pE.Services.AppInitializer;
using pE.Services.AppState;
using pE.Services.Authentication;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.LocalNotification;
using pE.Services.Platform;
using Shared.Services.Db;

namespace pMunus.Web;

/// <summary>
/// Program calls AddAppServices on the builder's services; it returns the collection so further
/// registrations can chain on it.
/// </summary>
public static class AppServices
{
    public static IServiceCollection AddAppServices(this IServiceCollection services)
    {
        // Registers IHttpClientFactory, from which services can take HttpClient instances.
        services.AddHttpClient();

        // p11
        services.AddScoped<EventStateService>();
        // Forwarding by factory means the interface gives the very EventStateService instance of
        // the scope; a separate AddScoped<IEventStateService, EventStateService> would create a
        // second instance with its own state.
        services.AddScoped<IEventStateService>(sp => sp.GetRequiredService<EventStateService>());
        services.AddScoped<IMessageBoxService, MessageBoxService>();
        services.AddScoped<IToastService, ToastService>();
        services.AddScoped<IThemeService, ThemeService>();
        // Registered only as its class, so it can be injected only by that type.
        services.AddScoped<JSloggerService>();

        // One instance stands behind each pair of interfaces.
        services.AddSingleton<GlobalState>();
        // Both interfaces resolve to the one GlobalState of the process, so every connection sees
        // the same state; the scoped groups below get one instance per scope instead, which in an
        // interactive server app is one per circuit.
        services.AddSingleton<IGlobalState>(sp => sp.GetRequiredService<GlobalState>());
        services.AddSingleton<IGlobalStateBase>(sp => sp.GetRequiredService<GlobalState>());
        services.AddScoped<IGlobalStateInitializer, GlobalStateInitializer>();
        // Same forwarding pattern: within one scope, AppState, IAppState and IAppStateBase are all
        // the same object.
        services.AddScoped<AppState>();
        services.AddScoped<IAppState>(sp => sp.GetRequiredService<AppState>());
        services.AddScoped<IAppStateBase>(sp => sp.GetRequiredService<AppState>());
        services.AddScoped<AppInitializer>();
        services.AddScoped<IAppInitializer>(sp => sp.GetRequiredService<AppInitializer>());
        services.AddScoped<IAppInitializerBase>(sp => sp.GetRequiredService<AppInitializer>());
        services.AddScoped<Platform>();
        services.AddScoped<IPlatform>(sp => sp.GetRequiredService<Platform>());
        services.AddScoped<IPlatformBase>(sp => sp.GetRequiredService<Platform>());
        // Plain interface-to-class registrations: one new instance per scope for each of these
        // three.
        services.AddScoped<IDamBase, DamBase>();
        services.AddScoped<IAuthenticationBase, AuthenticationBase>();
        services.AddScoped<ILocalNotification, LocalNotification>();

        // The shop's data services
        services.AddScoped<Appointment>();
        // These data services are registered by class only, so a component must inject the class
        // itself; asking for an interface finds nothing.
        services.AddScoped<AuthUsersExtend>();
        services.AddScoped<Barber>();
        services.AddScoped<Gallery>();
        services.AddScoped<Hairstyle>();
        services.AddScoped<News>();
        services.AddScoped<UserHairstyle>();
        services.AddScoped<WorktimeCompany>();
        services.AddScoped<AbsenceCompany>();
        services.AddScoped<AbsenceReason>();
        return services;
    }
}
