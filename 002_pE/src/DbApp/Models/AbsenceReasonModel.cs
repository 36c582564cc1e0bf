/*
 * An absence reason with a display name and a colour text. Clone gives a shallow field copy.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class AbsenceReasonModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public string DisplayName {get; set;} = string.Empty;
        public string RGB {get; set;} = string.Empty;
        public long LastUpdateUnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }
}
