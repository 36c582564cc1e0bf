// Stands in for the p11 library: the values of the font size and weight controls.
namespace p11.UI.Models;

public class FontSizeModel
{
    public string Name { get; set; } = "Normal";
    /// <summary>A CSS font-size value.</summary>
    public string Value { get; set; } = "100%";
}

public class FontWeightModel
{
    public string Name { get; set; } = "Normal";
    /// <summary>A CSS font-weight value.</summary>
    public string Value { get; set; } = "400";
}
