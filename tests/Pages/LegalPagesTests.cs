/*
 * Renders the imprint, privacy, terms and about pages and the language picker in a bare
 * AppTestContext without a WebApiHost. LoadTranslations is called with false and a language code
 * before each page is rendered. The tests check that the localized text shows, where back leads,
 * and that choosing Arabic stores the language and sets right-to-left. BrowserBack runs the app's
 * script with logging stubs to check the browser side of back.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using p11.UI;
using pE.Pages;
using pE.Services.AppState;

namespace Tests.Pages;

public class LegalPagesTests
{
    [Fact]
    public async Task J03_J04_Imprint_ShowsTheCompanyInTheSelectedLanguage_AndBackLeadsToTheRootPage()
    {
        using var ctx = new AppTestContext();
        await ctx.AppState.LoadTranslations(false, "DE");
        // The test starts at /imprint, so the back click must actually change the address;
        // starting at the root would pass without it.
        ctx.Navigation.NavigateTo("/imprint");

        var cut = ctx.Render<Shared.Pages.Imprint>();
        cut.WaitForAssertion(() => Assert.Contains("Unsere Unternehmensdetails", cut.Markup), TimeSpan.FromSeconds(5));

        // The header button is the layout's back.
        cut.Find("header button").Click();

        cut.WaitForAssertion(() => Assert.Equal("http://localhost/", ctx.Navigation.Uri), TimeSpan.FromSeconds(5));
        // The layout's back reaches the browser too: opened by its address, the page has no earlier
        // page of the app in the tab's history, so back goes to the start page.
        Assert.Equal("navigateTo /", BrowserBack("null"));
        // A history.state with an _index counts as an earlier page of the app, so the script calls
        // history.back instead of navigating.
        Assert.Equal("history.back", BrowserBack("{ _index: 1 }"));
    }

    /// <summary>What pE_Web.back of the app's script does with the given history.state.</summary>
    private static string BrowserBack(string historyState) => BrowserScript.Run(
        $"history = {{ state: {historyState}, back: () => console.log('history.back') }}; Blazor = {{ navigateTo: u => console.log('navigateTo ' + u) }}", "pE_Web.back();");

    [Fact]
    public async Task J05_Privacy_ShowsThePrivacyTextInTheSelectedLanguage()
    {
        using var ctx = new AppTestContext();
        await ctx.AppState.LoadTranslations(false, "DE");

        var cut = ctx.Render<Shared.Pages.Privacy>();

        cut.WaitForAssertion(() => Assert.Contains("Sie können Ihre gespeicherten Werte", cut.Markup), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task J06_Terms_ShowsTheTermsOfUse()
    {
        using var ctx = new AppTestContext();
        await ctx.AppState.LoadTranslations(false, "EN");

        var cut = ctx.Render<Shared.Pages.Terms>();

        cut.WaitForAssertion(() => Assert.Contains("1. General Provisions", cut.Markup), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task J07_About_ShowsTheEulaInItsAccordion()
    {
        using var ctx = new AppTestContext();
        await ctx.AppState.LoadTranslations(false, "EN");
        var cut = ctx.Render<XAbout>(p => p.Add(x => x.Visible, true));

        // The EULA sits in a collapsed accordion panel, so its header is clicked before the text
        // is looked for.
        cut.FindAll("button.accordion-button").First(b => b.TextContent.Contains("EULA")).Click();

        cut.WaitForAssertion(() => Assert.Contains("End User License Agreement", cut.Markup), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task J19_ChoosingArabic_StoresTheLanguage_AndTurnsThePageRightToLeft()
    {
        // On a first visit no language is stored or chosen yet: English, without an error.
        using (var first = new AppTestContext())
        {
            // No LoadTranslations call is made in this context, yet the select settles on EN and
            // no dialog opens.
            var language = first.RenderWithDialogs<Language>();
            language.WaitForAssertion(() => Assert.Equal("EN", language.Find("select").GetAttribute("value")), TimeSpan.FromSeconds(5));
            Assert.Empty(language.FindAll("div[role=dialog]"));
        }

        using var ctx = new AppTestContext();
        await ctx.AppState.LoadTranslations(false, "EN");
        // Index and a P11MessageBox are rendered side by side, because the OK that confirms the
        // change is clicked in the message box.
        var cut = ctx.Render(b =>
        {
            b.OpenComponent<Shared.Pages.Index>(0);
            b.CloseComponent();
            b.OpenComponent<P11MessageBox>(1);
            b.CloseComponent();
        });

        cut.Find("select").Change("AR");
        // The click is retried inside WaitForAssertion until an OK button exists.
        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent == "OK").Click(), TimeSpan.FromSeconds(5));

        cut.WaitForAssertion(() => Assert.Equal(LTR_RTL.RTL, ctx.AppState.LtrRtl), TimeSpan.FromSeconds(5));
        Assert.Equal("AR", ctx.AppState.SelectedLanguage);
        // Arabic must reach the browser by calling pE_Web.setRtl with true. It must also write
        // both the direction and the language to storage under keys ending in _Appointments.
        Assert.Contains(ctx.JSInterop.Invocations["pE_Web.setRtl"], i => Equals(i.Arguments[0], true));
        var stored = ctx.JSInterop.Invocations["pE_Web.storage.set"].Select(i => $"{i.Arguments[0]}={i.Arguments[1]}").ToList();
        Assert.Contains("ltrrtl_Appointments=RTL", stored);
        Assert.Contains("language_Appointments=AR", stored);
    }
}
