// Stands in for the cloud web API's translation service (ExcelLang): the texts of a language from
// Data/translations.json, keyed by their English text.
using System.Text.Json;

namespace WebApi;

public static class Translations
{
    private static readonly Dictionary<string, Dictionary<string, string>> Languages =
        JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "translations.json")))!;

    public static IEnumerable<object> Of(string language) =>
        (Languages.GetValueOrDefault(language.ToUpperInvariant()) ?? []).Select(entry => new { entry.Key, entry.Value });
}
