/*
 * Immutable replicated meta component carrying a weapon's blueprint id, damage and optional
 * multiple-targets count. It uses a hand-written wire format, and ReadFrom must consume fields in
 * exactly the order WriteTo emits them.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Meta]
    [Server, Client]
    public class WeaponMetaDefinitionsComponent : ReplicationImmutableComponentBase<WeaponMetaDefinitionsComponent>
    {
        /// <summary>
        /// The entity index lets entities be looked up by blueprint id.
        /// </summary>
        [EntityIndex]
        public BlueprintId weaponId;
        public int damage;
        public Maybe<int> multipleTargets;

        public override void ReadFrom(IDataReader reader)
        {
            weaponId = BlueprintId.ValueOf(reader.ReadString());
            damage = reader.ReadInt();
            // Wire layout: a string id, an int damage, then a bool flag, followed by one byte only
            // when the flag is true.
            multipleTargets = reader.ReadBool() ? Maybe.Some<int>(reader.ReadByte()) : Maybe.None<int>();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(weaponId.Value);
            writer.WriteInt(damage);

            if (writer.WriteBool(multipleTargets.TryGet(out var value)))
            {
                // The count is narrowed to a byte, so only values from 0 to 255 round-trip. The
                // prefab range of 2–10 fits.
                writer.WriteByte((byte)value);
            }
        }

        public override void CopyTo(WeaponMetaDefinitionsComponent component)
        {
            component.weaponId = weaponId;
            component.damage = damage;
            component.multipleTargets = multipleTargets;
        }
    }
}
