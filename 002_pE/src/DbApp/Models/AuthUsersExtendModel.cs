/*
 * A staff or user profile row with contact, role and thumbnail data, plus the key of its sign-in
 * user. WorkingHours lists these rows by DisplayName and identifies a barber by UnixTS. Clone
 * gives a shallow field copy.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class AuthUsersExtendModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public string DisplayName {get; set;} = string.Empty;
        public string Details {get; set;} = string.Empty;
        public string Phone {get; set;} = string.Empty;
        public string ActiveUntilDate {get; set;} = string.Empty;
        public string Std_WorkDayTime {get; set;} = string.Empty;
        public string UserRole {get; set;} = string.Empty;
        public string imgJpegThumbnail {get; set;} = string.Empty;
        public string AuthUsers_UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }

    /// <summary>
    /// A user together with his extension row.
    /// </summary>
    public class AuthUsersAuthUsersExtendModel {
    }
}
