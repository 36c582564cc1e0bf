namespace pE.Services.Dam
{
    /// <summary>
    /// The keys every stored model carries.
    /// </summary>
    public interface IBasisModel
    {
        int ID { get; set; }
        string UnixTS { get; set; }
        long LastUpdateUnixTS { get; set; }
    }
}
