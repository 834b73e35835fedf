/*
 * A value type wrapping a uint damage zone group id, with value equality so it can be used as a
 * dictionary key and compared with == or !=. Two ids are equal exactly when their Values match.
 * The default id has Value 0, which DamageGroupIdManager never issues.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public readonly struct DamageZoneGroupId : IEquatable<DamageZoneGroupId>
    {
        public readonly uint Value;

        public DamageZoneGroupId(uint value)
        {
            Value = value;
        }

        public bool Equals(DamageZoneGroupId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is DamageZoneGroupId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(DamageZoneGroupId left, DamageZoneGroupId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DamageZoneGroupId left, DamageZoneGroupId right)
        {
            return !left.Equals(right);
        }
    }
}
