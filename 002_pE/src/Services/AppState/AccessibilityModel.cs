using p11.UI.Models;

namespace pE.Services.AppState
{
    /// <summary>
    /// The font settings offered while the app starts, and the selected language.
    /// </summary>
    public class AccessibilityModel
    {
        public bool InitializeAccessibility { get; set; }
        public string SelectedFontFamily { get; set; } = "system-ui, sans-serif";
        public FontSizeModel SelectedFontSize { get; set; } = new();
        public FontWeightModel SelectedFontWeight { get; set; } = new();
        public double SelectedSpacingValue { get; set; }
        public double SelectedLineHeightValue { get; set; } = 1.5;
        public string SelectedLanguage { get; set; } = "EN";
    }
}
