// Stands in for the p11 library: the description of a chart that P11Chart draws.
namespace p11.UI.Models;

public class P11ChartConfig
{
    public string Type { get; set; } = "bar";
    public P11ChartData Data { get; set; } = new();
    public Dictionary<string, object> Options { get; } = new();

    /// <summary>Sets an option by its dotted path, e.g. "scales.y.grid.color".</summary>
    public void SetOption(string path, object value) => Options[path] = value;
}

public class P11ChartData
{
    public List<string> Labels { get; set; } = new();
    public List<P11ChartDataset> Datasets { get; set; } = new();
}

public class P11ChartDataset
{
    public string Label { get; set; } = "";
    public List<double?> Data { get; set; } = new();
    public Dictionary<string, object> Styles { get; } = new();

    public void SetStyle(string key, object value) => Styles[key] = value;
}
