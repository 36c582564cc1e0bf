/*
 * Record with name, description and image strings, one UnixTS-named reference string and four
 * integer _std values, plus ID and timestamps; Clone copies each field shallowly.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class HairstyleModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}

        public string DisplayName {get; set;} = string.Empty;
        public string Details {get; set;} = string.Empty;
        public string imgJpeg {get; set;} = string.Empty;
        public string imgJpegThumbnail {get; set;} = string.Empty;

        /// <summary>
        /// This string has no initializer, so it starts as null while the other text fields start
        /// empty.
        /// </summary>
        public string AuthUsersExtend_UnixTS {get; set;}
        
        public int Price_std {get; set;}
        public int HairstyleDuration_std {get; set;}
        public int PassiveStart_std {get; set;}
        public int PassiveDuration_std {get; set;}

        public long LastUpdateUnixTS {get; set;}



        public object Clone() => MemberwiseClone();
    }
}
