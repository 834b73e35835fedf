/*
 * Gives ClientEntity typed access to weapon timing, weapon visuals, weapon lists and zone tracking
 * components, each stored under a constant slot index taken from ClientComponentsLookup. Every Add
 * and Replace method follows the same path: it asks CreateComponent for an object of the right
 * type at that index, copies its arguments into the object's fields, then passes the object to
 * AddComponent or ReplaceComponent under the same index. Remove methods pass only the index to
 * RemoveComponent, read properties cast what GetComponent returns, and has-properties forward to
 * HasComponent. The class also holds 52 static instances of other component types, each built once
 * with its parameterless constructor.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Control;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;

public sealed partial class ClientEntity
{
    /// <summary>
    /// Because these fields are static, each of the 52 instances is shared by every ClientEntity
    /// object rather than created per entity. Readonly only fixes the reference, so any field set
    /// on one of these objects would be seen wherever that instance is used.
    /// </summary>
    static readonly ActiveComponent activeComponent = new ActiveComponent();
    static readonly AimPointFocusedComponent aimPointFocusedComponent = new AimPointFocusedComponent();
    static readonly AimTargetLocked aimTargetLockedComponent = new AimTargetLocked();
    static readonly AttachCameraComponent attachCameraComponent = new AttachCameraComponent();
    static readonly AutoReplicationAppliedComponent autoReplicationAppliedComponent = new AutoReplicationAppliedComponent();
    static readonly BossActiveComponent bossActiveComponent = new BossActiveComponent();
    static readonly BossHudVisibleComponent bossHudVisibleComponent = new BossHudVisibleComponent();
    static readonly BossTargetingEnabledComponent bossTargetingEnabledComponent = new BossTargetingEnabledComponent();
    static readonly CanBeAttackedByAllyComponent canBeAttackedByAllyComponent = new CanBeAttackedByAllyComponent();
    static readonly ClientOnlyAbilityComponent clientOnlyAbilityComponent = new ClientOnlyAbilityComponent();
    static readonly ControlledCharacterStateRoleComponent controlledCharacterStateRoleComponent = new ControlledCharacterStateRoleComponent();
    static readonly DeprecateHitPredictionComponent deprecateHitPredictionComponent = new DeprecateHitPredictionComponent();
    static readonly DisableComponent disableComponent = new DisableComponent();
    static readonly DisableRemoveViewWithParent disableRemoveViewWithParentComponent = new DisableRemoveViewWithParent();
    static readonly DisabledWeaponComponent disabledWeaponComponent = new DisabledWeaponComponent();
    static readonly DropTeamComponent dropTeamComponent = new DropTeamComponent();
    static readonly EndAbilityWatcherComponent endAbilityWatcherComponent = new EndAbilityWatcherComponent();
    static readonly ExplosionComponent explosionComponent = new ExplosionComponent();
    static readonly FreeCameraStateRoleComponent freeCameraStateRoleComponent = new FreeCameraStateRoleComponent();
    static readonly FriendlyFireComponent friendlyFireComponent = new FriendlyFireComponent();
    static readonly HudCommonHpBarComponent hudCommonHpBarComponent = new HudCommonHpBarComponent();
    static readonly HudHpWithShieldBarComponent hudHpWithShieldBarComponent = new HudHpWithShieldBarComponent();
    static readonly HudShieldHpBarComponent hudShieldHpBarComponent = new HudShieldHpBarComponent();
    static readonly ImmediatelyUpdateRequestedComponent immediatelyUpdateRequestedComponent = new ImmediatelyUpdateRequestedComponent();
    static readonly InvisibleComponent invisibleComponent = new InvisibleComponent();
    static readonly LeaveGameRequestComponent leaveGameRequestComponent = new LeaveGameRequestComponent();
    static readonly LocalControlComponent localControlComponent = new LocalControlComponent();
    static readonly ManualTargetLock manualTargetLockComponent = new ManualTargetLock();
    static readonly NearTheGroundComponent nearTheGroundComponent = new NearTheGroundComponent();
    static readonly NotAvailableCharactersStateRoleComponent notAvailableCharactersStateRoleComponent = new NotAvailableCharactersStateRoleComponent();
    static readonly PassiveShieldComponent passiveShieldComponent = new PassiveShieldComponent();
    static readonly PhysicalDamageAcceptorComponent physicalDamageAcceptorComponent = new PhysicalDamageAcceptorComponent();
    static readonly PhysicsComponent physicsComponent = new PhysicsComponent();
    static readonly PhysicsUnderExternalForces physicsUnderExternalForcesComponent = new PhysicsUnderExternalForces();
    static readonly PlayerControlRoleComponent playerControlRoleComponent = new PlayerControlRoleComponent();
    static readonly RemoteControlComponent remoteControlComponent = new RemoteControlComponent();
    static readonly RestrictOverrideAimPoint restrictOverrideAimPointComponent = new RestrictOverrideAimPoint();
    static readonly SelectSpawnCharacterStateRoleComponent selectSpawnCharacterStateRoleComponent = new SelectSpawnCharacterStateRoleComponent();
    static readonly ServerStateReceived serverStateReceivedComponent = new ServerStateReceived();
    static readonly ShootBeholderFrameResetComponent shootBeholderFrameResetComponent = new ShootBeholderFrameResetComponent();
    static readonly ShootComponent shootComponent = new ShootComponent();
    static readonly ShootResetComponent shootResetComponent = new ShootResetComponent();
    static readonly SightAttachedToAimPointComponent sightAttachedToAimPointComponent = new SightAttachedToAimPointComponent();
    static readonly SwarmAbilityBlockedComponent swarmAbilityBlockedComponent = new SwarmAbilityBlockedComponent();
    static readonly SwarmShootDelayComponent swarmShootDelayComponent = new SwarmShootDelayComponent();
    static readonly SyncPhysicsComponent syncPhysicsComponent = new SyncPhysicsComponent();
    static readonly TargetedByBossComponent targetedByBossComponent = new TargetedByBossComponent();
    static readonly ToggleCooldownStateComponent toggleCooldownStateComponent = new ToggleCooldownStateComponent();
    static readonly UseHealthRegenerationActivateBorderComponent useHealthRegenerationActivateBorderComponent = new UseHealthRegenerationActivateBorderComponent();
    static readonly VisibilityDisableTeamTrackingComponent visibilityDisableTeamTrackingComponent = new VisibilityDisableTeamTrackingComponent();
    static readonly VisibleTeamComponent visibleTeamComponent = new VisibleTeamComponent();
    static readonly WeaponClipReloadingComponent weaponClipReloadingComponent = new WeaponClipReloadingComponent();

    /// <summary>
    /// Takes no arguments and does nothing beyond the implicit base construction, so an entity
    /// starts with only what its field initializers and base class set up.
    /// </summary>
    public ClientEntity()
    {
    }

    /// <summary>
    /// Builds a fresh component object rather than editing the current one, so the new value
    /// reaches the entity only through ReplaceComponent.
    /// </summary>
    public void ReplaceWeaponOutOfSyncTimeout(float newValue)
    {
        // The lookup value must be a compile-time constant for this declaration to compile. Using
        // the one constant for both CreateComponent and ReplaceComponent keeps the created type
        // and the slot it is stored in from drifting apart.
        const int index = ClientComponentsLookup.WeaponOutOfSyncTimeout;
        // The cast succeeds only if CreateComponent returns an object of exactly this component
        // type or a subtype. Passing the matching Type alongside the index is what lets it do so.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent));
        // The float is stored as given, with no range check, so negative, zero, infinite or NaN
        // timeouts all pass through unchanged.
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Takes only the slot index; which object is removed depends wholly on what RemoveComponent
    /// finds there.
    /// </summary>
    public void RemoveWeaponOutOfSyncTimeout() => RemoveComponent(ClientComponentsLookup.WeaponOutOfSyncTimeout);

    /// <summary>
    /// Reads whatever object sits in the WeaponShootingTimePoints slot and casts it to this type.
    /// Callers can test hasWeaponShootingTimePoints first, since this getter adds no check of its
    /// own.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent weaponShootingTimePoints { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent)GetComponent(ClientComponentsLookup.WeaponShootingTimePoints); } }

    /// <summary>
    /// Answers from the slot index alone, without creating or casting a component.
    /// </summary>
    public bool hasWeaponShootingTimePoints => HasComponent(ClientComponentsLookup.WeaponShootingTimePoints);

    /// <summary>
    /// Differs from ReplaceWeaponShootingTimePoints below only in the final call, AddComponent
    /// instead of ReplaceComponent. The two therefore build identical component objects.
    /// </summary>
    public void AddWeaponShootingTimePoints(float newValue)
    {
        const int index = ClientComponentsLookup.WeaponShootingTimePoints;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent));
        component.value = newValue;
        // The component's value field is filled before this call, so it already holds newValue
        // when the entity receives it.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same construction as the Add variant, ending in ReplaceComponent, so both paths leave the
    /// slot holding an object whose value equals newValue.
    /// </summary>
    public void ReplaceWeaponShootingTimePoints(float newValue)
    {
        const int index = ClientComponentsLookup.WeaponShootingTimePoints;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponShootingTimePoints() => RemoveComponent(ClientComponentsLookup.WeaponShootingTimePoints);

    /// <summary>
    /// Casts the object found in the WeaponTimeout slot. The cast cannot turn a missing component
    /// into a valid one, so hasWeaponTimeout is the check to make first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent weaponTimeout { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent)GetComponent(ClientComponentsLookup.WeaponTimeout); } }

    public bool hasWeaponTimeout => HasComponent(ClientComponentsLookup.WeaponTimeout);

    /// <summary>
    /// Like every float setter here, it copies the argument straight into value with no clamping.
    /// Passing 0.5f, for example, stores exactly 0.5f.
    /// </summary>
    public void AddWeaponTimeout(float newValue)
    {
        const int index = ClientComponentsLookup.WeaponTimeout;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceWeaponTimeout(float newValue)
    {
        const int index = ClientComponentsLookup.WeaponTimeout;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponTimeout() => RemoveComponent(ClientComponentsLookup.WeaponTimeout);

    /// <summary>
    /// Gives the component that carries the weapon's HUD icon, read from the
    /// WeaponVisualDefinitions slot and cast to its type.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent weaponVisualDefinitions { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent)GetComponent(ClientComponentsLookup.WeaponVisualDefinitions); } }

    public bool hasWeaponVisualDefinitions => HasComponent(ClientComponentsLookup.WeaponVisualDefinitions);

    /// <summary>
    /// The sprite reference is copied into the component without a null check, so a null icon is
    /// stored as null.
    /// </summary>
    public void AddWeaponVisualDefinitions(UnityEngine.Sprite newBattleHudIcon)
    {
        const int index = ClientComponentsLookup.WeaponVisualDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent));
        // Only the reference is copied: the component and the caller point at the same Sprite
        // object, not at a duplicate of it.
        component.battleHudIcon = newBattleHudIcon;
        AddComponent(index, component);
    }

    public void ReplaceWeaponVisualDefinitions(UnityEngine.Sprite newBattleHudIcon)
    {
        const int index = ClientComponentsLookup.WeaponVisualDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent));
        component.battleHudIcon = newBattleHudIcon;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponVisualDefinitions() => RemoveComponent(ClientComponentsLookup.WeaponVisualDefinitions);

    /// <summary>
    /// Gives the component holding the list of weapon entities, cast from the WeaponsCollection
    /// slot.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent weaponsCollection { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent)GetComponent(ClientComponentsLookup.WeaponsCollection); } }

    public bool hasWeaponsCollection => HasComponent(ClientComponentsLookup.WeaponsCollection);

    /// <summary>
    /// The weapons are themselves ClientEntity objects, so one entity can reference others through
    /// this list. An empty list is stored as is.
    /// </summary>
    public void AddWeaponsCollection(List<ClientEntity> newWeapons)
    {
        const int index = ClientComponentsLookup.WeaponsCollection;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent));
        // Assigns the caller's List reference, not a copy. Adding or removing weapons on that list
        // afterwards changes what this component sees, without any Replace call.
        component.weapons = newWeapons;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new component pointing at newWeapons and hands it to ReplaceComponent. Passing the
    /// same list object again still goes through the full create-and-replace path.
    /// </summary>
    public void ReplaceWeaponsCollection(List<ClientEntity> newWeapons)
    {
        const int index = ClientComponentsLookup.WeaponsCollection;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent));
        component.weapons = newWeapons;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponsCollection() => RemoveComponent(ClientComponentsLookup.WeaponsCollection);

    /// <summary>
    /// Casts the object in the ZoneBeholder slot to the zone tracking component, which carries two
    /// collections: a per-zone count map and a set of populated zones.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent zoneBeholder { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent)GetComponent(ClientComponentsLookup.ZoneBeholder); } }

    public bool hasZoneBeholder => HasComponent(ClientComponentsLookup.ZoneBeholder);

    /// <summary>
    /// Both collections are taken by reference with no null or emptiness checks. The caller keeps
    /// ownership and may still change them after this call.
    /// </summary>
    public void AddZoneBeholder(Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneInstanceId, int> newZonePopulation, HashSet<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.DamageZoneBeholderUnit> newPopulatedZones)
    {
        const int index = ClientComponentsLookup.ZoneBeholder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent));
        // A Dictionary keyed by ZoneInstanceId with int values. For example, one entry mapping a
        // zone id to 2 would be stored exactly as the caller built it.
        component.zonePopulation = newZonePopulation;
        // The HashSet holds DamageZoneBeholderUnit entries, so duplicate units collapse to one
        // according to that type's equality. Like the dictionary, it is shared, not copied.
        component.populatedZones = newPopulatedZones;
        AddComponent(index, component);
    }

    /// <summary>
    /// Takes the same two collections as AddZoneBeholder and fills them in the same order. The only
    /// difference is that it ends in ReplaceComponent.
    /// </summary>
    public void ReplaceZoneBeholder(Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneInstanceId, int> newZonePopulation, HashSet<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.DamageZoneBeholderUnit> newPopulatedZones)
    {
        const int index = ClientComponentsLookup.ZoneBeholder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent));
        component.zonePopulation = newZonePopulation;
        component.populatedZones = newPopulatedZones;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the ZoneBeholder slot by index. The dictionary and set it referenced stay reachable
    /// from any caller that still holds them.
    /// </summary>
    public void RemoveZoneBeholder() => RemoveComponent(ClientComponentsLookup.ZoneBeholder);
}
