// Stands in for the p11 library: the stack of open layers (dialogs) and the back requests.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace p11.UI.Services;

public interface IEventStateService
{
    event Action? OnStackChanged;
    event Func<Task>? OnGlobalBackNavigationRequested;
    Task SetDebugModeAsync(bool enabled);
    Task InitializeAsync(NativeDevice device);
    /// <summary>Closes the layer opened last; false when none is open.</summary>
    Task<bool> TryCloseTopLayerAsync();
}

public class EventStateService : IEventStateService
{
    private readonly List<(object Owner, Func<Task> Close)> _layers = new();
    private NavigationManager? _navigationManager;

    public event Action? OnStackChanged;
    public event Func<Task>? OnGlobalBackNavigationRequested;

    internal bool DebugMode { get; private set; }
    internal NativeDevice Device { get; private set; }
    internal int LayerCount => _layers.Count;

    /// <summary>A navigation to another page drops the layers of the page left.</summary>
    public void SetNavigationManager(NavigationManager navigationManager)
    {
        if (_navigationManager != null) _navigationManager.LocationChanged -= OnLocationChanged;
        _navigationManager = navigationManager;
        _navigationManager.LocationChanged += OnLocationChanged;
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (_layers.Count == 0) return;
        _layers.Clear();
        OnStackChanged?.Invoke();
    }

    public Task SetDebugModeAsync(bool enabled)
    {
        DebugMode = enabled;
        return Task.CompletedTask;
    }

    public Task InitializeAsync(NativeDevice device)
    {
        Device = device;
        return Task.CompletedTask;
    }

    public async Task<bool> TryCloseTopLayerAsync()
    {
        if (_layers.Count == 0) return false;
        var top = _layers[^1];
        _layers.RemoveAt(_layers.Count - 1);
        OnStackChanged?.Invoke();
        await top.Close();
        return true;
    }

    internal void PushLayer(object owner, Func<Task> close)
    {
        if (_layers.Any(l => l.Owner == owner)) return;
        _layers.Add((owner, close));
        OnStackChanged?.Invoke();
    }

    internal void RemoveLayer(object owner)
    {
        if (_layers.RemoveAll(l => l.Owner == owner) > 0) OnStackChanged?.Invoke();
    }

    /// <summary>A back request closes the top layer, or else is handed to the page.</summary>
    internal async Task RequestBackAsync()
    {
        if (await TryCloseTopLayerAsync()) return;
        if (OnGlobalBackNavigationRequested is { } handlers)
            foreach (Func<Task> handler in handlers.GetInvocationList()) await handler();
    }
}
