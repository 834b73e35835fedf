/*
 * Holds the server-side state and loading code for a damage-over-time ability: a component keyed
 * by a source/victim pair, its key type, a per-character MonoBehaviour and two meta loading
 * systems. The global loader reads one asset from Resources and copies its timeouts, delays,
 * coefficients and tick values into a HermitDotGlobalSettings component on a single meta entity,
 * reusing that entity when it already exists. The nested loader runs per root and copies one value
 * from a description on the root's GameObject into a settings component on that root's meta
 * entity, choosing weapon or character settings by what the root carries.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    /// <summary>
    /// The primary index lets at most one entity carry a given key, while the extra index on
    /// victimId lets every entity for one victim be found, whatever the source.
    /// </summary>
    [Server]
    public class HermitDotAccumulator : IComponent
    {
        [PrimaryEntityIndex]
        public HermitDotAccumulatorKey key;

        [EntityIndex]
        public CcgEntityId victimId;

        public uint damageAmount;
    }

    /// <summary>
    /// The primary entity index needs value equality over both ids to resolve a key to one entity;
    /// order counts, so a key built as (A, B) does not equal (B, A) unless A equals B, and
    /// HashCode.Combine is order-sensitive as well.
    /// </summary>
    public readonly struct HermitDotAccumulatorKey : IEquatable<HermitDotAccumulatorKey>
    {
        public readonly CcgEntityId SourceId;
        public readonly CcgEntityId VictimId;

        public HermitDotAccumulatorKey(CcgEntityId sourceId, CcgEntityId victimId)
        {
            SourceId = sourceId;
            VictimId = victimId;
        }

        public bool Equals(HermitDotAccumulatorKey other)
        {
            return SourceId.Equals(other.SourceId) && VictimId.Equals(other.VictimId);
        }

        public override bool Equals(object obj)
        {
            return obj is HermitDotAccumulatorKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(SourceId, VictimId);
        }

        public static bool operator ==(HermitDotAccumulatorKey left, HermitDotAccumulatorKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(HermitDotAccumulatorKey left, HermitDotAccumulatorKey right)
        {
            return !left.Equals(right);
        }
    }

    /// <summary>
    /// Read by LoadCharacterSettings from a character's root GameObject.
    /// </summary>
    public class HermitDotCharacterDescription : MonoBehaviour
    {
        public uint instantDamageAmount;
    }

    [UsedImplicitly]
    public class HermitDotClientLoadGlobalSettingsSystem : IMetaLoadRootsSystem
    {
        private readonly Contexts _contexts;

        public HermitDotClientLoadGlobalSettingsSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        /// <summary>
        /// Resources.Load returns null when nothing is found at the path, and the reads of
        /// globalSettingsDescription below would then throw.
        /// </summary>
        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            var globalSettingsDescription = Resources.Load<HermitDotGlobalSettingsDescription>($"Abilities/{nameof(Abilities.Passive.HermitDot)}");
            // Reusing the entity that already holds the global settings keeps them on a single
            // meta entity across calls.
            var metaEntity = _contexts.meta.hermitDotGlobalSettingsEntity ?? _contexts.meta.CreateEntity();

            // An id is drawn from the provider only for a fresh entity, so a reused one keeps its
            // id.
            if (!metaEntity.hasMetaId)
            {
                metaEntity.AddMetaId(metaIdProvider.Next());
            }
            var globalSettings = metaEntity.GetOrAdd<HermitDotGlobalSettings>();
            // The source fields carry incoming/outgoing prefixes that the settings component
            // drops, so each assignment pairs two differently named fields.
            globalSettings.damageAccumulationTimeoutSeconds.value = globalSettingsDescription.incomingDamageAccumulationTimeoutSeconds;
            globalSettings.instantDamageDelaySeconds.value = globalSettingsDescription.outgoingInstantDamageDelaySeconds;
            globalSettings.instantDamageCoefficients.list.AddRange(globalSettingsDescription.outgoingInstantDamageCoefficients);
            globalSettings.dotDurationSeconds.value = globalSettingsDescription.dotDurationSeconds;
            globalSettings.dotTickDurationSeconds.value = globalSettingsDescription.dotTickDurationSeconds;
            globalSettings.dotPercentFromInstanceDamage.value = globalSettingsDescription.dotPercentFromInstanceDamage;
        }
    }

    [UsedImplicitly]
    public class HermitDotClientLoadSettingsSystem : IMetaLoadNestedDataSystem
    {
        /// <summary>
        /// Weapon definitions are tested first, so a root with both weapon definitions and a
        /// character component gets only weapon settings; a root with neither is left untouched.
        /// </summary>
        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId, MetaEntity rootEntity, GameObject rootSource)
        {
            if (rootEntity.hasWeaponMetaDefinitions)
            {
                LoadWeaponSettings(rootEntity, rootSource);
            }
            else if (rootEntity.hasCharacter)
            {
                LoadCharacterSettings(rootEntity, rootSource);
            }
        }

        private static void LoadWeaponSettings(MetaEntity rootEntity, GameObject rootSource)
        {
            var weaponDescription = rootSource.GetComponent<HermitDotWeaponDescription>();
            // A weapon root without the description gets no HermitDotWeaponSettings at all.
            if (weaponDescription == null)
            {
                return;
            }

            var weaponSettings = rootEntity.GetOrAdd<HermitDotWeaponSettings>();
            weaponSettings.incomingDamageAccumulationThreshold.value = weaponDescription.damageAccumulationThreshold;
        }

        private static void LoadCharacterSettings(MetaEntity rootEntity, GameObject rootSource)
        {
            var descriptionComponent = rootSource.GetComponent<HermitDotCharacterDescription>();
            if (descriptionComponent == null)
            {
                // A character root without the description likewise gets no
                // HermitDotCharacterSettings.
                return;
            }

            var settingsComponent = rootEntity.GetOrAdd<HermitDotCharacterSettings>();
            settingsComponent.instantDamageAmount.value = descriptionComponent.instantDamageAmount;
        }
    }
}
