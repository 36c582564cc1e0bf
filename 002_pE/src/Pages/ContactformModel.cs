namespace pE.Pages
{
    /// <summary>
    /// A message to the developers: the sender (optional), a title and the text.
    /// </summary>
    public class ContactformModel
    {
        public string NameEmail { get; set; } = "";
        public string Title { get; set; } = "";
        public string Message { get; set; } = "";

        public void Reset()
        {
            NameEmail = "";
            Title = "";
            Message = "";
        }
    }
}
