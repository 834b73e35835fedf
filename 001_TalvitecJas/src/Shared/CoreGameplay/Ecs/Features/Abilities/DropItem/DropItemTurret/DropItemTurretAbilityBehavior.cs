/*
 * Client-side rules for the turret-drop ability. IsAbilityCanBeUsed accepts at once if activation
 * parameters or a spawn position already exist. Otherwise it checks that a navmesh point can be
 * found ForwardDist ahead of the ability's view transform. EnrichActivationParameters copies the
 * asset, health, lifetime, delay and weapon lists from the server entity with the same identity,
 * adds the spawn point and direction, and returns the parameter component type. GetPoint clamps
 * the lateral reach between MinForwardDist and ForwardDist before searching the navmesh.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using UnityEngine.AI;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public sealed class DropItemTurretAbilityBehavior : DropItemAbilityBehavior
    {
        /// <summary>
        /// Half the height of the downward ray that snaps the navmesh sample to geometry: the ray
        /// starts 3 units above the sample and travels 6.
        /// </summary>
        private const float NavMeshVerticalError      = 3f;
        /// <summary>
        /// Lower bound on the navmesh search radius.
        /// </summary>
        private const float MaxNavMeshSearchDistance  = 10f;

        public static readonly DropItemTurretAbilityBehavior Instance = new DropItemTurretAbilityBehavior();

        private DropItemTurretAbilityBehavior()
        {
        }

        public override bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            if (ability.hasDropItemTurretAbilityActivationParameters)
                return true;
            
            if (ability.hasDropItemSpawnPosition)
                return true;
            
            var settings = (IDropItemAbilitySettings) ability.abilityDescription.Value.AbilitySettings;
            // The cast throws if the view controller is not a MonoBehaviour. Its transform
            // supplies the position and forward vector used below.
            var charTransform = ((MonoBehaviour) ability.view.Controller).transform;
            var charPos = charTransform.position;
            var desiredPos = charPos + settings.ForwardDist * charTransform.forward;

            return GetPoint(charPos, desiredPos, settings, out _);
        }

        public override Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            var serverAbility        = contexts.server.GetEntityWithEntityIdentity(ability.entityIdentity.value);
            var turretSpawnerSpell   = serverAbility.turretSpawner;
            var itemSpawnerSpell     = serverAbility.itemSpawner;

            GetPoint(contexts, character, ability, out var pos, out var direction);
            ResetSpawnPosition(ability);

            // GetOrAdd may return a component left over from an earlier activation, so both weapon
            // lists are cleared before refilling. Without this, entries would pile up.
            var parameters = ability.GetOrAdd<DropItemTurretAbilityActivationParametersComponent>();
            parameters.assetName.value     = itemSpawnerSpell.assetName.value;
            parameters.hitPoints.value     = itemSpawnerSpell.hitPoints.value;
            parameters.lifeTime.value      = itemSpawnerSpell.lifeTime.value;
            parameters.spawnDelay.value    = itemSpawnerSpell.spawnDelay.value;
            parameters.weaponId.list.Clear();
            parameters.weaponDamage.list.Clear();
            parameters.position.value      = pos;
            parameters.direction.value     = direction;

            // The weapons and damages arrays are indexed together, so damages must be at least as
            // long as weapons.
            for (var i = 0; i < turretSpawnerSpell.weapons.Length; i++)
            {
                parameters.weaponId.list.Add(turretSpawnerSpell.weapons[i]);
                parameters.weaponDamage.list.Add(turretSpawnerSpell.damages[i]);
            }

            return Maybe<Type>.Some(typeof(DropItemTurretAbilityActivationParametersComponent));
        }
        
        /// <summary>
        /// Example: with MinForwardDist 2 and ForwardDist 5, a desired point 8 lateral units away
        /// is clamped to 5. A point 1 unit away is raised to 2.
        /// </summary>
        public static bool GetPoint(Vector3 charPos, Vector3 desiredPos, IDropItemAbilitySettings settings, out Vector3 outPos)
        {
            var length = Vector3Utils.LateralDistance(desiredPos, charPos);
            length = Mathf.Clamp(length, settings.MinForwardDist, settings.ForwardDist);

            return FindPositionOnHorizontalSurface(desiredPos, charPos, length, out outPos);
        }

        private static bool FindPositionOnHorizontalSurface(Vector3 desiredPos, Vector3 charPos, float distance, out Vector3 outPos)
        {
            // Lateral distance 8 with distance 5 gives percent 0.625. Origin then lies 62.5% along
            // the full 3D segment, so its height is interpolated by the same fraction.
            var percent   = distance / (desiredPos - charPos).ToLateral().magnitude;
            var origin    = charPos + percent * (desiredPos - charPos);

            // The radius covers the larger vertical gap from origin to either end point but never
            // falls below MaxNavMeshSearchDistance. For example, gaps of 1 and 2 give a radius of
            // 10.
            var maxDist = Mathf.Max(Mathf.Abs(origin.y - charPos.y), Mathf.Abs(origin.y - desiredPos.y));
            maxDist = Mathf.Max(maxDist, MaxNavMeshSearchDistance);

            // If no navmesh is within that radius, outPos is zeroed and false marks the spot as
            // unusable.
            if (!NavMesh.SamplePosition(origin, out var pos, maxDist, NavMesh.AllAreas))
            {
                outPos = Vector3.zero;
                return false;
            }

            var halfHeight = NavMeshVerticalError;
            var ray = new Ray(pos.position + halfHeight * Vector3.up, Vector3.down);
            // Layer mask 1 limits hits to layer 0. If nothing is hit within 6 units, the navmesh
            // sample itself is used.
            outPos = UnityEngine.Physics.Raycast(ray, out var hit, 2 * halfHeight, 1)
                ? hit.point
                : pos.position;

            return true;
        }
    }
}
