// Stands in for the p11 library: the CSS class names of its variants.
namespace p11.UI;

internal static class Css
{
    public static string Variant(ButtonVariant? variant) => variant switch
    {
        null or ButtonVariant.None => "",
        ButtonVariant.OutlinePrimary => "btn-outline-primary",
        ButtonVariant.Outline => "btn-outline-secondary",
        ButtonVariant.Outline_Danger or ButtonVariant.DangerOutline => "btn-outline-danger",
        ButtonVariant.SuccessOutline => "btn-outline-success",
        ButtonVariant.DarkOutline => "btn-outline-dark",
        _ => "btn-" + variant.Value.ToString().ToLowerInvariant()
    };

    public static string Size(Size? size) => size switch
    {
        UI.Size.Small => "btn-sm",
        UI.Size.Large => "btn-lg",
        _ => ""
    };
}
