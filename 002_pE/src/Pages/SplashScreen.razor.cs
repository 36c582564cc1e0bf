/*
 * Draws a full-height splash card with a logo, the application name, a caption and the company
 * name. The theme-independent CSS it needs is written inline, because this screen is shown before
 * the app's stylesheet is available. On each render, ImgSrc is normalised once through
 * normalizedImg. The result is used twice: as the card-body background image in the inline style,
 * and as the logo image when LogoText is blank.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using pE.Utility;
using p11.UI;
using p11.UI.Services;
using System;
using System.Text.Json;

namespace pE.Pages
{
    public class SplashScreen : LayoutComponentBase
    {

        [Inject] private IThemeService? _themeService { get; set; } = null!;

        /// <summary>
        /// The caption under the application name.
        /// </summary>
        [Parameter] public string Text { get; set; } = string.Empty;
        /// <summary>
        /// Prepended to the card's fixed classes. Passing the splash background class here switches
        /// on the background image rule.
        /// </summary>
        [Parameter] public string CssClassBackgroundImage { get; set; } = string.Empty;
        [Parameter] public string ImgSrc { get; set; } = string.Empty;
        [Parameter] public string ImgAlt { get; set; } = "App logo";
        /// <summary>
        /// When it is not blank, this styled text logo replaces the image logo.
        /// </summary>
        [Parameter] public string LogoText { get; set; } = string.Empty;
        /// <summary>
        /// Width and Height are written as inline pixel sizes on the card. The default of 500 by
        /// 500 gives "width: 500px; height: 500px;".
        /// </summary>
        [Parameter] public int Width { get; set; } = 500;
        [Parameter] public int Height { get; set; } = 500;
        [Parameter] public string ImagePath { get; set; } = "";
        private string cssClassModal = "card border-0 shadow-lg position-relative";

        /// <summary>
        /// Recomputed on every render from ImgSrc. The CSS background and the img element both use
        /// it.
        /// </summary>
        private string normalizedImg => NormalizeImageSource(ImgSrc);

        /// <summary>
        /// Together with SplashStyleEnd, this wraps the image source inside a CSS url("...") value.
        /// The background rule targets .jaltetor-splash-bg, so it takes effect only when that class is
        /// passed in through CssClassBackgroundImage.
        /// </summary>
        private const string SplashStyleStart = @"
    /* Splash */
    .jaltetor-splash-bg .card-body {
        background-image: linear-gradient(rgba(255,255,255,0.4), rgba(255,255,255,0.4)), url(""";

        /// <summary>
        /// Closes the url(...) value and the background rule. It also carries the page background
        /// colour and the title and text-logo styles used by the markup below.
        /// </summary>
        private const string SplashStyleEnd = @""") !important;
        background-position: center center !important;
        background-repeat: no-repeat !important;
        background-size: cover !important;
    }

    /* ACHTUNG: Background wird dann über app.css zurückgesetzt (auf die gleiche Farbe wie hier) */
    /*          Dies weil app.css neu als Ressource geladen wird, SplashScreen aber früher angezeigt wird. */
    .jaltetor-bg {
        background-color: #e7e4df !important; 
    }

    /* ACHTUNG: Logo wird über app.css geladen, aber da wir app.css neu als Ressourceladen, */
    /*          müssen wir Logo auch hier noch einmal im SplashScreen separat laden. */
    .jaltetor-title {
        font-family: Cormorant Garamond;
        font-weight: 700;
        color: #2C4880; /* Dunkelblau */
    }

    .jaltetor-logo {
        position: relative;
        display: inline-block;
        padding: 2px 20px; /* Abstand um Logo herum */
    }

    .jaltetor-logo-text {
        font-size: 12px;
        font-family: Cormorant Garamond;
        font-weight: 700;
        color: #2C4880; /* Dunkelblau */
        position: relative;
        z-index: 3;
    }

    /* Die schräge Ellipse */
    .jaltetor-logo::before {
        content: """";
        position: absolute;
        top: 50%;
        left: 50%;
        border: 1px solid #2C4880; /* Blauer Rand */
        width: 80px;
        height: 30px;
        background: #f7f3e8; /* Helles Beige/Pergament */
        border-radius: 50%;
        transform: translate(-50%, -50%) rotate(-25deg);
        z-index: 1;
        opacity: 0.85;
    }

    /* Die schräge Linie */
    .jaltetor-logo::after {
        content: """";
        position: absolute;
        top: 55%;
        left: -3px;
        width: 100%;
        height: 2px;
        background: #2C4880; /* Dunkelblau */
        transform: rotate(-28deg);
        z-index: 2;
    }
";

        /// <summary>
        /// The style element is assembled from three pieces: the start markup, the image source
        /// added as text content rather than markup, and the end markup. Together they form one CSS
        /// block per render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "style");
            builder.AddMarkupContent(1, SplashStyleStart);
            builder.AddContent(2, normalizedImg);
            builder.AddMarkupContent(3, SplashStyleEnd);
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex justify-content-center align-items-center vh-100 jaltetor-bg");

            builder.OpenElement(7, "div");
            // An empty CssClassBackgroundImage leaves a leading space in the class list, which the
            // browser ignores, and the card then has no background image.
            builder.AddAttribute(8, "class", CssClassBackgroundImage + " " + cssClassModal);
            builder.AddAttribute(9, "style", $"width: {Width}px; height: {Height}px;");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-body d-flex flex-column justify-content-between text-center p-5 position-relative");

            // Logo
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "flex-grow-2 d-flex align-items-center justify-content-center");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "d-inline-flex align-items-center justify-content-center rounded-circle p-1");
            builder.AddAttribute(16, "style", "height: 124px; width: 124px;");
            // A blank or whitespace LogoText shows the image. Any other value shows the text logo,
            // whose ellipse and slanted line come from the ::before and ::after rules in
            // SplashStyleEnd.
            if (string.IsNullOrWhiteSpace(LogoText))
            {
                builder.OpenElement(17, "img");
                builder.AddAttribute(18, "src", normalizedImg);
                builder.AddAttribute(19, "alt", ImgAlt);
                builder.AddAttribute(20, "class", "img-fluid rounded-circle");
                builder.AddAttribute(21, "style", "object-fit: contain; aspect-ratio: 1/1;");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "jaltetor-logo");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "jaltetor-logo-text");
                builder.AddContent(26, LogoText);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Titel und Text
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "flex-grow-1 d-flex flex-column justify-content-center");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "bg-light rounded p-3 bg-transparent");
            builder.OpenElement(32, "h1");
            builder.AddAttribute(33, "class", "display-4 fw-bold mb-2 jaltetor-title");
            // The heading and the footer come from Appl.ApplicationName and Appl.Company, not from
            // parameters.
            builder.AddContent(34, Appl.ApplicationName);
            builder.CloseElement();
            builder.OpenElement(36, "p");
            builder.AddAttribute(37, "class", "fs-5 fst-italic mb-0 jaltetor-title");
            builder.AddContent(38, Text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Firma
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "flex-grow-1 d-flex align-items-end justify-content-center");
            builder.OpenElement(42, "small");
            builder.AddAttribute(43, "class", "fw-medium px-3 py-1 rounded");
            builder.AddContent(44, Appl.Company);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Rewrites only root-relative paths that are not already under /_content/, putting a fixed
        /// library _content prefix in front of them. For example, "/img/logo.png" becomes that
        /// prefix plus "/img/logo.png". Blank input gives "". Anything starting with "http"
        /// (case-insensitive) or "data:image" is returned as it is, and so are relative paths such
        /// as "img/logo.png" and paths already under "/_content/".
        /// </summary>
        private string NormalizeImageSource(string src)
        {
            if (string.IsNullOrWhiteSpace(src)) return "";

            // Externe URL → so lassen
            if (src.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                return src;

            // Data-URL → so lassen
            if (src.StartsWith("data:image", StringComparison.OrdinalIgnoreCase))
                return src;

            // Interner Pfad → in RCL umwandeln
            if (src.StartsWith("/") && !src.StartsWith("/_content/"))
                return "/_content/pMunus.Shared" + src;

            // Wenn schon _content → unverändert lassen
            return src;
        }




    }
}
