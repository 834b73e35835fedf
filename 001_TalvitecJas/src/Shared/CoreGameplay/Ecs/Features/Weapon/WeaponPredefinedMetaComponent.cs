/*
 * Immutable auto-replicated meta component holding a nested weapon's slot and level as int fields.
 * WeaponLoadMetaDataSystem sets level to 1 and slot to the 1-based position.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Meta]
    public class WeaponPredefinedMetaComponent : AutoReplicationBase
    {
        public IntField slot;
        public IntField level;

        public WeaponPredefinedMetaComponent() : base(isImmutable: true)
        {
            slot = Int();
            level = Int();
        }
    }
}
