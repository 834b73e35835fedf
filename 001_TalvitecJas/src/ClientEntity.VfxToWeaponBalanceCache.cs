/*
 * Gives ClientEntity typed access to a run of its components: visual effects and effect requests,
 * view controllers and their loading tasks, view direction, visibility checking and tracking, two
 * visibility flags, warning zones and the weapon balance cache. Each data component follows one
 * pattern: a getter that casts the slot found through a ClientComponentsLookup index, a presence
 * check, and Add, Replace and Remove methods that fill an instance from CreateComponent and hand
 * it to the Entitas entity. The two flags are boolean properties that add or remove a component,
 * so the flag's value is whether the slot is filled. Each lookup index ties a property to one
 * fixed slot, so the index and the cast type must agree.
 */
using System.Collections.Generic;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Collections;
using UnityEngine;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity
{
    // Attaches an effect asset reference. Entitas AddComponent throws when the slot is already
    // filled, so code that may run on an entity that already carries an effect should call
    // ReplaceVfx instead.
    public void AddVfx(string newAsset)
    {
        var index = ClientComponentsLookup.Vfx;
        // CreateComponent hands back a pooled instance for this index when one is free and
        // otherwise constructs the given type. A pooled instance keeps the values it had when it
        // was removed, so every field has to be written before the component is attached.
        var component = (VfxComponent)CreateComponent(index, typeof(VfxComponent));
        component.asset = newAsset;
        // The component is attached only after its field is set, so systems reacting to the add
        // never see a half-filled component.
        AddComponent(index, component);
    }

    // Works whether or not the slot is filled: ReplaceComponent adds when absent, and when present
    // installs the new instance, returns the old one to the pool and raises the replace event. The
    // event fires even when the asset string is unchanged.
    public void ReplaceVfx(string newAsset)
    {
        var index = ClientComponentsLookup.Vfx;
        var component = (VfxComponent)CreateComponent(index, typeof(VfxComponent));
        component.asset = newAsset;
        ReplaceComponent(index, component);
    }

    // Entitas throws when removing an absent component, so guard this call where presence is not
    // certain.
    public void RemoveVfx()
    {
        RemoveComponent(ClientComponentsLookup.Vfx);
    }

    // Casts the slot with no presence check of its own, so read it only after hasVfxRequest
    // reports true.
    public VfxRequest vfxRequest { get { return (VfxRequest)GetComponent(ClientComponentsLookup.VfxRequest); } }
    public bool hasVfxRequest { get { return HasComponent(ClientComponentsLookup.VfxRequest); } }

    // Records one request for an effect by name at a world position with a surface normal and a
    // GameObject. The two Vector3 values are structs and are copied, so later changes to the
    // caller's vectors do not reach the request, while the GameObject is held by reference and can
    // still change or be destroyed.
    public void AddVfxRequest(string newEffectName, UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newNormal, UnityEngine.GameObject newGameObject)
    {
        var index = ClientComponentsLookup.VfxRequest;
        var component = (VfxRequest)CreateComponent(index, typeof(VfxRequest));
        component.effectName = newEffectName;
        component.position = newPosition;
        component.normal = newNormal;
        component.gameObject = newGameObject;
        AddComponent(index, component);
    }

    // Calling this while a request is already attached overwrites it as a whole, so only the
    // latest name, position, normal and object survive; earlier values are not merged or queued.
    public void ReplaceVfxRequest(string newEffectName, UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newNormal, UnityEngine.GameObject newGameObject)
    {
        var index = ClientComponentsLookup.VfxRequest;
        var component = (VfxRequest)CreateComponent(index, typeof(VfxRequest));
        component.effectName = newEffectName;
        component.position = newPosition;
        component.normal = newNormal;
        component.gameObject = newGameObject;
        ReplaceComponent(index, component);
    }

    // Frees the slot and sends the instance back to the VfxRequest pool, where the next
    // AddVfxRequest or ReplaceVfxRequest can reuse it.
    public void RemoveVfxRequest()
    {
        RemoveComponent(ClientComponentsLookup.VfxRequest);
    }

    // Holds the view controller that links this entity to its presentation; guard reads with
    // hasView.
    public ViewComponent view { get { return (ViewComponent)GetComponent(ClientComponentsLookup.View); } }
    public bool hasView { get { return HasComponent(ClientComponentsLookup.View); } }

    // The controller is stored before AddComponent, so listeners on the add see it set to whatever
    // was passed.
    public void AddView(IViewController newController)
    {
        var index = ClientComponentsLookup.View;
        var component = (ViewComponent)CreateComponent(index, typeof(ViewComponent));
        component.Controller = newController;
        AddComponent(index, component);
    }

    // Installs a fresh component holding the new controller. The previous component returns to the
    // pool, and nothing here disposes or detaches the previous controller.
    public void ReplaceView(IViewController newController)
    {
        var index = ClientComponentsLookup.View;
        var component = (ViewComponent)CreateComponent(index, typeof(ViewComponent));
        component.Controller = newController;
        ReplaceComponent(index, component);
    }

    public void RemoveView()
    {
        RemoveComponent(ClientComponentsLookup.View);
    }

    public ViewControllerLoadingRequestComponent viewControllerLoadingRequest { get { return (ViewControllerLoadingRequestComponent)GetComponent(ClientComponentsLookup.ViewControllerLoadingRequest); } }
    public bool hasViewControllerLoadingRequest { get { return HasComponent(ClientComponentsLookup.ViewControllerLoadingRequest); } }

    // Pairs an entity id with the task that produces its view controller. The task is stored as
    // given and is neither started nor awaited here, so its completion has to be observed by
    // whatever reads this component.
    public void AddViewControllerLoadingRequest(CcgEntityId newEntityId, System.Threading.Tasks.Task<IViewController> newLoadingTask)
    {
        var index = ClientComponentsLookup.ViewControllerLoadingRequest;
        var component = (ViewControllerLoadingRequestComponent)CreateComponent(index, typeof(ViewControllerLoadingRequestComponent));
        component.entityId = newEntityId;
        component.loadingTask = newLoadingTask;
        AddComponent(index, component);
    }

    // Replacing only swaps the stored id and task reference; nothing here cancels or awaits the
    // earlier task, which keeps running on its own if it was already running.
    public void ReplaceViewControllerLoadingRequest(CcgEntityId newEntityId, System.Threading.Tasks.Task<IViewController> newLoadingTask)
    {
        var index = ClientComponentsLookup.ViewControllerLoadingRequest;
        var component = (ViewControllerLoadingRequestComponent)CreateComponent(index, typeof(ViewControllerLoadingRequestComponent));
        component.entityId = newEntityId;
        component.loadingTask = newLoadingTask;
        ReplaceComponent(index, component);
    }

    // Removing the request drops only the component's hold on the task; the task itself is not
    // cancelled here.
    public void RemoveViewControllerLoadingRequest()
    {
        RemoveComponent(ClientComponentsLookup.ViewControllerLoadingRequest);
    }

    // The direction is read from the slot; guard with hasViewDirection.
    public ViewDirectionComponent viewDirection { get { return (ViewDirectionComponent)GetComponent(ClientComponentsLookup.ViewDirection); } }
    public bool hasViewDirection { get { return HasComponent(ClientComponentsLookup.ViewDirection); } }

    // The vector is copied by value and stored as passed; nothing here normalizes it, so consumers
    // see exactly the length the caller supplied.
    public void AddViewDirection(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.ViewDirection;
        var component = (ViewDirectionComponent)CreateComponent(index, typeof(ViewDirectionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Setting a new direction every frame goes through here, and each call creates or reuses an
    // instance and raises the replace event even if the vector is unchanged.
    public void ReplaceViewDirection(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.ViewDirection;
        var component = (ViewDirectionComponent)CreateComponent(index, typeof(ViewDirectionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveViewDirection()
    {
        RemoveComponent(ClientComponentsLookup.ViewDirection);
    }

    public VisibilityCheckComponent visibilityCheck { get { return (VisibilityCheckComponent)GetComponent(ClientComponentsLookup.VisibilityCheck); } }
    public bool hasVisibilityCheck { get { return HasComponent(ClientComponentsLookup.VisibilityCheck); } }

    // Stores the set of visibility checks together with an updated flag. The collection is
    // assigned as given, so if it is a reference type the entity and the caller share the same
    // instance.
    public void AddVisibilityCheck(CollectionOfStructs<VisibilityCheckData> newChecks, bool newUpdated)
    {
        var index = ClientComponentsLookup.VisibilityCheck;
        var component = (VisibilityCheckComponent)CreateComponent(index, typeof(VisibilityCheckComponent));
        component.checks = newChecks;
        component.updated = newUpdated;
        AddComponent(index, component);
    }

    // ReplaceComponent does not compare contents, so replacing with the same collection and only a
    // different flag still raises the replace event.
    public void ReplaceVisibilityCheck(CollectionOfStructs<VisibilityCheckData> newChecks, bool newUpdated)
    {
        var index = ClientComponentsLookup.VisibilityCheck;
        var component = (VisibilityCheckComponent)CreateComponent(index, typeof(VisibilityCheckComponent));
        component.checks = newChecks;
        component.updated = newUpdated;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityCheck()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityCheck);
    }

    public VisibilityCheckTimeComponent visibilityCheckTime { get { return (VisibilityCheckTimeComponent)GetComponent(ClientComponentsLookup.VisibilityCheckTime); } }
    public bool hasVisibilityCheckTime { get { return HasComponent(ClientComponentsLookup.VisibilityCheckTime); } }

    // Holds the time since the last visibility check as a float.
    public void AddVisibilityCheckTime(float newTimeSinceLastCheck)
    {
        var index = ClientComponentsLookup.VisibilityCheckTime;
        var component = (VisibilityCheckTimeComponent)CreateComponent(index, typeof(VisibilityCheckTimeComponent));
        component.timeSinceLastCheck = newTimeSinceLastCheck;
        AddComponent(index, component);
    }

    // Each call swaps in a new or pooled instance instead of editing the current one, so advancing
    // the timer every tick raises a replace event every tick.
    public void ReplaceVisibilityCheckTime(float newTimeSinceLastCheck)
    {
        var index = ClientComponentsLookup.VisibilityCheckTime;
        var component = (VisibilityCheckTimeComponent)CreateComponent(index, typeof(VisibilityCheckTimeComponent));
        component.timeSinceLastCheck = newTimeSinceLastCheck;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityCheckTime()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityCheckTime);
    }

    // There is no data on this component; the flag is true exactly when the slot is filled.
    public bool isVisibilityDisableTeamTracking
    {
        get { return HasComponent(ClientComponentsLookup.VisibilityDisableTeamTracking); }
        set
        {
            // Comparing with the current value turns a redundant set into a no-op. Without it,
            // setting true twice would add to a filled slot and setting false twice would remove
            // from an empty one, and Entitas throws in both cases.
            if (value != isVisibilityDisableTeamTracking)
            {
                var index = ClientComponentsLookup.VisibilityDisableTeamTracking;
                if (value)
                {
                    // Takes a pooled instance when the pool is not empty and otherwise falls back
                    // to the instance held in visibilityDisableTeamTrackingComponent, so this path
                    // never constructs a new object.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : visibilityDisableTeamTrackingComponent;

                    AddComponent(index, component);
                }
                else
                {
                    // Removal returns the instance to the same pool that the branch above pops
                    // from.
                    RemoveComponent(index);
                }
            }
        }
    }

    public VisibilityMarkerComponent visibilityMarker { get { return (VisibilityMarkerComponent)GetComponent(ClientComponentsLookup.VisibilityMarker); } }
    public bool hasVisibilityMarker { get { return HasComponent(ClientComponentsLookup.VisibilityMarker); } }

    // Stores a provider rather than a position, so the marker's position is obtained through that
    // provider and not fixed when the component is added.
    public void AddVisibilityMarker(IVisibilityMarkerPositionProvider newPositionProvider)
    {
        var index = ClientComponentsLookup.VisibilityMarker;
        var component = (VisibilityMarkerComponent)CreateComponent(index, typeof(VisibilityMarkerComponent));
        component.positionProvider = newPositionProvider;
        AddComponent(index, component);
    }

    public void ReplaceVisibilityMarker(IVisibilityMarkerPositionProvider newPositionProvider)
    {
        var index = ClientComponentsLookup.VisibilityMarker;
        var component = (VisibilityMarkerComponent)CreateComponent(index, typeof(VisibilityMarkerComponent));
        component.positionProvider = newPositionProvider;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityMarker()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityMarker);
    }

    public VisibilityMemberComponent visibilityMember { get { return (VisibilityMemberComponent)GetComponent(ClientComponentsLookup.VisibilityMember); } }
    public bool hasVisibilityMember { get { return HasComponent(ClientComponentsLookup.VisibilityMember); } }

    // Attaches the view that represents this entity as a visibility member; held by reference.
    public void AddVisibilityMember(IVisibilityMemberView newView)
    {
        var index = ClientComponentsLookup.VisibilityMember;
        var component = (VisibilityMemberComponent)CreateComponent(index, typeof(VisibilityMemberComponent));
        component.view = newView;
        AddComponent(index, component);
    }

    public void ReplaceVisibilityMember(IVisibilityMemberView newView)
    {
        var index = ClientComponentsLookup.VisibilityMember;
        var component = (VisibilityMemberComponent)CreateComponent(index, typeof(VisibilityMemberComponent));
        component.view = newView;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityMember()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityMember);
    }

    public VisibilityTrackerComponent visibilityTracker { get { return (VisibilityTrackerComponent)GetComponent(ClientComponentsLookup.VisibilityTracker); } }
    public bool hasVisibilityTracker { get { return HasComponent(ClientComponentsLookup.VisibilityTracker); } }

    // Stores the tracker view and a map from entity id to an inner map of int keys to
    // VisibilityPivot values. Both dictionaries are held by reference, so later edits made through
    // the caller's dictionary are seen by readers of this component without any replace event
    // firing.
    public void AddVisibilityTracker(IVisibilityTrackerView newView, Dictionary<CcgEntityId, Dictionary<int, VisibilityPivot>> newVisibleEntities)
    {
        var index = ClientComponentsLookup.VisibilityTracker;
        var component = (VisibilityTrackerComponent)CreateComponent(index, typeof(VisibilityTrackerComponent));
        component.view = newView;
        component.visibleEntities = newVisibleEntities;
        AddComponent(index, component);
    }

    // Passing the same dictionary instance again still raises the replace event, because
    // ReplaceComponent installs a new component regardless of contents.
    public void ReplaceVisibilityTracker(IVisibilityTrackerView newView, Dictionary<CcgEntityId, Dictionary<int, VisibilityPivot>> newVisibleEntities)
    {
        var index = ClientComponentsLookup.VisibilityTracker;
        var component = (VisibilityTrackerComponent)CreateComponent(index, typeof(VisibilityTrackerComponent));
        component.view = newView;
        component.visibleEntities = newVisibleEntities;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityTracker()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityTracker);
    }

    public VisibilityTrackerRestrictionComponent visibilityTrackerRestriction { get { return (VisibilityTrackerRestrictionComponent)GetComponent(ClientComponentsLookup.VisibilityTrackerRestriction); } }
    public bool hasVisibilityTrackerRestriction { get { return HasComponent(ClientComponentsLookup.VisibilityTrackerRestriction); } }

    // Attaches a restriction object to the tracker by reference; the restriction itself is not
    // evaluated here.
    public void AddVisibilityTrackerRestriction(IVisibilityTrackerRestriction newRestriction)
    {
        var index = ClientComponentsLookup.VisibilityTrackerRestriction;
        var component = (VisibilityTrackerRestrictionComponent)CreateComponent(index, typeof(VisibilityTrackerRestrictionComponent));
        component.restriction = newRestriction;
        AddComponent(index, component);
    }

    public void ReplaceVisibilityTrackerRestriction(IVisibilityTrackerRestriction newRestriction)
    {
        var index = ClientComponentsLookup.VisibilityTrackerRestriction;
        var component = (VisibilityTrackerRestrictionComponent)CreateComponent(index, typeof(VisibilityTrackerRestrictionComponent));
        component.restriction = newRestriction;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityTrackerRestriction()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityTrackerRestriction);
    }

    public VisibilityTrackerViewComponent visibilityTrackerView { get { return (VisibilityTrackerViewComponent)GetComponent(ClientComponentsLookup.VisibilityTrackerView); } }
    public bool hasVisibilityTrackerView { get { return HasComponent(ClientComponentsLookup.VisibilityTrackerView); } }

    // Holds only a tracker view, separate from the visibilityTracker slot that carries the same
    // view type plus the visible-entity map. The two slots are independent, so adding or removing
    // one leaves the other untouched.
    public void AddVisibilityTrackerView(IVisibilityTrackerView newView)
    {
        var index = ClientComponentsLookup.VisibilityTrackerView;
        var component = (VisibilityTrackerViewComponent)CreateComponent(index, typeof(VisibilityTrackerViewComponent));
        component.view = newView;
        AddComponent(index, component);
    }

    public void ReplaceVisibilityTrackerView(IVisibilityTrackerView newView)
    {
        var index = ClientComponentsLookup.VisibilityTrackerView;
        var component = (VisibilityTrackerViewComponent)CreateComponent(index, typeof(VisibilityTrackerViewComponent));
        component.view = newView;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityTrackerView()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityTrackerView);
    }

    public VisibilityViewMarkerComponent visibilityViewMarker { get { return (VisibilityViewMarkerComponent)GetComponent(ClientComponentsLookup.VisibilityViewMarker); } }
    public bool hasVisibilityViewMarker { get { return HasComponent(ClientComponentsLookup.VisibilityViewMarker); } }

    // Attaches the UI marker by reference; nothing here shows or hides it.
    public void AddVisibilityViewMarker(IVisibilityMarkerUI newMarker)
    {
        var index = ClientComponentsLookup.VisibilityViewMarker;
        var component = (VisibilityViewMarkerComponent)CreateComponent(index, typeof(VisibilityViewMarkerComponent));
        component.marker = newMarker;
        AddComponent(index, component);
    }

    public void ReplaceVisibilityViewMarker(IVisibilityMarkerUI newMarker)
    {
        var index = ClientComponentsLookup.VisibilityViewMarker;
        var component = (VisibilityViewMarkerComponent)CreateComponent(index, typeof(VisibilityViewMarkerComponent));
        component.marker = newMarker;
        ReplaceComponent(index, component);
    }

    public void RemoveVisibilityViewMarker()
    {
        RemoveComponent(ClientComponentsLookup.VisibilityViewMarker);
    }

    // Flag with the same shape as isVisibilityDisableTeamTracking: true exactly when the
    // VisibleTeam slot is filled.
    public bool isVisibleTeam
    {
        get { return HasComponent(ClientComponentsLookup.VisibleTeam); }
        set
        {
            // The guard keeps repeated sets from adding to a filled slot or removing from an empty
            // one, both of which throw in Entitas.
            if (value != isVisibleTeam)
            {
                var index = ClientComponentsLookup.VisibleTeam;
                if (value)
                {
                    // Reuses a pooled instance when available and otherwise attaches the instance
                    // held in visibleTeamComponent.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : visibleTeamComponent;

                    AddComponent(index, component);
                }
                else
                {
                    RemoveComponent(index);
                }
            }
        }
    }

    public WarningZoneComponent warningZone { get { return (WarningZoneComponent)GetComponent(ClientComponentsLookup.WarningZone); } }
    public bool hasWarningZone { get { return HasComponent(ClientComponentsLookup.WarningZone); } }

    // Stores the zone object by reference; the component carries no copy of the zone's data.
    public void AddWarningZone(IWarningZone newZone)
    {
        var index = ClientComponentsLookup.WarningZone;
        var component = (WarningZoneComponent)CreateComponent(index, typeof(WarningZoneComponent));
        component.zone = newZone;
        AddComponent(index, component);
    }

    // Replacing installs a new component with the given zone; the previous zone object is released
    // from this slot but not otherwise touched.
    public void ReplaceWarningZone(IWarningZone newZone)
    {
        var index = ClientComponentsLookup.WarningZone;
        var component = (WarningZoneComponent)CreateComponent(index, typeof(WarningZoneComponent));
        component.zone = newZone;
        ReplaceComponent(index, component);
    }

    public void RemoveWarningZone()
    {
        RemoveComponent(ClientComponentsLookup.WarningZone);
    }

    // Casts the slot with no presence check of its own, so check hasWeaponBalanceCache before
    // reading.
    public WeaponBalanceCacheComponent weaponBalanceCache { get { return (WeaponBalanceCacheComponent)GetComponent(ClientComponentsLookup.WeaponBalanceCache); } }
    public bool hasWeaponBalanceCache { get { return HasComponent(ClientComponentsLookup.WeaponBalanceCache); } }
}
