/*
 * Defines the event names sent to player analytics, plus a set holding every known name, including
 * the numbered battle and retention variants.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Analytics {
    public static class MarketingEvents {
        //  1. one-off events [core_tutorial_completed, battle%i, battle10]
        //  2. retention      [ret, ret1d, ret3d, ret7d, ret14d, ret30d]

        public const string CoreTutorialCompleted = "core_tutorial_completed";

        public const string MatchPlayed = "battle";

        public const string Retention = "ret";

        public const string UpgradeCharacter = "upgrade_character";

        public const string UpgradeWeapon = "upgrade_weapon";

        /// <summary>
        /// The suffixed names are listed literally; "ret1d" to "ret30d" match the "ret" + day + "d"
        /// strings that MarketingRetentionHandler builds.
        /// </summary>
        public static readonly HashSet<string> AllEvents = new HashSet<string> {
            CoreTutorialCompleted,
            MatchPlayed,
            "battle1", "battle3", "battle5", "battle10",

            Retention,
            "ret1d", "ret3d", "ret7d", "ret14d", "ret30d",

            UpgradeCharacter,
            UpgradeWeapon
        };
    }
}
