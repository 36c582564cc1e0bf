/*
 * Record with name, description, image strings, one UnixTS-named reference and an optional date,
 * plus ID and timestamps, copied shallowly by Clone.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models
{
    public class NewsModel : IBasisModel, ICloneable
    {
        public int ID { get; set; }
        public string UnixTS { get; set; }

        public string DisplayName { get; set; } = string.Empty;
        public string Details {get; set;} = string.Empty;
        public string imgJpeg {get; set;} = string.Empty;
        public string imgJpegThumbnail {get; set;} = string.Empty;

        public string AuthUsersExtend_UnixTS {get; set;}
        /// <summary>
        /// Nullable, so a record can hold no date; it starts as null.
        /// </summary>
        public DateTime? RecordDate { get; set; }

        public long LastUpdateUnixTS { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
