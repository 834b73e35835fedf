/*
 * Activation parameters for a turret drop, replicated to both client and server. They hold the
 * spawn position and facing, the asset, hit points, lifetime, spawn delay, and two lists of weapon
 * ids and damages in which index i of each list describes the same weapon.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    [Client]
    [Server]
    public class DropItemTurretAbilityActivationParametersComponent : AutoReplicationBase
    {
        public StringField        assetName;
        public UintField          hitPoints;
        public FloatField         lifeTime;
        public Vector3Field       position;
        public Vector3Field       direction;
        public ListOfStrings      weaponId;
        public ListOfUint         weaponDamage;
        /// <summary>
        /// ServerSpawnDropItemTurretSystem counts this down every frame. Once it is negative, the
        /// activation counts as handled and is skipped.
        /// </summary>
        public FloatField         spawnDelay;

        public DropItemTurretAbilityActivationParametersComponent()
        {
            assetName    = String();
            hitPoints    = Uint();
            lifeTime     = Float();
            position     = Vector3();
            direction    = Vector3();
            weaponId     = ListOfString();
            weaponDamage = ListOfUint();
            spawnDelay   = Float();
        }
    }
}
