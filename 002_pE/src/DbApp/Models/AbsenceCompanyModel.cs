/*
 * A barber's absence on one day, with its start, duration and reason key. Clone gives a shallow
 * copy.
 */
using System;
using System.Text.Json.Serialization;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class AbsenceCompanyModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string? UnixTS {get; set;}
        public string? AuthUsersExtend_UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}
        public DateTime RecordDate {get; set;}
        public int AbsenceStart {get; set;}
        public int AbsenceDuration {get; set;}
        /// <summary>
        /// Marked JsonIgnore, so the selection flag is left out of JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        public string AbsenceReason_UnixTS {get; set;} = string.Empty;

        public object Clone() => MemberwiseClone();
    }
}
