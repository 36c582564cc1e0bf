// Stands in for the p11 library: ready-made chart descriptions.
using p11.UI.Models;

namespace p11.UI.Services;

public static class P11ChartService
{
    /// <summary>A bar chart of one dataset: a bar per label, filled with the given colour.</summary>
    public static P11ChartConfig CreateQuickBar(string label, List<string> labels, List<double?> values, string color)
    {
        var dataset = new P11ChartDataset { Label = label, Data = values };
        dataset.SetStyle("backgroundColor", color);
        return new P11ChartConfig { Data = new P11ChartData { Labels = labels, Datasets = { dataset } } };
    }
}
