namespace pE.Services.Dam
{
    /// <summary>
    /// Base class for DataModel
    /// </summary>
    public class DamModelBase
    {
    }

    /// <summary>
    /// AuthTicket = WebApiToken|UnixTS  (Data Transfer Object (DTO)
    /// </summary>
    public class AuthTicketDto
    {
        public string? WebApiToken { get; set; }
        /// <summary>
        /// Both values stay null until set; nothing here parses UnixTS.
        /// </summary>
        public string? UnixTS { get; set; }
    }
}
