/*
 * Client system that resolves scheduled AoE scans. Each scan entity holds, per victim id, a list
 * of raycasts from the AoE center. Every frame Execute walks all scans. HandleRaycasts reads each
 * victim's completed raycasts, and ValidateHitResults registers a hit when a raycast struck that
 * victim's own damage acceptor. A victim is finished once it is hit or once none of its raycasts
 * is still pending, and its leftover raycasts are released. A scan whose victim map becomes empty
 * is destroyed at the end of Execute.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    /// <summary>
    /// Checks scans results to find targets overlap with AoE collider.
    /// </summary>
    public sealed class ClientCheckAoeScansSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _scans;

        /// <summary>
        /// Per-scan scratch list of victims to finish; they are collected first because removing
        /// from scan.rayCasts while enumerating its Keys would throw.
        /// </summary>
        private readonly List<CcgEntityId> _processedVictims = new List<CcgEntityId>();
        private readonly List<ClientEntity> _completedScans = new List<ClientEntity>();

        public ClientCheckAoeScansSystem(Contexts contexts)
        {
            _contexts = contexts;
            _scans = contexts.client.GetGroup(ClientMatcher.ScheduledAoeScan);
        }

        public void Execute()
        {
            if (_scans.count == 0)
            {
                return;
            }

            foreach (var scan in _scans)
            {
                HandleScan(scan);
            }

            // Scans are destroyed only after the loop so the group is not changed while it is
            // being enumerated.
            foreach (var completedScan in _completedScans)
            {
                completedScan.Destroy();
            }
            _completedScans.Clear();
        }

        private void HandleScan(ClientEntity entity)
        {
            var scan = entity.scheduledAoeScan;
            _processedVictims.Clear();
            foreach (var victim in scan.rayCasts.Keys)
            {
                HandleRaycasts(scan, victim);
            }

            foreach (var victim in _processedVictims)
            {
                FinishVictimProcessing(scan, victim);
            }

            // A scan stays alive across frames until every victim has been removed; a scan created
            // with an empty map is destroyed in its first frame.
            if (scan.rayCasts.Count == 0)
            {
                _completedScans.Add(entity);
            }
        }

        private static void FinishVictimProcessing(ScheduledAoeScanComponent scan, CcgEntityId victim)
        {
            if (!scan.rayCasts.TryGetValue(victim, out var victimRaycasts))
            {
                return;
            }
            
            foreach (var raycast in victimRaycasts)
            {
                if (!raycast.IsReleased)
                {
                    raycast.Release();
                }
            }

            scan.rayCasts.Remove(victim);
        }

        private void HandleRaycasts(ScheduledAoeScanComponent scan, CcgEntityId victimId)
        { 
            var victimRaycasts = scan.rayCasts[victimId];
            var nullHits = 0;
            var isHit = false;
            var hit = new RaycastHit();
            
            // Released raycasts are skipped and incomplete ones are counted as pending. Each
            // completed raycast is read once and released, and the loop stops at the first
            // accepted hit, so a victim takes at most one hit per scan.
            foreach(var dac in victimRaycasts)
            {
                if (dac.IsReleased)
                {
                    continue;
                }

                if (!dac.IsCompleted)
                {
                    nullHits++;
                    continue;
                }

                dac.GetHit(ref hit);
                isHit = ValidateHitResults(scan, hit, victimId);
                dac.Release();

                if (isHit)
                {
                    break;
                }
            }

            // Example: three raycasts, one completed miss and two still running, give nullHits 2
            // and no hit, so the victim waits for a later frame; once all have completed as misses
            // it is finished without damage.
            if (isHit || nullHits == 0)
            {
                _processedVictims.Add(victimId);
            }
        }

        private bool ValidateHitResults(
            ScheduledAoeScanComponent scan,
            RaycastHit hit,
            CcgEntityId victimId
        )
        {
            var info = scan.damageInfo;

            var contexts = _contexts.client;
            var hitTransform = hit.transform;
            var acceptorEntity = PhysicalDamageAcceptorCompanion.FindDamageAcceptor(contexts, hitTransform);
            if (acceptorEntity == null)
            {
                return false;
            }

            var victimEntity = contexts.GetEntityWithEntityIdentity(victimId);
            if (victimEntity == null)
            {
                return false;
            }
            var acceptorId = acceptorEntity.entityIdentity.value;
            // The ray must reach this victim's own acceptor; striking another damageable entity
            // first counts as a miss.
            if (acceptorId != victimEntity.entityIdentity.value)
            {
                return false;
            }

            // The hit direction points from the hit point back toward the AoE center, e.g. center
            // (0,0,0) and hit (3,0,4) give (-0.6,0,-0.8).
            var direction = (info.Center - hit.point).normalized;
            WeaponUtils.RegisterHit(
                context: contexts,
                trigger: Maybe<ClientEntity>.None,
                victimId: Maybe<CcgEntityId>.Some(acceptorId),
                info: info,
                hitNormal: direction,
                visual: Maybe<HitVisual>.None,
                outRegisteredHits: null
            );
            return true;
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void DrawHit(AoeDamageInfo info, RaycastHit hit, bool isHit)
        {
            DebugCompanion.DrawDebugLine(_contexts, info.Center, hit.point, isHit ? Color.cyan : Color.magenta);
        }
    }
}
