using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using pE.Models;
using pE.DbApp.Models;
using pE.Utility;

namespace pE.Utility
{
    /// <summary>
    /// Hilfsklasse zur Unterstützung der AOT-Kompilierung (Ahead-of-Time), um die Verwendung von Reflection zu vermeiden
    /// und die Leistung bei der Serialisierung zu verbessern.
    /// </summary>
    public static class AotUtility
    {
        /// <summary>
        /// Gibt den spezifischen <see cref="JsonTypeInfo{T}"/> für Listen des Typs T zurück.
        /// Unterstützt AOT-Kompilierung durch explizite Verzweigung (Type Gating) statt generischem JSON TypeInfo
        /// und unter Vermeidung des Performance-Overheads von statischen generic AOT Flags.
        /// </summary>
        public static JsonTypeInfo<List<T>> GetListTypeInfo<T>()
        {
            // Held as object because each JsonContext property has its own closed generic type, so
            // no single JsonTypeInfo<List<T>> variable can take them all before the final cast.
            object? typeInfo = null;

            // Explizite Gates für jeden unterstützten Typ
            if (typeof(T) == typeof(pE.Models.AppParameterModel)) typeInfo = JsonContext.Default.ListAppParameterModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.AuthUsersExtendModel)) typeInfo = JsonContext.Default.ListAuthUsersExtendModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.AuthUsersAuthUsersExtendModel)) typeInfo = JsonContext.Default.ListAuthUsersAuthUsersExtendModel;
            else if (typeof(T) == typeof(pE.Models.SharingUsersModel)) typeInfo = JsonContext.Default.ListSharingUsersModel;
            else if (typeof(T) == typeof(pE.Services.GlobalState.TranslationEntryModel)) typeInfo = JsonContext.Default.ListTranslationEntryModel;
            else if (typeof(T) == typeof(pE.Models.AuthUsersModel)) typeInfo = JsonContext.Default.ListAuthUsersModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.HairstyleModel)) typeInfo = JsonContext.Default.ListHairstyleModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.AbsenceCompanyModel)) typeInfo = JsonContext.Default.ListAbsenceCompanyModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.AbsenceReasonModel)) typeInfo = JsonContext.Default.ListAbsenceReasonModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.AppointmentModel)) typeInfo = JsonContext.Default.ListAppointmentModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.GalleryModel)) typeInfo = JsonContext.Default.ListGalleryModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.NewsModel)) typeInfo = JsonContext.Default.ListNewsModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.UserHairstyleModel)) typeInfo = JsonContext.Default.ListUserHairstyleModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.WorktimeCompanyModel)) typeInfo = JsonContext.Default.ListWorktimeCompanyModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.ChartHairstyleModel)) typeInfo = JsonContext.Default.ListChartHairstyleModel;
            else if (typeof(T) == typeof(pE.DbApp.Models.BarberModel)) typeInfo = JsonContext.Default.ListBarberModel;

            // Reached for any T without a gate, including subclasses of a registered model, since
            // the comparison is exact type equality rather than assignability.
            if (typeInfo is null)
            {
                // A new model needs both a List entry in JsonContext and a gate above; adding only
                // one still ends here or fails to compile.
                throw new InvalidOperationException($"AOT TypeInfo for List<{typeof(T).Name}> not found. Bitte prüfen Sie die Registrierung im JsonContext und in AotUtility.");
            }

            // The cast only succeeds because each gate pairs T with the list metadata for that
            // same T; a gate pointing at another list type fails here with InvalidCastException.
            return (JsonTypeInfo<List<T>>)typeInfo;
        }
    }
}
