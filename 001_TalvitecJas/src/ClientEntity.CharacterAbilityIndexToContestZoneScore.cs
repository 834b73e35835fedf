/*
 * Gives ClientEntity typed access to a run of client components, from the character ability index
 * through the contest zone score. Each component has a getter that casts the slot's content and a
 * has-check. Add, Replace and Remove all take the slot from ClientComponentsLookup, obtain an
 * instance through CreateComponent, and fill every field. They then hand the instance to Entitas,
 * which raises the add, replace or remove event that groups and reactive systems follow. The one
 * flag component stores no values and is set through a bool property instead.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using ClientOnlyAbilityComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ClientOnlyAbilityComponent;
using CharacterAbilityIndex = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.CharacterAbilityIndex;
using ReplicationIdComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent;
using ClientCreateInfoComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.ClientCreateInfoComponent;
using ClientExtrapolationComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientExtrapolationComponent;
using ClientGhostComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientGhostComponent;
using ClientHankAbilityInitRequestComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.ClientHankAbilityInitRequestComponent;
using ClientInterpolationComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientInterpolationComponent;
using ClientInvisibilityAbilityRequestComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.ClientInvisibilityAbilityRequestComponent;
using ClientLeaperInitAbilityRequestComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.ClientLeaperInitAbilityRequestComponent;
using ClientPuskarAbilitySpawnRequestComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.ClientPuskarAbilitySpawnRequestComponent;
using ClientRemoteTimeComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientRemoteTimeComponent;
using ClientTransportModeInitAbilityRequestComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.ClientTransportModeInitAbilityRequestComponent;
using IWeaponEventsHandler = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IWeaponEventsHandler;
using ClientWeaponEventsComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClientWeaponEventsComponent;
using ContestZoneScoreComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity
{
    // Each component lives in a fixed slot, here 42. The getter, has-check, Add, Replace and
    // Remove for one component must all use the same slot. The getter casts whatever sits in that
    // slot, so a mismatched index reads another component or fails the cast. In Entitas,
    // GetComponent throws when the slot is empty, so check hasCharacterAbilityIndex first.
    public CharacterAbilityIndex characterAbilityIndex { get { return (CharacterAbilityIndex)GetComponent(ClientComponentsLookup.CharacterAbilityIndex); } }
    // Reads only whether the slot is filled and never touches the component, so it is the guard to
    // use before the getter.
    public bool hasCharacterAbilityIndex { get { return HasComponent(ClientComponentsLookup.CharacterAbilityIndex); } }

    // Entitas throws if the entity already has this component, so use Replace when it may be
    // present.
    public void AddCharacterAbilityIndex(System.Collections.Generic.IReadOnlyList<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newAbilities) {
        // The slot is read once and used for both the pool lookup and the attach, so the two
        // cannot drift apart.
        var index = ClientComponentsLookup.CharacterAbilityIndex;
        // CreateComponent can return a pooled instance that still holds values from its last use.
        // Every parameter is therefore written onto it before it is attached.
        var component = (CharacterAbilityIndex)CreateComponent(index, typeof(CharacterAbilityIndex));
        // Abilities is set on whatever instance the pool returned, which may have served another
        // entity before.
        component.Abilities = newAbilities;
        // Attaching comes last, so the add event fires only after Abilities is set and listeners
        // never see a half-filled component.
        AddComponent(index, component);
    }

    // Replace works whether or not the component is present: it adds the component when absent and
    // otherwise swaps in this new instance. The previous instance goes back to the pool, so hold
    // no reference to it after this call. Swapping in a new instance raises a replace event that
    // reactive systems see, which editing the old component's fields in place would not.
    public void ReplaceCharacterAbilityIndex(System.Collections.Generic.IReadOnlyList<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newAbilities) {
        var index = ClientComponentsLookup.CharacterAbilityIndex;
        var component = (CharacterAbilityIndex)CreateComponent(index, typeof(CharacterAbilityIndex));
        component.Abilities = newAbilities;
        // Example: an entity holding abilities A and B, replaced with A, B and C, keeps its slot
        // filled the whole time. Groups that match it see a replace, not a removal followed by a
        // re-add.
        ReplaceComponent(index, component);
    }

    // Entitas throws when removing a component the entity does not have, so guard with
    // hasCharacterAbilityIndex when unsure. The removed instance returns to the pool for slot 42.
    public void RemoveCharacterAbilityIndex() {
        // On an entity that was already destroyed, Entitas throws for Remove, as it does for Add
        // and Replace.
        RemoveComponent(ClientComponentsLookup.CharacterAbilityIndex);
    }

    // The cast succeeds only if this slot has only ever held CharacterComponent instances. That
    // holds as long as every method here passes the same type to CreateComponent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent character { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)GetComponent(ClientComponentsLookup.Character); } }
    // True from AddCharacter or ReplaceCharacter until RemoveCharacter or the entity's
    // destruction.
    public bool hasCharacter { get { return HasComponent(ClientComponentsLookup.Character); } }

    // Id, level and perk levels are set together. Replace needs all three again, because it builds
    // a new instance rather than patching the old one.
    public void AddCharacter(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, System.Int32 newLevel, System.Collections.Generic.IReadOnlyDictionary<System.Int32, System.Int32> newPerksLevels) {
        var index = ClientComponentsLookup.Character;
        // CreateComponent builds a CharacterComponent from the type only when the slot's pool is
        // empty; otherwise it returns a pooled one.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        // All three fields are written before the attach. A listener on the add event therefore
        // reads the new id, level and perk levels together, not leftovers from a pooled instance.
        AddComponent(index, component);
    }

    // Passing the same id and level with new perk levels still replaces the whole component and
    // fires one replace event.
    public void ReplaceCharacter(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, System.Int32 newLevel, System.Collections.Generic.IReadOnlyDictionary<System.Int32, System.Int32> newPerksLevels) {
        var index = ClientComponentsLookup.Character;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        ReplaceComponent(index, component);
    }

    // Removing frees the slot, so a later AddCharacter succeeds where it would otherwise throw.
    public void RemoveCharacter() {
        RemoveComponent(ClientComponentsLookup.Character);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent characterSlotNumber { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)GetComponent(ClientComponentsLookup.CharacterSlotNumber); } }
    // A slot number of 0 is a stored value like any other, so this check is the only way to tell
    // that the component is absent.
    public bool hasCharacterSlotNumber { get { return HasComponent(ClientComponentsLookup.CharacterSlotNumber); } }

    // The slot number is unsigned, so a negative value cannot be passed without an explicit cast.
    public void AddCharacterSlotNumber(System.UInt32 newValue) {
        var index = ClientComponentsLookup.CharacterSlotNumber;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent));
        // Example: a value of (uint)-1 stored here reads back as 4294967295, not -1.
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replacing with the value already stored still takes an instance from the pool and raises a
    // replace event. Compare first to avoid the event.
    public void ReplaceCharacterSlotNumber(System.UInt32 newValue) {
        var index = ClientComponentsLookup.CharacterSlotNumber;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveCharacterSlotNumber() {
        RemoveComponent(ClientComponentsLookup.CharacterSlotNumber);
    }

    public ClientCreateInfoComponent clientCreateInfo { get { return (ClientCreateInfoComponent)GetComponent(ClientComponentsLookup.ClientCreateInfo); } }
    // Tells an entity with a recorded creation frame apart from one that never got
    // ClientCreateInfo, since frame 0 is itself a valid value.
    public bool hasClientCreateInfo { get { return HasComponent(ClientComponentsLookup.ClientCreateInfo); } }

    // The frame is unsigned, so zero is the lowest frame this can record.
    public void AddClientCreateInfo(System.UInt32 newFrame) {
        var index = ClientComponentsLookup.ClientCreateInfo;
        var component = (ClientCreateInfoComponent)CreateComponent(index, typeof(ClientCreateInfoComponent));
        component.frame = newFrame;
        AddComponent(index, component);
    }

    // Replacing the frame keeps the entity in any group that requires ClientCreateInfo, because
    // the slot is never empty in between.
    public void ReplaceClientCreateInfo(System.UInt32 newFrame) {
        var index = ClientComponentsLookup.ClientCreateInfo;
        var component = (ClientCreateInfoComponent)CreateComponent(index, typeof(ClientCreateInfoComponent));
        component.frame = newFrame;
        ReplaceComponent(index, component);
    }

    public void RemoveClientCreateInfo() {
        RemoveComponent(ClientComponentsLookup.ClientCreateInfo);
    }

    public ClientExtrapolationComponent clientExtrapolation { get { return (ClientExtrapolationComponent)GetComponent(ClientComponentsLookup.ClientExtrapolation); } }
    public bool hasClientExtrapolation { get { return HasComponent(ClientComponentsLookup.ClientExtrapolation); } }

    // No bound on the start time is checked in this method.
    public void AddClientExtrapolation(System.Single newStartTime) {
        var index = ClientComponentsLookup.ClientExtrapolation;
        var component = (ClientExtrapolationComponent)CreateComponent(index, typeof(ClientExtrapolationComponent));
        component.startTime = newStartTime;
        AddComponent(index, component);
    }

    // Example: after AddClientExtrapolation(2.5f), a call to ReplaceClientExtrapolation(3.0f)
    // gives the entity a new instance holding 3.0 while the slot stays filled.
    public void ReplaceClientExtrapolation(System.Single newStartTime) {
        var index = ClientComponentsLookup.ClientExtrapolation;
        var component = (ClientExtrapolationComponent)CreateComponent(index, typeof(ClientExtrapolationComponent));
        component.startTime = newStartTime;
        ReplaceComponent(index, component);
    }

    // After removal, clientExtrapolation throws until the component is added again.
    public void RemoveClientExtrapolation() {
        RemoveComponent(ClientComponentsLookup.ClientExtrapolation);
    }

    public ClientGhostComponent clientGhost { get { return (ClientGhostComponent)GetComponent(ClientComponentsLookup.ClientGhost); } }
    public bool hasClientGhost { get { return HasComponent(ClientComponentsLookup.ClientGhost); } }

    // The replication id is unsigned, so the full range from 0 to 4294967295 fits without a cast.
    public void AddClientGhost(System.UInt32 newReplicationId) {
        var index = ClientComponentsLookup.ClientGhost;
        var component = (ClientGhostComponent)CreateComponent(index, typeof(ClientGhostComponent));
        component.replicationId = newReplicationId;
        AddComponent(index, component);
    }

    // Example: ReplaceClientGhost(7) followed by ReplaceClientGhost(7) raises two replace events,
    // even though the id never changed.
    public void ReplaceClientGhost(System.UInt32 newReplicationId) {
        var index = ClientComponentsLookup.ClientGhost;
        var component = (ClientGhostComponent)CreateComponent(index, typeof(ClientGhostComponent));
        component.replicationId = newReplicationId;
        ReplaceComponent(index, component);
    }

    // Removing the ghost component leaves no replication id on this entity; restoring it needs a
    // fresh AddClientGhost.
    public void RemoveClientGhost() {
        RemoveComponent(ClientComponentsLookup.ClientGhost);
    }

    public ClientHankAbilityInitRequestComponent clientHankAbilityInitRequest { get { return (ClientHankAbilityInitRequestComponent)GetComponent(ClientComponentsLookup.ClientHankAbilityInitRequest); } }
    // Pending means present, so this check is how a caller learns whether a Hank init request is
    // waiting.
    public bool hasClientHankAbilityInitRequest { get { return HasComponent(ClientComponentsLookup.ClientHankAbilityInitRequest); } }

    // While a request of this kind is pending, adding a second one throws. Replace overwrites the
    // pending ability id instead, and Remove clears the request.
    public void AddClientHankAbilityInitRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        // The ability id comes straight from the caller; this method does not check that an entity
        // with that id exists.
        var index = ClientComponentsLookup.ClientHankAbilityInitRequest;
        var component = (ClientHankAbilityInitRequestComponent)CreateComponent(index, typeof(ClientHankAbilityInitRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        // The request becomes visible to groups only at this call, after the id is in place.
        AddComponent(index, component);
    }

    public void ReplaceClientHankAbilityInitRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientHankAbilityInitRequest;
        var component = (ClientHankAbilityInitRequestComponent)CreateComponent(index, typeof(ClientHankAbilityInitRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    public void RemoveClientHankAbilityInitRequest() {
        RemoveComponent(ClientComponentsLookup.ClientHankAbilityInitRequest);
    }

    public ClientInterpolationComponent clientInterpolation { get { return (ClientInterpolationComponent)GetComponent(ClientComponentsLookup.ClientInterpolation); } }
    // True once an interpolation map is attached, even if that map has no entries.
    public bool hasClientInterpolation { get { return HasComponent(ClientComponentsLookup.ClientInterpolation); } }

    // The interpolation map is keyed by component System.Type. Replacing it with the same
    // dictionary instance still builds a new component and raises a replace event.
    public void AddClientInterpolation(System.Collections.Generic.Dictionary<System.Type, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientInterpolationKind> newComponents) {
        var index = ClientComponentsLookup.ClientInterpolation;
        var component = (ClientInterpolationComponent)CreateComponent(index, typeof(ClientInterpolationComponent));
        // Changing the map's entries afterwards calls no method here, so no event is raised for
        // that change.
        component.components = newComponents;
        AddComponent(index, component);
    }

    public void ReplaceClientInterpolation(System.Collections.Generic.Dictionary<System.Type, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientInterpolationKind> newComponents) {
        var index = ClientComponentsLookup.ClientInterpolation;
        var component = (ClientInterpolationComponent)CreateComponent(index, typeof(ClientInterpolationComponent));
        component.components = newComponents;
        ReplaceComponent(index, component);
    }

    // Removal leaves the entity without the interpolation component at all, not with an empty map.
    public void RemoveClientInterpolation() {
        RemoveComponent(ClientComponentsLookup.ClientInterpolation);
    }

    // Each request kind has its own slot. One entity can therefore carry an invisibility request
    // alongside a Hank, Leaper, Puskar or transport mode request at the same time.
    public ClientInvisibilityAbilityRequestComponent clientInvisibilityAbilityRequest { get { return (ClientInvisibilityAbilityRequestComponent)GetComponent(ClientComponentsLookup.ClientInvisibilityAbilityRequest); } }
    public bool hasClientInvisibilityAbilityRequest { get { return HasComponent(ClientComponentsLookup.ClientInvisibilityAbilityRequest); } }

    public void AddClientInvisibilityAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientInvisibilityAbilityRequest;
        var component = (ClientInvisibilityAbilityRequestComponent)CreateComponent(index, typeof(ClientInvisibilityAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        AddComponent(index, component);
    }

    // Keeps exactly one pending invisibility request per entity; a second ability id overwrites
    // the first.
    public void ReplaceClientInvisibilityAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientInvisibilityAbilityRequest;
        var component = (ClientInvisibilityAbilityRequestComponent)CreateComponent(index, typeof(ClientInvisibilityAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    public void RemoveClientInvisibilityAbilityRequest() {
        RemoveComponent(ClientComponentsLookup.ClientInvisibilityAbilityRequest);
    }

    public ClientLeaperInitAbilityRequestComponent clientLeaperInitAbilityRequest { get { return (ClientLeaperInitAbilityRequestComponent)GetComponent(ClientComponentsLookup.ClientLeaperInitAbilityRequest); } }
    public bool hasClientLeaperInitAbilityRequest { get { return HasComponent(ClientComponentsLookup.ClientLeaperInitAbilityRequest); } }

    // Has the same shape as the other ability requests: one CcgEntityId, written before the
    // attach.
    public void AddClientLeaperInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientLeaperInitAbilityRequest;
        var component = (ClientLeaperInitAbilityRequestComponent)CreateComponent(index, typeof(ClientLeaperInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        AddComponent(index, component);
    }

    public void ReplaceClientLeaperInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientLeaperInitAbilityRequest;
        var component = (ClientLeaperInitAbilityRequestComponent)CreateComponent(index, typeof(ClientLeaperInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    // Remove raises the remove event, so systems watching for the request to disappear see it
    // here.
    public void RemoveClientLeaperInitAbilityRequest() {
        RemoveComponent(ClientComponentsLookup.ClientLeaperInitAbilityRequest);
    }

    // This is a flag component: its presence alone is the value, so the getter is only a has-check
    // on slot 43.
    public bool isClientOnlyAbility {
        get { return HasComponent(ClientComponentsLookup.ClientOnlyAbility); }
        set {
            // Comparing with the current state first makes setting the same value twice do nothing
            // and raise no event. Without it, AddComponent would throw on a present flag and
            // RemoveComponent on an absent one.
            if (value != isClientOnlyAbility) {
                // The slot is fetched only when the value actually changes, since nothing needs it
                // otherwise.
                var index = ClientComponentsLookup.ClientOnlyAbility;
                // Only the true branch touches the pool. On removal, Entitas returns the instance
                // to the pool itself.
                if (value) {
                    // The pool holds instances returned by earlier removals from this slot on any
                    // entity of the context.
                    var componentPool = GetComponentPool(index);
                    // A pooled instance for slot 43 is reused when one is available. Otherwise
                    // clientOnlyAbilityComponent is attached.
                    var component = componentPool.Count > 0 ? componentPool.Pop() : clientOnlyAbilityComponent;

                    // Example: the first set to true finds an empty pool and attaches
                    // clientOnlyAbilityComponent. Setting false pushes that instance into the
                    // pool, and the next set to true pops it, so the pool count goes 0, 1, 0.
                    AddComponent(index, component);
                } else {
                    // Setting false runs RemoveComponent only when the flag is present, so
                    // clearing an already cleared flag is harmless.
                    RemoveComponent(index);
                }
            }
        }
    }

    public ClientPuskarAbilitySpawnRequestComponent clientPuskarAbilitySpawnRequest { get { return (ClientPuskarAbilitySpawnRequestComponent)GetComponent(ClientComponentsLookup.ClientPuskarAbilitySpawnRequest); } }
    public bool hasClientPuskarAbilitySpawnRequest { get { return HasComponent(ClientComponentsLookup.ClientPuskarAbilitySpawnRequest); } }

    // The spawn request holds only the ability entity id, and adding it raises the add event with
    // that id already set.
    public void AddClientPuskarAbilitySpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientPuskarAbilitySpawnRequest;
        var component = (ClientPuskarAbilitySpawnRequestComponent)CreateComponent(index, typeof(ClientPuskarAbilitySpawnRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        AddComponent(index, component);
    }

    // Overwrites the ability id of a pending spawn request; when none is pending, this creates the
    // request.
    public void ReplaceClientPuskarAbilitySpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientPuskarAbilitySpawnRequest;
        var component = (ClientPuskarAbilitySpawnRequestComponent)CreateComponent(index, typeof(ClientPuskarAbilitySpawnRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    // Throws when no spawn request is present, as every Remove here does.
    public void RemoveClientPuskarAbilitySpawnRequest() {
        RemoveComponent(ClientComponentsLookup.ClientPuskarAbilitySpawnRequest);
    }

    public ClientRemoteTimeComponent clientRemoteTime { get { return (ClientRemoteTimeComponent)GetComponent(ClientComponentsLookup.ClientRemoteTime); } }
    // Check this before reading clientRemoteTime; the three values are present together or not at
    // all.
    public bool hasClientRemoteTime { get { return HasComponent(ClientComponentsLookup.ClientRemoteTime); } }

    // Frame, local time and server time are written as one set. Replace must supply all three even
    // when only one of them changed.
    public void AddClientRemoteTime(System.UInt32 newFrame, System.Single newTime, System.Single newServerTime) {
        var index = ClientComponentsLookup.ClientRemoteTime;
        var component = (ClientRemoteTimeComponent)CreateComponent(index, typeof(ClientRemoteTimeComponent));
        component.frame = newFrame;
        component.time = newTime;
        component.serverTime = newServerTime;
        AddComponent(index, component);
    }

    public void ReplaceClientRemoteTime(System.UInt32 newFrame, System.Single newTime, System.Single newServerTime) {
        var index = ClientComponentsLookup.ClientRemoteTime;
        var component = (ClientRemoteTimeComponent)CreateComponent(index, typeof(ClientRemoteTimeComponent));
        component.frame = newFrame;
        component.time = newTime;
        component.serverTime = newServerTime;
        // Readers see either the previous triple or the new one, never a mix, because the slot
        // holds one instance at a time.
        ReplaceComponent(index, component);
    }

    // Removing drops all three values at once; none of them can be cleared alone.
    public void RemoveClientRemoteTime() {
        RemoveComponent(ClientComponentsLookup.ClientRemoteTime);
    }

    public ClientTransportModeInitAbilityRequestComponent clientTransportModeInitAbilityRequest { get { return (ClientTransportModeInitAbilityRequestComponent)GetComponent(ClientComponentsLookup.ClientTransportModeInitAbilityRequest); } }
    // Reports whether a transport mode init request is pending, without reading its ability id.
    public bool hasClientTransportModeInitAbilityRequest { get { return HasComponent(ClientComponentsLookup.ClientTransportModeInitAbilityRequest); } }

    public void AddClientTransportModeInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientTransportModeInitAbilityRequest;
        var component = (ClientTransportModeInitAbilityRequestComponent)CreateComponent(index, typeof(ClientTransportModeInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        AddComponent(index, component);
    }

    public void ReplaceClientTransportModeInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.ClientTransportModeInitAbilityRequest;
        var component = (ClientTransportModeInitAbilityRequestComponent)CreateComponent(index, typeof(ClientTransportModeInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    // Removing the transport mode request drops the entity from any group that requires it.
    public void RemoveClientTransportModeInitAbilityRequest() {
        RemoveComponent(ClientComponentsLookup.ClientTransportModeInitAbilityRequest);
    }

    public ClientWeaponEventsComponent clientWeaponEvents { get { return (ClientWeaponEventsComponent)GetComponent(ClientComponentsLookup.ClientWeaponEvents); } }
    public bool hasClientWeaponEvents { get { return HasComponent(ClientComponentsLookup.ClientWeaponEvents); } }

    // The handler is stored on the component as given. Replace builds a new component holding the
    // new handler.
    public void AddClientWeaponEvents(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IWeaponEventsHandler newHandler) {
        var index = ClientComponentsLookup.ClientWeaponEvents;
        var component = (ClientWeaponEventsComponent)CreateComponent(index, typeof(ClientWeaponEventsComponent));
        // The handler is the only field written before the attach.
        component.handler = newHandler;
        AddComponent(index, component);
    }

    // Swapping the handler this way raises a replace event; assigning handler on the live instance
    // would change it without one.
    public void ReplaceClientWeaponEvents(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IWeaponEventsHandler newHandler) {
        var index = ClientComponentsLookup.ClientWeaponEvents;
        var component = (ClientWeaponEventsComponent)CreateComponent(index, typeof(ClientWeaponEventsComponent));
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    // After removal, the handler is no longer reachable through this entity.
    public void RemoveClientWeaponEvents() {
        RemoveComponent(ClientComponentsLookup.ClientWeaponEvents);
    }

    // Entitas throws when the entity has no score component, so check hasContestZoneScore before
    // reading.
    public ContestZoneScoreComponent contestZoneScore { get { return (ContestZoneScoreComponent)GetComponent(ClientComponentsLookup.ContestZoneScore); } }
    // Reads the slot only. True means contestZoneScore can be read without throwing.
    public bool hasContestZoneScore { get { return HasComponent(ClientComponentsLookup.ContestZoneScore); } }
}
