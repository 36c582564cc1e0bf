/*
 * A barber row holding only its id, key and update time; Clone copies these fields.
 */
using System;
using pE.Services.Dam;

namespace pE.DbApp.Models {
    public class BarberModel : IBasisModel, ICloneable {
        public int ID {get; set;}
        public string UnixTS {get; set;}
        public long LastUpdateUnixTS {get; set;}

        public object Clone() => MemberwiseClone();
    }
}
