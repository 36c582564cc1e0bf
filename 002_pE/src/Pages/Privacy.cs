/*
 * Works in two steps. On every parameter set, OnParametersSetAsync settles Language and picks the
 * header and body from a switch over eleven language codes. The match is exact and case-sensitive,
 * so any other code, such as lowercase "de", gets the English text. BuildRenderTree then hands the
 * pair to TextToHtml. The stored language is read with the same key AppInitializerBase reads at
 * start.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Utility;

namespace pE.Pages {
    /// <summary>
    /// Shows the privacy text in the selected language (else the stored one, else English) through
    /// TextToHtml, like its siblings Terms and Imprint.
    /// </summary>
    public class Privacy : ComponentBase {
        /// <summary>
        /// These are empty until a text is picked. While OnParametersSetAsync awaits storage,
        /// Blazor may render TextToHtml once with these empty strings.
        /// </summary>
        private string Header = "";
        private string Body = "";

        /// <summary>
        /// Passed straight through to TextToHtml.
        /// </summary>
        [Parameter] public bool IsHeaderHidden { get; set; }

        /// <summary>
        /// Used only to read the stored language.
        /// </summary>
        [Inject] protected Services.Platform.IPlatformBase _platform { get; set; } = default!;
        /// <summary>
        /// Supplies the storage key name for the language.
        /// </summary>
        [Inject] private Services.GlobalState.IGlobalStateBase _globalState { get; set; } = default!;
        [Inject] private Services.AppState.IAppStateBase _appState { get; set; } = default!;

        /// <summary>
        /// Not a parameter. Once it is set, later parameter sets keep it, so a language chosen
        /// afterwards in the app state is not picked up by this instance.
        /// </summary>
        public string? Language { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // This is the only child, with all three values passed on each render.
            builder.OpenComponent<TextToHtml>(0);
            builder.AddComponentParameter(1, "Header", Header);
            builder.AddComponentParameter(2, "Body", Body);
            builder.AddComponentParameter(3, "IsHeaderHidden", IsHeaderHidden);
            builder.CloseComponent();
        }

        protected override async Task OnParametersSetAsync() {
            // Whitespace counts as unset.
            if (string.IsNullOrWhiteSpace(Language)) {
                // An in-session selection is preferred over storage, since it may not be saved
                // yet.
                if (_appState.HasSelectedLanguage()) {
                    Language = _appState.SelectedLanguage;
                } else {
                    // The key is the language entry plus the application name, the same key the
                    // initializer reads.
                    var stored = await _platform.GetAsync(_globalState.LocalStorage.language + Appl.ApplicationName);
                    // An empty stored value falls back to English, which the switch also uses for
                    // unknown codes.
                    Language = string.IsNullOrEmpty(stored.out_value_str) ? "EN" : stored.out_value_str;
                }
            }

            (Header, Body) = Language switch {
                "DE" => ("Datenschutz", @"
1. Welche Daten
- Wir speichern nur, was die App zum Buchen braucht: Konto, Termine und Ihre Einstellungen.

2. Wozu
- Die Daten dienen allein Ihren Terminen; sie werden nicht verkauft und nicht für Werbung genutzt.

3. Ihre Rechte
- Sie können Ihre gespeicherten Werte und Ihr Konto in der App jederzeit selbst löschen.
"),
                "FR" => ("Confidentialité", @"
1. Données
- Nous ne conservons que ce dont l'application a besoin : compte, rendez-vous et réglages.

2. Finalité
- Les données servent uniquement à vos rendez-vous ; elles ne sont ni vendues ni utilisées pour la publicité.

3. Vos droits
- Vous pouvez supprimer vous-même vos valeurs enregistrées et votre compte à tout moment.
"),
                "IT" => ("Privacy", @"
1. Dati
- Conserviamo solo ciò che serve all'app: account, appuntamenti e impostazioni.

2. Scopo
- I dati servono solo ai tuoi appuntamenti; non vengono venduti né usati per pubblicità.

3. I tuoi diritti
- Puoi cancellare in qualsiasi momento i valori salvati e il tuo account.
"),
                "AR" => ("الخصوصية", @"
1. البيانات
- نحفظ فقط ما يحتاجه التطبيق: الحساب والمواعيد والإعدادات.

2. الغرض
- تُستخدم البيانات لمواعيدك فقط، ولا تُباع ولا تُستخدم للإعلانات.

3. حقوقك
- يمكنك حذف القيم المحفوظة وحسابك في أي وقت.
"),
                "ZH" => ("隐私", @"
1. 数据
- 我们只保存应用所需的内容：账户、预约和设置。

2. 用途
- 数据仅用于您的预约，不会出售，也不会用于广告。

3. 您的权利
- 您可以随时自行删除已保存的值和您的账户。
"),
                "HI" => ("गोपनीयता", @"
1. डेटा
- हम केवल वही सहेजते हैं जो ऐप को चाहिए: खाता, अपॉइंटमेंट और सेटिंग्स।

2. उद्देश्य
- डेटा केवल आपकी अपॉइंटमेंट के लिए है; इसे बेचा या विज्ञापन में उपयोग नहीं किया जाता।

3. आपके अधिकार
- आप कभी भी अपने सहेजे गए मान और अपना खाता हटा सकते हैं।
"),
                "ES" => ("Privacidad", @"
1. Datos
- Solo guardamos lo que la aplicación necesita: cuenta, citas y ajustes.

2. Finalidad
- Los datos sirven solo para sus citas; no se venden ni se usan para publicidad.

3. Sus derechos
- Puede borrar en cualquier momento sus valores guardados y su cuenta.
"),
                "ID" => ("Privasi", @"
1. Data
- Kami hanya menyimpan yang dibutuhkan aplikasi: akun, janji temu, dan pengaturan.

2. Tujuan
- Data hanya untuk janji temu Anda; tidak dijual dan tidak dipakai untuk iklan.

3. Hak Anda
- Anda dapat menghapus nilai yang tersimpan dan akun Anda kapan saja.
"),
                "PT" => ("Privacidade", @"
1. Dados
- Guardamos apenas o que a aplicação precisa: conta, marcações e definições.

2. Finalidade
- Os dados servem apenas às suas marcações; não são vendidos nem usados para publicidade.

3. Os seus direitos
- Pode apagar a qualquer momento os valores guardados e a sua conta.
"),
                "SRL" => ("Privatnost", @"
1. Podaci
- Čuvamo samo ono što aplikaciji treba: nalog, termine i podešavanja.

2. Svrha
- Podaci služe samo vašim terminima; ne prodaju se i ne koriste za reklame.

3. Vaša prava
- Sačuvane vrednosti i svoj nalog možete obrisati u svakom trenutku.
"),
                "SRC" => ("Приватност", @"
1. Подаци
- Чувамо само оно што апликацији треба: налог, термине и подешавања.

2. Сврха
- Подаци служе само вашим терминима; не продају се и не користе за рекламе.

3. Ваша права
- Сачуване вредности и свој налог можете обрисати у сваком тренутку.
"),
                _ => ("Privacy Policy", @"
1. What we keep
- We keep only what the app needs for booking: your account, your appointments and your settings.

2. What for
- The data serves your appointments alone; it is not sold and not used for advertising.

3. Your rights
- You can delete your stored values and your account in the app at any time.
")
            };
        }
    }
}
