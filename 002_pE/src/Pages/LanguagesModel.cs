namespace pE.Pages
{
    /// <summary>
    /// A language of the picker: its code and its name.
    /// </summary>
    public class LanguagesModel
    {
        public string LocaleCodes { get; set; } = "";
        public string Language { get; set; } = "";
    }
}
