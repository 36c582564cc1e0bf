// Stands in for the p11 library: dialogs that complete with the user's choice; P11MessageBox shows them.
using Microsoft.AspNetCore.Components;

namespace p11.UI.Services;

public interface IMessageBoxService
{
    Task<MessageBoxResult> ShowOkAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Info, string okText = "OK");
    Task<MessageBoxResult> ShowYesNoAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Question, string yesText = "Yes", string noText = "No", bool showCancel = false);
    /// <summary>Shows TComponent with the given parameters; completes with the value it hands to its OnResult.</summary>
    Task<TResult> ShowAsync<TComponent, TResult>(object parameters, string title, string? closeText = null, bool showCloseButton = true) where TComponent : IComponent;
}

public class MessageBoxService : IMessageBoxService
{
    internal sealed class Request
    {
        public string Title = "", Message = "";
        public DialogPurpose Purpose;
        public List<(string Text, MessageBoxResult Result)> Buttons = new();
        public Type? Component;
        public Dictionary<string, object?>? Parameters;
        public string? CloseText;
        public bool ShowCloseButton;
        public Action? Close;
    }

    internal readonly List<Request> Open = new();
    internal event Action? Changed;

    public Task<MessageBoxResult> ShowOkAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Info, string okText = "OK") =>
        Ask(title, message, purpose, (okText, MessageBoxResult.OK));

    public Task<MessageBoxResult> ShowYesNoAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Question, string yesText = "Yes", string noText = "No", bool showCancel = false) =>
        showCancel
            ? Ask(title, message, purpose, (yesText, MessageBoxResult.Yes), (noText, MessageBoxResult.No), ("Cancel", MessageBoxResult.Cancel))
            : Ask(title, message, purpose, (yesText, MessageBoxResult.Yes), (noText, MessageBoxResult.No));

    public Task<TResult> ShowAsync<TComponent, TResult>(object parameters, string title, string? closeText = null, bool showCloseButton = true) where TComponent : IComponent
    {
        var done = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        var request = new Request { Title = title, Component = typeof(TComponent), CloseText = closeText, ShowCloseButton = showCloseButton };
        request.Parameters = parameters.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(parameters));
        request.Parameters["OnResult"] = new Action<TResult>(result => Finish(request, () => done.TrySetResult(result)));
        request.Close = () => Finish(request, () => done.TrySetResult(default!));
        Add(request);
        return done.Task;
    }

    private Task<MessageBoxResult> Ask(string title, string message, DialogPurpose purpose, params (string, MessageBoxResult)[] buttons)
    {
        var done = new TaskCompletionSource<MessageBoxResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        var request = new Request { Title = title, Message = message, Purpose = purpose, Buttons = buttons.ToList() };
        request.Close = () => Finish(request, () => done.TrySetResult(MessageBoxResult.None));
        Choices[request] = result => Finish(request, () => done.TrySetResult(result));
        Add(request);
        return done.Task;
    }

    internal readonly Dictionary<Request, Action<MessageBoxResult>> Choices = new();

    private void Add(Request request)
    {
        Open.Add(request);
        Changed?.Invoke();
    }

    private void Finish(Request request, Action complete)
    {
        Open.Remove(request);
        Choices.Remove(request);
        complete();
        Changed?.Invoke();
    }
}
