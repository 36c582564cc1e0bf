/*
 * Renders a translated company-details card. OnParametersSetAsync works out a language code once:
 * from the app state, else from platform storage, else "EN". It then picks a header and a
 * multi-line body for that code and splits the body into lines. BuildRenderTree draws nothing
 * until Language is set, then emits a region whose lang attribute comes from the code, an optional
 * h2 with the header, and one paragraph per body line. Language, Header, Body and BodyBlocks are
 * the state the two methods share, so the parameter pass has to finish before anything shows.
 */
#pragma warning disable 1591

namespace pE.Pages
{
    using System;
    using System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::Microsoft.AspNetCore.Components.Web;
    using pE.Services.Platform;

    public partial class Imprint : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// The sequence numbers are fixed constants, so Blazor's diff can match frames between
        /// renders. Inside the loop every paragraph reuses 15 and 16, which is allowed for repeated
        /// content.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Blazor renders once when OnParametersSetAsync first awaits, before Language has a
            // value. This guard makes that first pass produce no markup, so BodyBlocks is not read
            // before it is assigned.
            if (this.Language != null)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class");
                __builder.AddAttribute(2, "role", "region");
                __builder.AddAttribute(3, "aria-labelledby", "impressum-header");
                // "EN" becomes "en", "SRC" becomes "sr-Cyrl".
                __builder.AddAttribute(4, "lang", Utility.TranslationLanguages.HtmlLang(this.Language));
                __builder.AddAttribute(5, "tabindex", "0");
                // When the parameter is true, only the body div is emitted, and Header is computed
                // but not shown.
                if (!IsHeaderHidden)
                {
                    __builder.OpenElement(6, "div");
                    __builder.AddAttribute(7, "class", "card-header");
                    __builder.OpenElement(8, "h2");
                    __builder.AddAttribute(9, "id", "impressum-header");
                    __builder.AddContent(10, Header);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "card-body");
                __builder.AddAttribute(13, "aria-live", "polite");
                __builder.AddAttribute(14, "role", "article");
                // This null check is kept even though BodyBlocks is only read after Language is
                // set, and by then the split has always run.
                if (BodyBlocks != null)
                {
                    // Each split line becomes its own paragraph, including empty strings. For
                    // example, the EN body has five lines, each ending in CRLF, so it gives six
                    // blocks and the last paragraph is empty.
                    foreach (var item in BodyBlocks)
                    {
                        __builder.OpenElement(15, "p");
                        __builder.AddContent(16, item);
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        #pragma warning restore 1998

        /// <summary>
        /// Parent components set this to drop the h2 card header, for example when the page shows
        /// its own title.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute]
        public bool IsHeaderHidden { get; set; } = false;

        [global::Microsoft.AspNetCore.Components.InjectAttribute] protected IPlatformBase _platform { get; set; } = default!;

        [global::Microsoft.AspNetCore.Components.InjectAttribute] private pE.Services.GlobalState.IGlobalStateBase _globalState { get; set; } = default!;

        [global::Microsoft.AspNetCore.Components.InjectAttribute] private pE.Services.AppState.IAppStateBase _appState { get; set; } = default!;

        [global::Microsoft.AspNetCore.Components.InjectAttribute] private p11.UI.Services.IMessageBoxService _messageBoxService { get; set; } = default!;

        /// <summary>
        /// Null until the first parameter pass resolves it. After that it is never cleared, so
        /// later parameter passes skip the lookup and keep the first code found.
        /// </summary>
        private string? Language { get; set; }
        /// <summary>
        /// Filled only at the end of OnParametersSetAsync, from the current Body.
        /// </summary>
        private string[] BodyBlocks { get; set; } = default!;

        /// <summary>
        /// The lookup order is: an already-set Language, then the app state's selected language,
        /// then a stored value read through the platform service. The header and body are rebuilt
        /// on every parameter pass, even when Language was already known.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Every parameter pass waits 30 ms before the language is checked.
            await Task.Delay(30);
            // A whitespace-only value counts as unset and triggers the lookup again.
            if (string.IsNullOrWhiteSpace(Language))
            {
                if (_appState.HasSelectedLanguage())
                {
                    Language = _appState.SelectedLanguage;
                }
                else
                {
                    // The storage key is the language key from local storage joined with the
                    // application name.
                    var model = await _platform.GetAsync(_globalState.LocalStorage.language + Utility.Appl.ApplicationName);
                    // A stored value is used only when the read returned a model with no error
                    // text and a non-empty value. An empty value with no error falls through to
                    // English without a message box.
                    if (model != null && string.IsNullOrEmpty(model.out_err) && !string.IsNullOrEmpty(model.out_value_str))
                    {
                        Language = model.out_value_str;
                    }
                    else
                    {
                        // A box is shown only when the read failed; if the model is null, the
                        // message uses fixed text because there is no out_err to show. Then
                        // English is used, as when nothing was stored yet.
                        if (model == null || !string.IsNullOrEmpty(model.out_err))
                            await _messageBoxService.ShowOkAsync(_appState?.T("Error") ?? "Error", _appState?.T(Utility.Appl.DefaultErrorText) + " " + (model != null ? model.out_err : "Unknown: Eula"));
                        Language = "EN"; // default
                    }
                }
            }

            // The match is exact and case-sensitive, so "en" or an unknown code takes the default
            // branch. That branch leaves Header and Body as they were: empty strings on first use,
            // or the previous language's text.
            switch (Language)
            {
                case "EN":
                    Header = "Our Company Details";
                    // The e-mail local part is the application name lowercased with the current
                    // culture.
                    Body = $"Company: Example Company\r\nAddress: Example Street 1, Exampletown, Serbia\r\nEmail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nCompany Reg. No./VAT ID: 123456789\r\nResponsible: John Doe, Certified IT Engineer (Swiss HF)\r\n";
                    break;
                case "DE":
                    Header = "Unsere Unternehmensdetails";
                    Body = $"Firma: Example Company\r\nAdresse: Example Street 1, Exampletown, Serbien\r\nE-Mail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nFirmen-Reg.Nr./Umsatzsteuer-ID: 123456789\r\nVerantwortlich: John Doe, dipl. Techniker HF (eidg. anerkannt)\r\n";
                    break;
                case "AR":
                    Header = "تفاصيل شركتنا";
                    Body = $"الشركة: Example Company\r\nالعنوان: Example Street 1, Exampletown, Serbia\r\nالبريد الإلكتروني: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nرقم السجل التجاري/رقم ضريبة القيمة المضافة: 123456789\r\nالمسؤول: John Doe، فني دبلوم عالي (معترف به اتحادياً)\r\n";
                    break;
                case "FR":
                    Header = "Détails de Notre Entreprise";
                    // This body and the ones after it start with a CRLF, so their first split
                    // block is an empty string as well. FR therefore yields seven blocks, empty at
                    // both ends.
                    Body = $"\r\nEntreprise : Example Company\r\nAdresse : Example Street 1, Exampletown, Serbie\r\nE-mail : {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nN° d'entreprise/N° TVA : 123456789\r\nResponsable : John Doe, Ingénieur informaticien diplômé (HF suisse)\r\n";
                    break;
                case "IT":
                    Header = "Dettagli della Nostra Azienda";
                    Body = $"\r\nAzienda: Example Company\r\nIndirizzo: Example Street 1, Exampletown, Serbia\r\nEmail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nNumero di registrazione/Partita IVA: 123456789\r\nResponsabile: John Doe, Ingegnere informatico certificato (HF svizzero)\r\n";
                    break;
                case "ZH":
                    Header = "我们的公司详情";
                    Body = $"\r\n公司:Example Company\r\n地址:Example Street 1, Exampletown, 塞尔维亚\r\n电子邮箱:{Utility.Appl.ApplicationName.ToLower()}@company.example\r\n公司注册号/增值税号:123456789\r\n负责人:John Doe,认证IT工程师(瑞士HF)\r\n";
                    break;
                case "HI":
                    Header = "हमारी कंपनी का विवरण";
                    Body = $"\r\nकंपनी: Example Company\r\nपता: Example Street 1, Exampletown, सर्बिया\r\nईमेल: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nकंपनी पंजीकरण संख्या/वैट आईडी: 123456789\r\nजिम्मेदार: John Doe, प्रमाणित आईटी इंजीनियर (स्विस एचएफ)\r\n";
                    break;
                case "ES":
                    Header = "Detalles de Nuestra Empresa";
                    Body = $"\r\nEmpresa: Example Company\r\nDirección: Example Street 1, Exampletown, Serbia\r\nCorreo electrónico: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nNúmero de registro/NIF: 123456789\r\nResponsable: John Doe, Ingeniero informático certificado (HF suizo)\r\n";
                    break;
                case "ID":
                    Header = "Detail Perusahaan Kami";
                    Body = $"\r\nPerusahaan: Example Company\r\nAlamat: Example Street 1, Exampletown, Serbia\r\nEmail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nNomor Registrasi Perusahaan/NPWP: 123456789\r\nPenanggung Jawab: John Doe, Insinyur IT Bersertifikat (HF Swiss)\r\n";
                    break;
                case "PT":
                    Header = "Detalhes da Nossa Empresa";
                    Body = $"\r\nEmpresa: Example Company\r\nEndereço: Example Street 1, Exampletown, Sérvia\r\nE-mail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nNúmero de Registro/NIF: 123456789\r\nResponsável: John Doe, Engenheiro de TI Certificado (HF suíço)\r\n";
                    break;
                case "SRC":
                    Header = "Детаљи о нашој компанији";
                    Body = $"\r\nФирма: Example Company\r\nАдреса: Example Street 1, Exampletown, Србија\r\nИмејл: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nМатични број/ПИБ: 123456789\r\nОдговорно лице: John Doe, дипломирани техничар (швајцарски HF)\r\n";
                    break;
                case "SRL":
                    Header = "Detalji o našoj kompanij";
                    Body = $"\r\nKompanija: Example Company\r\nAdresa: Example Street 1, Exampletown, Srbija\r\nEmail: {Utility.Appl.ApplicationName.ToLower()}@company.example\r\nMatični broj/PIB: 123456789\r\nOdgovoran: John Doe, Sertifikovani IT inženjer (Švajcarski HF)\r\n";
                    break;
                default:
                    break;
            }
            // Splitting on CRLF, then on lone CR or LF, keeps empty entries. An empty Body still
            // yields one empty string, so the render loop emits one empty paragraph.
            BodyBlocks = Body.Split(["\r\n", "\r", "\n"], StringSplitOptions.None);
        }

        /// <summary>
        /// Both start empty, so an unmatched language code renders an empty header and one empty
        /// paragraph.
        /// </summary>
        private string Header = string.Empty, Body = string.Empty;
    }
}
#pragma warning restore 1591
