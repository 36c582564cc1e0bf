/*
 * Record with description text, two image strings, two strings named after other UnixTS keys, and
 * ID and timestamp fields; Clone returns a shallow copy.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class GalleryModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}

        public string Details {get; set;} = string.Empty;
        public string imgJpeg {get; set;} = string.Empty;
        public string imgJpegThumbnail {get; set;} = string.Empty;


        /// <summary>
        /// Both UnixTS-named strings default to empty, not null.
        /// </summary>
        public string AuthUsersExtend_UnixTS {get; set;} = string.Empty;
        public string Hairstyle_UnixTS {get; set;} = string.Empty;


        /// <summary>
        /// Every field is a string or a number, so the copy shares nothing mutable with its source.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }
}
