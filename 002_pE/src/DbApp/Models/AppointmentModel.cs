/*
 * A booked appointment on a day, with its start slot, details, status and the keys of a hairstyle
 * and a staff member. Clone gives a shallow field copy, which is enough since every field is a
 * value or a string.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class AppointmentModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public DateTime? RecordDate {get; set;}
        public string Details {get; set;} = string.Empty;
        /// <summary>
        /// Index of the first 5-minute slot of the day.
        /// </summary>
        public int SlotStart {get; set;}
        public string UserHairstyle_UnixTS {get; set;}
        public bool AppointmentStatus {get; set;}
        public string AuthUsersExtend_UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }
}
