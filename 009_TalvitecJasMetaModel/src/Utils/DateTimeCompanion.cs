/*
 * Relabels a DateTime's Kind as Utc without shifting its ticks, so no time zone conversion takes
 * place.
 */
using System;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class DateTimeCompanion
    {
        public static DateTime ReplaceZoneKindToUtc(this DateTime dateTime) => DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
    }
}
