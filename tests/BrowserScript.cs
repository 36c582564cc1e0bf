using System.Diagnostics;
using System.Text.Json;

namespace Tests;

/// <summary>The app's script pE.js run in node, behind fakes of the parts of the browser it reaches.</summary>
public static class BrowserScript
{
    /// <summary>
    /// What the scripts log, lines joined by " | ", once the fakes are set, pE.js and then a
    /// component's own script have run, and then the code.
    /// </summary>
    public static string Run(string fakes, string code, string componentScript = "")
    {
        string script = JsonSerializer.Serialize(Path.Combine(AppContext.BaseDirectory, "../../../../002_pE/src/wwwroot/js/pE.js"));
        var start = new ProcessStartInfo("node", ["-e", $"var window = globalThis; {fakes}; eval(require('fs').readFileSync({script}, 'utf8')); eval({JsonSerializer.Serialize(componentScript)}); (async () => {{ {code} }})();"]) { RedirectStandardOutput = true };
        using var node = Process.Start(start)!;
        string output = node.StandardOutput.ReadToEnd().Trim();
        node.WaitForExit();
        return output.ReplaceLineEndings(" | ");
    }
}
