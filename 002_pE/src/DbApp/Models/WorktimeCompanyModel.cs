/*
 * Record of a date with integer start and duration values, plus ID, timestamps and a local checked
 * flag; Clone copies it shallowly.
 */
using System;
using System.Text.Json.Serialization;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class WorktimeCompanyModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public string AuthUsersExtend_UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}
        
        /// <summary>
        /// Not nullable, so an unset date holds DateTime.MinValue.
        /// </summary>
        public DateTime RecordDate {get; set;}
        public int WorkingStart {get; set;}
        public int WorkingDuration {get; set;}

        
        #region Sonstiges
        /// <summary>
        /// System.Text.Json skips this flag when it serializes or deserializes, so it stays with
        /// the in-memory object only.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        #endregion


        #region Erbt nicht vererbbare Methoden von Interface/Basisklasse
        public object Clone() => MemberwiseClone();
        #endregion
    }
}
