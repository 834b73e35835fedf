/*
 * Formats a remaining time span for a label, using the serialized TimeSpan custom format when one
 * is given. Otherwise a default format drops the larger units that are zero.
 */
using Talvitec.Jas.Shared.Extensions;
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentTimerText : BaseGuiViewComponentTimerText
    {
        [Tooltip("If not specified default format is used ('dd:hh:mm:ss')")]
        [SerializeField] private string format;

        protected override void SetText(TimeSpan timeSpan)
        {
            this.text.text = format.IsNullOrEmpty()
                    ? GetDefaultFormattedString(timeSpan)
                    : timeSpan.ToString(format);
        }

        private static string GetDefaultFormattedString(TimeSpan timespan)
        {
            // 1 day 2 h 3 min gives "01:02:03"; 2 h 5 min gives "02:05"; 45 min gives "45".
            // Seconds never appear in these default formats.
            if (timespan.Days > 0)
            {
                return timespan.ToString(@"dd\:hh\:mm");
            }

            if (timespan.Hours > 0)
            {
                return timespan.ToString(@"hh\:mm");
            }
            return timespan.ToString(@"mm");
        }
    }
}
