/*
 * Record with two UnixTS-named reference strings and four integer values, plus ID and timestamps;
 * Clone returns a shallow copy.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class UserHairstyleModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        /// <summary>
        /// With no initializers, every string here starts as null and every number as 0.
        /// </summary>
        public string UnixTS {get; set;}
        public string AuthUsersExtend_UnixTS {get; set;}
        public string Hairstyle_UnixTS {get; set;}
        public int Price {get; set;}
        public int HairstyleDuration {get; set;}
        public int PassiveStart {get; set;}
        public int PassiveDuration {get; set;}
        public long LastUpdateUnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }
}
