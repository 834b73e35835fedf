/*
 * Returns a copy of a Unity color with only its alpha replaced.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Extensions
{
    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, float alpha) =>
            new Color(color.r, color.g, color.b, alpha);
    }
}
