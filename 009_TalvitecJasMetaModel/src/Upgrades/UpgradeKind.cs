using System;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    /// <summary>
    /// Byte-backed, with values that start at 1, so an unset 0 names no kind.
    /// </summary>
    public enum UpgradeKind : Byte
    {
        // For StatUp upgrades
        StatUp = 1,

        // For Perks upgrades
        Perk = 2,

        // UltimateT upgrades
        Ultimate = 3,
    }
}
