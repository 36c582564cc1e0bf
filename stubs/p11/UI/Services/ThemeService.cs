// Stands in for the p11 library: CSS variables that P11ThemeStyle writes into the page.
namespace p11.UI.Services;

public interface IThemeService
{
    void SetScopedVariables(string selector, Dictionary<string, string> variables);
}

public class ThemeService : IThemeService
{
    internal readonly Dictionary<string, Dictionary<string, string>> Scopes = new();
    internal event Action? Changed;

    public void SetScopedVariables(string selector, Dictionary<string, string> variables)
    {
        if (!Scopes.TryGetValue(selector, out var scope)) Scopes[selector] = scope = new();
        foreach (var variable in variables) scope[variable.Key] = variable.Value;
        Changed?.Invoke();
    }

    internal string Css() => string.Concat(Scopes.Select(s => s.Key + "{" + string.Concat(s.Value.Select(v => $"{v.Key}:{v.Value};")) + "}"));
}
