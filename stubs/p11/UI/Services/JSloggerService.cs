// Stands in for the p11 library: the messages waiting for JSlogger to write them to the console.
using System.Collections.Concurrent;

namespace p11.UI.Services;

public class JSloggerService
{
    private readonly ConcurrentQueue<(string Tag, string Message)> _entries = new();
    internal event Action? Written;

    public void Log(string tag, string message)
    {
        _entries.Enqueue((tag, message));
        Written?.Invoke();
    }

    internal bool TryTake(out (string Tag, string Message) entry) => _entries.TryDequeue(out entry);
}
