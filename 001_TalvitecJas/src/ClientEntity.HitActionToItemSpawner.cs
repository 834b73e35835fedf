/*
 * Extends the client-side ECS entity with typed accessors for the hit, HUD-flag, input,
 * replication-field, invisibility, item-spawner, hit-history and hit-resolver components. Each
 * value component follows one pattern: look up its slot index in ClientComponentsLookup, get an
 * instance from CreateComponent (which may hand back a recycled, pooled object), fill every field,
 * then attach it with AddComponent or ReplaceComponent. Each marker component is exposed as a bool
 * property whose setter adds or removes a shared or pooled instance. Getters and Remove calls rely
 * on Entitas, which throws when the component is absent, so callers are expected to check the
 * matching has-property first.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {
    // Attaches a hit-action component carrying the given IProjectileHitAction. Entitas
    // AddComponent throws if the entity already has this component, so use ReplaceHitAction when
    // it may already be present.
    public void AddHitAction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.IProjectileHitAction newHitAction) {
        var index = ClientComponentsLookup.HitAction;
        // CreateComponent can return an instance recycled from this index's pool, so the field
        // write below must overwrite any value left over from earlier use.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent));
        component.hitAction = newHitAction;
        AddComponent(index, component);
    }

    // Works like AddHitAction, but ReplaceComponent also accepts an entity that lacks the
    // component (it is then added). When an old instance is swapped out, it goes back to the pool
    // and the replacement fires a replaced event instead of an added one.
    public void ReplaceHitAction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.IProjectileHitAction newHitAction) {
        var index = ClientComponentsLookup.HitAction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent));
        component.hitAction = newHitAction;
        ReplaceComponent(index, component);
    }

    // Entitas RemoveComponent throws if the entity has no hit-action component. The removed
    // instance is returned to the component pool for later CreateComponent calls.
    public void RemoveHitAction() {
        RemoveComponent(ClientComponentsLookup.HitAction);
    }

    // Returns the attached HitComponent cast to its concrete type. GetComponent throws when the
    // component is absent, so check hasHit before reading.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent hit
    {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent)GetComponent(ClientComponentsLookup.Hit); }
    }

    // Presence test only. It is the safe guard before reading hit, calling AddHit or calling
    // RemoveHit.
    public bool hasHit
    {
        get { return HasComponent(ClientComponentsLookup.Hit); }
    }

    // Builds a hit record from the shooting frame, the source entity id, an optional trigger
    // entity, an optional target id, the damage amount, the impact position and surface normal,
    // and an optional visual. The three optional values are wrapped in Maybe rather than passed as
    // null.
    public void AddHit(uint newServerShootFrame, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Meta.Engine.Core.Commons.Maybe<ClientEntity> newTrigger, Talvitec.Meta.Engine.Core.Commons.Maybe<CcgEntityId> newTargetId, uint newDamage, UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newNormal, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisual> newVisual) {
        var index = ClientComponentsLookup.Hit;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent));
        // All eight fields are written, even when a caller has no meaningful value for some of
        // them, because a pooled instance from CreateComponent would otherwise keep the previous
        // hit's values.
        component.serverShootFrame = newServerShootFrame;
        component.sourceId = newSourceId;
        component.trigger = newTrigger;
        component.targetId = newTargetId;
        component.damage = newDamage;
        component.position = newPosition;
        component.normal = newNormal;
        component.visual = newVisual;
        // AddComponent rejects a second hit on the same entity. An entity therefore carries at
        // most one HitComponent at a time.
        AddComponent(index, component);
    }

    // Same field set as AddHit, but it overwrites an existing hit in place through
    // ReplaceComponent. It adds the hit when none is attached.
    public void ReplaceHit(uint newServerShootFrame, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Meta.Engine.Core.Commons.Maybe<ClientEntity> newTrigger, Talvitec.Meta.Engine.Core.Commons.Maybe<CcgEntityId> newTargetId, uint newDamage, UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newNormal, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisual> newVisual) {
        var index = ClientComponentsLookup.Hit;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent));
        component.serverShootFrame = newServerShootFrame;
        component.sourceId = newSourceId;
        component.trigger = newTrigger;
        component.targetId = newTargetId;
        component.damage = newDamage;
        component.position = newPosition;
        component.normal = newNormal;
        component.visual = newVisual;
        ReplaceComponent(index, component);
    }

    public void RemoveHit() {
        RemoveComponent(ClientComponentsLookup.Hit);
    }

    // Reads the HitDescriptionComponent attached to the entity. It throws through GetComponent if
    // hasHitDescription is false.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent hitDescription {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent)GetComponent(ClientComponentsLookup.HitDescription); }
    }

    public bool hasHitDescription {
        get { return HasComponent(ClientComponentsLookup.HitDescription); }
    }

    // Wraps an IHitDescription in a pooled HitDescriptionComponent and attaches it. The
    // description object is stored by reference, so later changes made to it through another
    // reference are visible through this component.
    public void AddHitDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IHitDescription newDescription) {
        var index = ClientComponentsLookup.HitDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent));
        component.description = newDescription;
        AddComponent(index, component);
    }

    // Replacement variant. It works whether or not a description is already attached, and an old
    // instance is returned to the pool.
    public void ReplaceHitDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IHitDescription newDescription) {
        var index = ClientComponentsLookup.HitDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent));
        component.description = newDescription;
        ReplaceComponent(index, component);
    }

    // Throws if no hit description is attached, so guard with hasHitDescription.
    public void RemoveHitDescription() {
        RemoveComponent(ClientComponentsLookup.HitDescription);
    }

    // Reads the HitVfxComponent, whose only field is the name string set by AddHitVfx or
    // ReplaceHitVfx.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent hitVfx {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent)GetComponent(ClientComponentsLookup.HitVfx); }
    }

    public bool hasHitVfx {
        get { return HasComponent(ClientComponentsLookup.HitVfx); }
    }

    // Stores the given name unchanged. No check is made here, so a null or empty string is
    // attached as-is and handling it is left to whatever reads hitVfx.name.
    public void AddHitVfx(System.String newName) {
        var index = ClientComponentsLookup.HitVfx;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent));
        component.name = newName;
        AddComponent(index, component);
    }

    // Overwrites the stored name in place when a HitVfxComponent exists, and adds one otherwise.
    public void ReplaceHitVfx(System.String newName) {
        var index = ClientComponentsLookup.HitVfx;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent));
        component.name = newName;
        ReplaceComponent(index, component);
    }

    public void RemoveHitVfx() {
        RemoveComponent(ClientComponentsLookup.HitVfx);
    }

    // Reads the attached HitVisualizerComponent, which holds an IHitVisualizer reference. It
    // throws when hasHitVisualizer is false.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent hitVisualizer {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent)GetComponent(ClientComponentsLookup.HitVisualizer); }
    }

    public bool hasHitVisualizer {
        get { return HasComponent(ClientComponentsLookup.HitVisualizer); }
    }

    // Attaches the visualizer by reference. Several entities may share one IHitVisualizer instance
    // if the same object is passed to each.
    public void AddHitVisualizer(Talvitec.Jas.Shared.CoreGameplay.Ecs.Views.IHitVisualizer newVisualizer) {
        var index = ClientComponentsLookup.HitVisualizer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent));
        component.visualizer = newVisualizer;
        AddComponent(index, component);
    }

    // Swaps in another visualizer. ReplaceComponent adds the component if the entity had none.
    public void ReplaceHitVisualizer(Talvitec.Jas.Shared.CoreGameplay.Ecs.Views.IHitVisualizer newVisualizer) {
        var index = ClientComponentsLookup.HitVisualizer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent));
        component.visualizer = newVisualizer;
        ReplaceComponent(index, component);
    }

    public void RemoveHitVisualizer() {
        RemoveComponent(ClientComponentsLookup.HitVisualizer);
    }

    // Reads the HitsAccumulatorComponent, whose hits field maps ClientHitKey to HitsHolder.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent hitsAccumulator {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent)GetComponent(ClientComponentsLookup.HitsAccumulator); }
    }

    public bool hasHitsAccumulator {
        get { return HasComponent(ClientComponentsLookup.HitsAccumulator); }
    }

    // Stores the passed Dictionary itself rather than a copy, since Dictionary is a reference type
    // and is assigned directly. Entries the caller adds or removes afterwards are therefore seen
    // through hitsAccumulator.hits without another Replace call.
    public void AddHitsAccumulator(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ClientHitKey, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent.HitsHolder> newHits) {
        var index = ClientComponentsLookup.HitsAccumulator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent));
        component.hits = newHits;
        AddComponent(index, component);
    }

    // Use this to attach a different dictionary instance. ReplaceComponent also raises a replaced
    // event, which changing entries inside the existing dictionary does not do.
    public void ReplaceHitsAccumulator(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ClientHitKey, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent.HitsHolder> newHits) {
        var index = ClientComponentsLookup.HitsAccumulator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent));
        component.hits = newHits;
        ReplaceComponent(index, component);
    }

    public void RemoveHitsAccumulator() {
        RemoveComponent(ClientComponentsLookup.HitsAccumulator);
    }

    // Marker flag for the common HP bar. Reading it tests presence, and assigning it adds or
    // removes a component that carries no data.
    public bool isHudCommonHpBar {
        get { return HasComponent(ClientComponentsLookup.HudCommonHpBar); }
        set {
            // The guard makes repeated assignments harmless. For example, setting true twice
            // performs one AddComponent and skips the second, avoiding the exception AddComponent
            // throws on a duplicate. Setting false on an entity without the flag likewise skips
            // RemoveComponent, which would throw.
            if (value != isHudCommonHpBar) {
                var index = ClientComponentsLookup.HudCommonHpBar;
                if (value) {
                    // A previously removed marker instance is reused from this index's pool when
                    // one is available.
                    var componentPool = GetComponentPool(index);
                    // When the pool is empty, the instance held in hudCommonHpBarComponent is
                    // used. Because a marker has no fields, sharing one instance across entities
                    // carries no per-entity state.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : hudCommonHpBarComponent;

                    AddComponent(index, component);
                } else {
                    // Removing returns the marker to the pool, where the next true assignment on
                    // any entity can pop it.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Marker flag for the HP-with-shield bar, with the same guarded add and remove as
    // isHudCommonHpBar. Its fallback instance is hudHpWithShieldBarComponent.
    public bool isHudHpWithShieldBar {
        get { return HasComponent(ClientComponentsLookup.HudHpWithShieldBar); }
        set {
            if (value != isHudHpWithShieldBar) {
                var index = ClientComponentsLookup.HudHpWithShieldBar;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : hudHpWithShieldBarComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Marker flag for the shield HP bar. Assigning the value it already has does nothing, and the
    // fallback instance is hudShieldHpBarComponent.
    public bool isHudShieldHpBar {
        get { return HasComponent(ClientComponentsLookup.HudShieldHpBar); }
        set {
            if (value != isHudShieldHpBar) {
                var index = ClientComponentsLookup.HudShieldHpBar;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : hudShieldHpBarComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Marker flag for an immediate update request. It follows the same pattern: true adds a pooled
    // or shared instance once, and false removes it only if present.
    public bool isImmediatelyUpdateRequested {
        get { return HasComponent(ClientComponentsLookup.ImmediatelyUpdateRequested); }
        set {
            if (value != isImmediatelyUpdateRequested) {
                var index = ClientComponentsLookup.ImmediatelyUpdateRequested;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : immediatelyUpdateRequestedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Reads the InputComponent snapshot. It throws when hasInput is false.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent input {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent)GetComponent(ClientComponentsLookup.Input); }
    }

    public bool hasInput {
        get { return HasComponent(ClientComponentsLookup.Input); }
    }

    // Captures one input sample: two 2D directions for movement and view, six button states, and
    // an ai flag, copied into a possibly recycled InputComponent.
    public void AddInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, System.Boolean newTriggerPressed, System.Boolean newReloadPressed, System.Boolean newSwitchTargetLockModePressed, System.Boolean newNextTargetPressed, System.Boolean newPreviousTargetPressed, System.Boolean newAbility1Pressed, System.Boolean newAi) {
        var index = ClientComponentsLookup.Input;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent));
        // The Vector2 values are structs, so they are copied into the component. Later changes to
        // the caller's vectors do not affect the stored input.
        component.MoveDirection = newMoveDirection;
        component.ViewDirection = newViewDirection;
        component.TriggerPressed = newTriggerPressed;
        component.ReloadPressed = newReloadPressed;
        component.SwitchTargetLockModePressed = newSwitchTargetLockModePressed;
        component.NextTargetPressed = newNextTargetPressed;
        component.PreviousTargetPressed = newPreviousTargetPressed;
        component.Ability1Pressed = newAbility1Pressed;
        // The ai field is written like the others, so a pooled component never keeps a stale value
        // from a previous owner.
        component.ai = newAi;
        AddComponent(index, component);
    }

    // Overwrites the whole input snapshot at once. Partial updates are not possible here, so every
    // button and direction must be supplied again, even if unchanged.
    public void ReplaceInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, System.Boolean newTriggerPressed, System.Boolean newReloadPressed, System.Boolean newSwitchTargetLockModePressed, System.Boolean newNextTargetPressed, System.Boolean newPreviousTargetPressed, System.Boolean newAbility1Pressed, System.Boolean newAi) {
        var index = ClientComponentsLookup.Input;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent));
        component.MoveDirection = newMoveDirection;
        component.ViewDirection = newViewDirection;
        component.TriggerPressed = newTriggerPressed;
        component.ReloadPressed = newReloadPressed;
        component.SwitchTargetLockModePressed = newSwitchTargetLockModePressed;
        component.NextTargetPressed = newNextTargetPressed;
        component.PreviousTargetPressed = newPreviousTargetPressed;
        component.Ability1Pressed = newAbility1Pressed;
        component.ai = newAi;
        ReplaceComponent(index, component);
    }

    public void RemoveInput() {
        RemoveComponent(ClientComponentsLookup.Input);
    }

    // Reads the IntField component, which wraps a single Int32 value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField intField {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField)GetComponent(ClientComponentsLookup.IntField); }
    }

    public bool hasIntField {
        get { return HasComponent(ClientComponentsLookup.IntField); }
    }

    // Stores one integer. Any Int32 is accepted, including negatives and zero.
    public void AddIntField(System.Int32 newValue) {
        var index = ClientComponentsLookup.IntField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Updates the integer through ReplaceComponent, adding the component if it is missing.
    public void ReplaceIntField(System.Int32 newValue) {
        var index = ClientComponentsLookup.IntField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveIntField() {
        RemoveComponent(ClientComponentsLookup.IntField);
    }

    // Reads the invisibility ability settings component holding three FloatField values.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent invisibilityAbility {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent)GetComponent(ClientComponentsLookup.InvisibilityAbility); }
    }

    public bool hasInvisibilityAbility {
        get { return HasComponent(ClientComponentsLookup.InvisibilityAbility); }
    }

    // Attaches the activation delay and the first and second durations as FloatField objects. They
    // are stored as given, with no ordering or range check between them at this point.
    public void AddInvisibilityAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newFirstDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSecondDuration) {
        var index = ClientComponentsLookup.InvisibilityAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.firstDuration = newFirstDuration;
        component.secondDuration = newSecondDuration;
        AddComponent(index, component);
    }

    // Replaces all three timing fields together. It adds the component when the entity lacks it.
    public void ReplaceInvisibilityAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newFirstDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSecondDuration) {
        var index = ClientComponentsLookup.InvisibilityAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.firstDuration = newFirstDuration;
        component.secondDuration = newSecondDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveInvisibilityAbility() {
        RemoveComponent(ClientComponentsLookup.InvisibilityAbility);
    }

    // Marker flag showing whether the entity is currently invisible, toggled with the same guarded
    // pattern as the HUD flags. The fallback instance is invisibleComponent.
    public bool isInvisible {
        get { return HasComponent(ClientComponentsLookup.Invisible); }
        set {
            // For example, setting isInvisible = true on an entity already marked invisible makes
            // the comparison false, so nothing is added and no exception is raised.
            if (value != isInvisible) {
                var index = ClientComponentsLookup.Invisible;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : invisibleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Reads the ItemSpawnerComponent that holds the spawned item's settings. It throws when
    // hasItemSpawner is false.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent itemSpawner {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent)GetComponent(ClientComponentsLookup.ItemSpawner); }
    }

    public bool hasItemSpawner {
        get { return HasComponent(ClientComponentsLookup.ItemSpawner); }
    }

    // Fills five replicated fields: the asset name, hit points, lifetime, whether allies may
    // attack the item, and the spawn delay. It then attaches the component, throwing if one is
    // already present.
    public void AddItemSpawner(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.ItemSpawner;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        AddComponent(index, component);
    }

    // Reads the HitHistoryComponent, whose entities set holds CcgEntityId values.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent hitHistory {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent)GetComponent(ClientComponentsLookup.HitHistory); }
    }

    public bool hasHitHistory {
        get { return HasComponent(ClientComponentsLookup.HitHistory); }
    }

    // Keeps the passed HashSet by reference. Adding ids to the caller's set afterwards updates
    // hitHistory.entities directly, and duplicate ids are collapsed by the set itself.
    public void AddHitHistory(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newEntities) {
        var index = ClientComponentsLookup.HitHistory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent));
        component.entities = newEntities;
        AddComponent(index, component);
    }

    // Replaces the stored set with another HashSet instance and raises a replaced event. It adds
    // the component if absent.
    public void ReplaceHitHistory(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newEntities) {
        var index = ClientComponentsLookup.HitHistory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent));
        component.entities = newEntities;
        ReplaceComponent(index, component);
    }

    public void RemoveHitHistory() {
        RemoveComponent(ClientComponentsLookup.HitHistory);
    }

    // Reads the HitResolverComponent, whose Value field holds an IProjectileHitResolver.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent hitResolver {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent)GetComponent(ClientComponentsLookup.HitResolver); }
    }

    public bool hasHitResolver {
        get { return HasComponent(ClientComponentsLookup.HitResolver); }
    }

    // Attaches the resolver by reference in the component's Value field.
    public void AddHitResolver(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileHitResolver newValue) {
        var index = ClientComponentsLookup.HitResolver;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Swaps the resolver. ReplaceComponent adds the component if the entity had none.
    public void ReplaceHitResolver(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileHitResolver newValue) {
        var index = ClientComponentsLookup.HitResolver;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if no resolver is attached. The removed component returns to the pool with its old
    // Value still set until the next CreateComponent overwrites it.
    public void RemoveHitResolver() {
        RemoveComponent(ClientComponentsLookup.HitResolver);
    }
}
