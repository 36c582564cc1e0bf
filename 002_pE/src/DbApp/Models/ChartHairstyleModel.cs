/*
 * Record with a display name, a nullable double, ID and timestamp fields; Clone returns a shallow
 * member-by-member copy.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class ChartHairstyleModel : IBasisModel, ICloneable {
        public string DisplayName {get; set;} = string.Empty;

        public double? Int__TotalHairstyle {get; set;}

        public int ID {get; set;}
        public long LastUpdateUnixTS {get; set;}
        public string UnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }
}
