using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    /// <summary>
    /// Stateless singleton run by an entity carrying SwarmClientStateComponent. It waits while the
    /// server shoot delay is set, then assigns targets to weapons in one pass and terminates.
    /// </summary>
    public sealed class SwarmClientShootProcess : ProcessHandler<ClientEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<SwarmClientShootProcess>();
        public static readonly Symbol ProcessName = Symbol.ValueOf("Process.SwarmClientShootProcess");
        public static readonly SwarmClientShootProcess Instance = new SwarmClientShootProcess();

        /// Pool for selection of weapons that affect swarm targeting. Thread-static - for
        /// avoid collections allocation, in hot-track code.
        /// Note about thread static: do not store reference out of completion of Handle method.
        [ThreadStatic] private static List<ClientEntity> _swarmWeapons;

        /// Pool for selection of achievable enemies. Thread-static - for
        /// avoid collections allocation, in hot-track code.
        /// Note about thread static: do not store reference out of completion of Handle method.
        [ThreadStatic] private static List<EntityWithDistance> _targetsWithDistance;

        private SwarmClientShootProcess()
        {
        }

        protected override ProcessState Handle(Contexts contexts, ClientEntity process, float deltaTime)
        {
            var clientContext = contexts.client;
            var serverContext = contexts.server;
            var swarmServer = process.swarmClientState;
            var serverAbility = serverContext.GetEntityWithEntityIdentity(swarmServer.swarmId);
            var swarm = clientContext.GetEntityWithEntityIdentity(swarmServer.swarmId);
            // The ability must exist on both the server and the client, since settings come from
            // one and the mount point from the other.
            if ((serverAbility == null) || (swarm == null))
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Swarm shooting process terminated (parent destroyed)");
                }

                return ProcessState.Terminate;
            }

            // Waits while the replicated delay flag set on activation is still present.
            if (serverAbility.isSwarmShootDelay)
            {
                return ProcessState.Continue;
            }

            // A destroyed Unity transform compares equal to null, so a despawned pivot also ends
            // the process.
            var mountPoint = swarm.hasMountPoint ? swarm.mountPoint.pivot : null;
            if (mountPoint == null)
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Swarm shooting process terminated (mount point destroyed)");
                }

                return ProcessState.Terminate;
            }

            // Note about features that directly addressed by this ready (isSwarmShootDelay):
            // 1. Delay between shooting.
            // 2. Delay between activation and first target damage.
            // 3. Over fire protection. Because, new weapon may be spawned and execute CollectSwarmWeapon.
            //    But one weapon can shoot only once in one update frame. It blocked by WeaponOverfireComponent.

            WeaponUtils.CollectAbilityWeapons(clientContext, (ctx, id) => ctx.GetEntitiesWithParent(id),
                serverAbility.parent.Value,
                serverAbility.characterSlotNumber.value,
                ref _swarmWeapons,
                true);
            // Command Features.Abilities.Swarm.Client.SwarmClientAbilityBehaviour.Use copied
            // availability of swarm ability, so it can use component safely.
            var swarmSettings = serverAbility.swarmAbility;
            // The seeker's team comes from the ability entity and is used for the enemy check on
            // each candidate.
            var swarmSeekerTeam = TeamUtils.GetTeam(serverAbility, contexts);
            // Ranges are measured from the mount point, not from the character position.
            CollectAchievableTargets(contexts, mountPoint.position, swarmSettings, swarmSeekerTeam, ref _targetsWithDistance);
            // With no target in range no shot is requested, but the process still terminates
            // below.
            if (_targetsWithDistance.Count > 0)
            {
                Shoot(_swarmWeapons, _targetsWithDistance);
            }

            // Shoot each swarm update. Anyway, activation join request should be
            // added to process.
            return ProcessState.Terminate;
        }

        /// <summary>
        /// Shot from weapons to targets based on distances.
        /// </summary>
        private static void Shoot(List<ClientEntity> weapons, List<EntityWithDistance> targets)
        {
            // After sorting, weapon i gets target i. With 3 weapons and 2 targets the third weapon
            // does not fire. With 2 weapons and 3 targets the last target is left alone.
            targets.Sort();

            for (var i = 0; i < weapons.Count && i < targets.Count; i++)
            {
                var weapon = weapons[i];
                var target = targets[i].Entity;

                // Replace keeps at most one pending shot request per weapon.
                weapon.ReplaceShootRequested(target.entityIdentity.value, AimZoneKind.Predictive);
            }
        }

        /// <summary>
        /// Collect all player characters, which position satisfies swarm settings.
        /// </summary>
        private static void CollectAchievableTargets(Contexts contexts, Vector3 swarmMountPoint, SwarmAbilityComponent swarmSettings, Maybe<Team> seekerTeam, ref List<EntityWithDistance> outTargets)
        {
            const int character = EntityWithDistance.Character; // Just a laconic
            const int pve = EntityWithDistance.PvE;
            const int other = EntityWithDistance.Other;

            if (outTargets == null)
            {
                outTargets = new List<EntityWithDistance>();
            }

            // The pooled list is cleared on every call, so results never carry over between
            // updates.
            outTargets.Clear();

            var serverContext = contexts.server;

            // Invalid values disable swarm targeting
            var sqrCylinderHeight = swarmSettings.targetingHeight.value;
            // Squared in SwarmAbilityDescription.EnrichMetaData.
            var sqrCylinderRadius = swarmSettings.targetingRadiusSqr.value;

            // Entitas caches groups by matcher, so this call returns the same group each update.
            var clientTargets = contexts.client.GetGroup(ClientMatcher.AllOf(
                    ClientMatcher.EntityIdentity,
                    ClientMatcher.Position,
                    ClientMatcher.VisibleTeam,
                    ClientMatcher.Health));

            foreach (var clienTarget in clientTargets)
            {
                // Targets with no server entity are skipped, because team and character data are
                // read from the server side.
                var serverTarget = serverContext.GetEntityWithEntityIdentity(clienTarget.entityIdentity.value);
                if (serverTarget == null)
                {
                    continue;
                }

                if (!serverTarget.IsEnemyOf(seekerTeam, contexts))
                {
                    continue;
                }

                if (GeometryUtils.IsInCylinderSqr(clienTarget.position.value, swarmMountPoint, sqrCylinderHeight, sqrCylinderRadius, out var distance))
                {
                    var priority = other;
                    if (serverTarget.hasCharacter)
                    {
                        priority = character;
                    }
                    else
                    {
                        // Optimization. Not own player character mainly in Evil team.
                        if (serverTarget.GetTeam(contexts).TryGet(out var team) && team == Team.Evil)
                        {
                            priority = pve;
                        }
                    }

                    outTargets.Add(new EntityWithDistance(clienTarget, distance, priority));
                }
            }
        }

        /// <summary>
        /// Value type, so filling the pooled list each update allocates nothing per target.
        /// </summary>
        private readonly struct EntityWithDistance : IComparable<EntityWithDistance>
        {
            // For comparison
            public const int Character = 1;
            public const int PvE = 2;
            public const int Other = 3;

            public readonly ClientEntity Entity;
            private readonly float _distanceSqr;
            private readonly int _priority;

            public EntityWithDistance(ClientEntity entity, float distance, int priority)
            {
                Entity = entity;
                _distanceSqr = distance;
                _priority = priority;
            }

            /// <summary>
            /// Targets with equal priority are ordered by the distance reported by IsInCylinderSqr,
            /// smaller first.
            /// </summary>
            public int CompareTo(EntityWithDistance other)
            {
                var priorityComparison = _priority.CompareTo(other._priority);
                if (priorityComparison == 0)
                {
                    return _distanceSqr.CompareTo(other._distanceSqr);
                }

                // Return priority back. Lowest - highest.
                return -priorityComparison;
            }
        }
    }
}
