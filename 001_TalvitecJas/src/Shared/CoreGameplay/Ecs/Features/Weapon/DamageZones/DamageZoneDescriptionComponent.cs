/*
 * A damage zone's damage, group type and shield flag, held as auto-replicated fields in the
 * client, server and meta contexts.
 */
using System.Diagnostics.CodeAnalysis;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [Client, Server, Meta]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class DamageZoneDescriptionComponent : AutoReplicationBase, IComponent, IAutoReplicationMarker
    {
        public UintField damage;
        public IntField damageGroupType;
        public BoolField damageShields;

        /// <summary>
        /// Every field is created here, so any instance, including one made by GetOrAdd, already
        /// has its fields before CreateMeta or CopyTo writes values into them.
        /// </summary>
        public DamageZoneDescriptionComponent()
        {
            damage = Uint();
            damageGroupType = Int();
            damageShields = Bool();
        }
    }
}
