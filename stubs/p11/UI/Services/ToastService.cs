// Stands in for the p11 library: short messages that P11Toast shows until they expire or are closed.
namespace p11.UI.Services;

public interface IToastService
{
    Task ShowSuccessAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight);
    Task ShowWarningAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight);
    Task ShowErrorAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight);
}

public class ToastService : IToastService
{
    internal sealed record Toast(string Kind, string Message, string Title, bool Closable);

    internal readonly List<Toast> Shown = new();
    internal event Action? Changed;

    public Task ShowSuccessAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight) => Show("success", message, title, duration, closable);
    public Task ShowWarningAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight) => Show("warning", message, title, duration, closable);
    public Task ShowErrorAsync(string message, string title, int duration = 5000, bool closable = true, ToastPosition position = ToastPosition.BottomRight) => Show("danger", message, title, duration, closable);

    /// <summary>A duration of 0 keeps the toast until it is closed.</summary>
    private Task Show(string kind, string message, string title, int duration, bool closable)
    {
        var toast = new Toast(kind, message, title, closable || duration <= 0);
        Shown.Add(toast);
        Changed?.Invoke();
        if (duration > 0) _ = Task.Delay(duration).ContinueWith(_ => Close(toast));
        return Task.CompletedTask;
    }

    internal void Close(Toast toast)
    {
        if (Shown.Remove(toast)) Changed?.Invoke();
    }
}
