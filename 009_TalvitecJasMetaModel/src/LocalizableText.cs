/*
 * Pairs a localization key with a list of argument strings in readonly fields; the key-only
 * constructor supplies an empty array, while the other stores the given list as is.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model
{
    public class LocalizableText
    {
        public readonly string LocKey;
        public readonly IReadOnlyList<string> LocArgs;

        public LocalizableText(string locKey)
        {
            LocKey = locKey;
            LocArgs = new string[]{};
        }

        public LocalizableText(string locKey, IReadOnlyList<string> locArgs)
        {
            LocKey = locKey;
            LocArgs = locArgs;
        }
    }
}
