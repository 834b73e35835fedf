/*
 * Gathers weapon helpers for client entities: starting a clip reload, recording hits as new hit
 * entities, finding weapons and abilities tied to a character's slots, and choosing where a weapon
 * aims. Most RegisterHit overloads funnel into the fullest one, which creates an entity with a hit
 * component and can add it to a caller's list. The shorter overloads fill the hit data from a
 * victim, a projectile or area-damage info. Aim lookup projects far along the owner's sight when
 * rotation is locked. Otherwise it reads the weapon's aim point and snaps remote weapons onto a
 * close target's aim point.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogCompanion = Talvitec.Jas.Shared.Logging.LogCompanion;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class WeaponUtils
    {
        /// <summary>
        /// Aim errors are logged under the WeaponAimSystem log.
        /// </summary>
        private static readonly ILog LogAim = LogManager.CreateLog<WeaponAimSystem>();
        /// <summary>
        /// Distance along the sight's forward axis used as the aim point when rotation is locked.
        /// </summary>
        private const float LockedWeaponFocusDistance = 100f;

        public static void Reload(ClientEntity weapon)
        {
            // Reload does nothing while already reloading, while a burst still has shots to fire,
            // or when the clip holds clipSize rounds or more.
            if (weapon.isWeaponClipReloading)
            {
                return;
            }

            if (weapon.hasWeaponBurstSize && weapon.weaponBurstSize.needShoot > 0)
            {
                return;
            }

            var weaponBalance = weapon.weaponBalance;
            if (weapon.weaponClip.rounds >= weaponBalance.clipSize)
            {
                return;
            }

            weapon.isWeaponClipReloading = true;
            // The timeout is set to one reload iteration. Any burst component is removed so no
            // burst resumes after the reload.
            weapon.ReplaceWeaponTimeout(weaponBalance.reloadIterationTime);
            if (weapon.hasWeaponBurstSize)
            {
                weapon.RemoveWeaponBurstSize();
            }
        }

        public static bool IsShooting(this ClientEntity weapon)
            => weapon.isShoot || weapon.hasWeaponBurstSize;

        public static void RegisterHit(
            this ClientContext context,
            ClientEntity projectile,
            Maybe<ClientEntity> victim,
            Vector3 position,
            Vector3 normal,
            Maybe<Hits.HitVisual> visual = default,
            List<ClientEntity> outRegisteredHits = default)
        {
            var victimId = Maybe<CcgEntityId>.None;
            // A missing victim gives a hit with no victim id.
            if (victim.TryGet(out var victimEntity))
            {
                victimId = Maybe<CcgEntityId>.Some(victimEntity.entityIdentity.value);
            }

            RegisterHit(context, projectile, victimId, position, normal, visual, outRegisteredHits);
        }

        public static void RegisterHit(
            this ClientContext context,
            ClientEntity projectile,
            Maybe<CcgEntityId> victimId,
            Vector3 position,
            Vector3 normal,
            Maybe<Hits.HitVisual> visual = default,
            List<ClientEntity> outRegisteredHits = default)
        {
            // The projectile's parent becomes the hit source and the projectile itself the
            // trigger. Damage is cast to uint, and the projectile's shoot frame is kept.
            RegisterHit(context, projectile.parent.Value, Maybe.Some(projectile), victimId,
                (uint)projectile.damage.amount, position, normal, projectile.shootFrame.value, visual,
                outRegisteredHits);
        }

        public static void RegisterHit(
            this ClientContext context,
            CcgEntityId sourceId,
            Maybe<ClientEntity> trigger,
            Vector3 position,
            Vector3 normal,
            Maybe<Hits.HitVisual> visual = default,
            List<ClientEntity> outRegisteredHits = default)
        {
            var hit = context.CreateEntity();
            // Records a hit with shoot frame 0, no victim and 0 damage.
            hit.AddHit(0, sourceId, trigger, Maybe<CcgEntityId>.None, 0, position, normal, visual);
            outRegisteredHits?.Add(hit);
        }

        public static void RegisterHit(
            this ClientContext context,
            Maybe<ClientEntity> trigger,
            Maybe<CcgEntityId> victimId,
            AoeDamageInfo info,
            Vector3 hitNormal,
            Maybe<Hits.HitVisual> visual = default,
            List<ClientEntity> outRegisteredHits = default)
        {
            // Source, damage, centre and shoot frame all come from the area-damage info.
            RegisterHit(context, info.SourceId, trigger, victimId, info.Damage, info.Center, hitNormal,
                info.ShootFrame, visual, outRegisteredHits);
        }

        public static void RegisterHit(
            this ClientContext context,
            CcgEntityId sourceId,
            Maybe<ClientEntity> trigger,
            Maybe<CcgEntityId> victimId,
            uint damage,
            Vector3 position,
            Vector3 normal,
            uint shootFrame,
            Maybe<Hits.HitVisual> visual = default,
            List<ClientEntity> outRegisteredHits = default)
        {
            var hit = context.CreateEntity();
            hit.AddHit(shootFrame, sourceId, trigger, victimId, damage, position, normal, visual);
            outRegisteredHits?.Add(hit);
        }

        public static void CollectAbilityWeapons<TContext, TEntity>(this TContext context,
            Func<TContext, CcgEntityId, HashSet<TEntity>> children, CcgEntityId rootId, uint abilitySlotNumber,
            ref List<TEntity> outWeapons, bool clearBeforeAdd = true)
            where TContext : Entitas.Context<TEntity>
            where TEntity : class, Entitas.IEntity, IWeaponEntity, IActivateByAbilityEntity
        {
            // A null list is created, so the caller always gets a list back through the ref
            // parameter.
            outWeapons ??= new List<TEntity>();

            if (clearBeforeAdd)
            {
                outWeapons.Clear();
            }

            foreach (var entity in children(context, rootId))
            {
                if (!entity.hasWeapon || !entity.hasActivateByAbility)
                {
                    continue;
                }

                // The slot is compared by absolute value, so slots 2 and -2 both match
                // abilitySlotNumber 2.
                if (Math.Abs(entity.activateByAbility.abilitySlot) == abilitySlotNumber)
                {
                    outWeapons.Add(entity);
                }
            }
        }

        public static bool TryGetWeaponAimPoint(ClientContext context, ClientEntity weapon,
            ClientEntity weaponOwner, bool lockRotation, IAimSettings aimSettings, out ClientEntity target,
            out Vector3 aimPosition)
        {
            // Locked rotation ignores the weapon's own aim point and any target. It succeeds only
            // when the owner has a sight.
            if (lockRotation)
            {
                if (!weaponOwner.hasSight)
                {
                    target = null;
                    aimPosition = default;
                    return false;
                }

                var sightComponent = weaponOwner.sight;
                aimPosition = sightComponent.transform.position +
                              sightComponent.transform.forward * LockedWeaponFocusDistance;
                target = null;
                return true;
            }

            if (aimSettings == null || !weapon.hasAimPoint)
            {
                aimPosition = default;
                target = null;
                return false;
            }

            // Only weapons whose owner id equals the local player id count as local. Owners
            // without an owner id are treated as remote.
            var isLocalWeapon = weaponOwner.hasOwnerId && weaponOwner.ownerId.Value == context.localPlayer.Id;
            aimPosition = GetWeaponAimPoint(context, aimSettings, weapon, isLocalWeapon, out target, out var find);
            return find;
        }

        private static Vector3 GetWeaponAimPoint(ClientContext clientContext, IAimSettings aimSettings,
            ClientEntity weapon, bool isLocalWeapon, out ClientEntity target, out bool find)
        {
            // Returns false with no target only when the weapon is null or has no aim point. Every
            // later return reports success, with the weapon's own aim point unless a snap happens.
            if (weapon == null || !weapon.hasAimPoint)
            {
                target = null;
                find = false;
                return Vector3.zero;
            }

            find = true;
            var resultAimPoint = weapon.aimPoint.value;

            // Without an aim target, or when the target entity is missing or dead, the weapon's
            // aim point is kept and no target is reported.
            if (!weapon.hasAimTarget)
            {
                target = null;
                return resultAimPoint;
            }

            var aimTargetEntity = clientContext.GetEntityWithEntityIdentity(weapon.aimTarget.id);
            if (aimTargetEntity == null)
            {
                target = null;
                return resultAimPoint;
            }

            if (aimTargetEntity.hasDead)
            {
                target = null;
                return resultAimPoint;
            }

            // A local weapon keeps its own aim point but reports the target.
            if (isLocalWeapon)
            {
                target = aimTargetEntity;
                return resultAimPoint;
            }

            if (!aimTargetEntity.hasAimPointProvider)
            {
                target = null;
                return resultAimPoint;
            }

            try
            {
                var victimAimPoint = aimTargetEntity.aimPointProvider.provider
                    .GetAimPoint(weapon.aimTarget.aimPointIndex).position;
                target = aimTargetEntity;
                var direction = resultAimPoint - victimAimPoint;
                // A remote weapon snaps to the target's aim point when the squared distance is
                // within AimRemoteSqrMagnetDistance; a value of 4 snaps within 2 units. Farther
                // away, the target is still reported but the weapon's own point is returned.
                if (direction.sqrMagnitude <= aimSettings.AimRemoteSqrMagnetDistance)
                {
                    return victimAimPoint;
                }
            }
            catch (Exception e)
            {
                LogAim.Error(e, "Failed to get aim point (weapon_target=" +
                                $"{LogUtils.DumpSignificantEntity(clientContext, aimTargetEntity)}" +
                                $",weapon_owner={LogUtils.DumpSignificantEntity(clientContext, weapon)}" +
                                $"," +
                                $"aim_point_index={weapon.aimTarget.aimPointIndex})");

                // A failing provider call is logged and leaves the weapon's aim point with no
                // target.
                target = null;
            }

            return resultAimPoint;
        }

        public static ClientEntity GetWeaponActivatedByAbility(this ClientContext context, CcgEntityId characterId,
            int slot)
        {
            // Returns the first matching child in the order GetEntitiesWithParent yields them,
            // comparing the slot by absolute value. Returns null when none matches.
            foreach (var entity in context.GetEntitiesWithParent(characterId))
            {
                if (entity.hasWeapon && entity.hasActivateByAbility &&
                    Mathf.Abs(entity.activateByAbility.abilitySlot) == slot)
                {
                    return entity;
                }
            }

            return null;
        }

        public static ClientEntity GetWeaponActivationAbility(this ClientContext context, CcgEntityId characterId,
            int slot)
        {
            foreach (var entity in context.GetEntitiesWithParent(characterId))
            {
                // Unlike the weapon lookup, the slot number must match exactly, and the ability
                // must have an entity identity.
                if (entity.hasAbility && entity.hasCharacterSlotNumber && entity.characterSlotNumber.value == slot &&
                    entity.hasEntityIdentity)
                {
                    return entity;
                }
            }

            return null;
        }

        public static float GetMaxWeaponRange(this ClientContext context, CcgEntityId characterId)
        {
            var children = context.GetEntitiesWithParent(characterId);
            var maxRange = 0f;
            foreach (var child in children)
            {
                // Ability-activated weapons are left out; with no other weapon balances the result
                // is 0.
                if (!child.hasWeaponBalance || child.hasActivateByAbility)
                {
                    continue;
                }

                maxRange = Mathf.Max(maxRange, child.weaponBalance.customRange);
            }

            return maxRange;
        }
    }
}
