using Microsoft.JSInterop;

namespace pE.Services.LocalNotification
{
    /// <summary>
    /// Notifications the device shows at a given time.
    /// </summary>
    public interface ILocalNotification
    {
        void ScheduleNotification(string id, string title, string message, DateTime at);
    }

    /// <summary>
    /// The browser's notifications (pE_Web.notifications): shown while the page is open, once the
    /// user allowed them.
    /// </summary>
    public class LocalNotification(IJSRuntime js) : ILocalNotification
    {
        public void ScheduleNotification(string id, string title, string message, DateTime at) =>
            _ = js.InvokeVoidAsync("pE_Web.notifications.schedule", id, title, message, Math.Max(0, (long)(at - DateTime.Now).TotalMilliseconds)).AsTask();
    }
}
