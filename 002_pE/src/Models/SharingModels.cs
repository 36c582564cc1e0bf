namespace pE.Models
{
    /// <summary>
    /// A user the task can be shared with, as the list shows it.
    /// </summary>
    public class SharingInfoModel
    {
        public bool IsChecked { get; set; }
        public string? Alias { get; set; }
        public string AliasImgJpegThumbnail { get; set; } = "";
        public string AuthUsers_UnixTS { get; set; } = "";
        public string AuthUsers_ShareTo_UnixTS { get; set; } = "";
    }

    /// <summary>
    /// One chosen user as it is sent to the web API; IsChecked is "1" or "0".
    /// </summary>
    public class SharingInfoJsonModel
    {
        public string IsChecked { get; set; } = "";
        public string AuthUsers_UnixTS { get; set; } = "";
        public string AuthUsers_ShareFrom_UnixTS { get; set; } = "";
        public string UnixTS { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }

    /// <summary>
    /// A row of the sharing users; SharingStatus holds a SHARING_STATUS value.
    /// </summary>
    public class SharingUsersModel
    {
        public int SharingStatus { get; set; }
        public string Int__Alias { get; set; } = "";
        public string Int__AliasImgJpegThumbnail { get; set; } = "";
        public string Int__AuthUsers_UnixTS { get; set; } = "";
    }
}
