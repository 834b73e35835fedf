/*
 * Gives the server-side entity class one shared, preallocated instance of each of its marker
 * components, spread over many partial declarations of the same sealed class. Each field is static
 * and readonly, so it is created once for the type and is the same object for every entity that
 * receives it. Several partials also attach an entity interface to the class. None of them
 * declares the members those interfaces may require, so any such members must come from other
 * partial declarations of ServerEntity. The fields are private, so only code inside ServerEntity
 * can reach them.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;

// The shared instances of ServerEntity's flag components; the isX properties that add them are in
// the generated ServerEntity partials.

	public sealed partial class ServerEntity : IActiveEntity
	{
		/// <summary>
		/// Because the field is static, this one object is shared by every ServerEntity. Readonly
		/// stops the reference from being replaced but not its contents, so any field later put on
		/// ActiveComponent would hold one value seen through every entity carrying it.
		/// </summary>
		static readonly ActiveComponent activeComponent = new ActiveComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly ActiveDeathZoneComponent activeDeathZoneComponent = new ActiveDeathZoneComponent();
	}

	public sealed partial class ServerEntity
	{
		/// <summary>
		/// Partials like this one add only a field and no interface, so the class gains nothing
		/// publicly visible from them. The private field is reachable only from other ServerEntity
		/// partials.
		/// </summary>
		static readonly AiPreventAutoSpawnOnServerComponent aiPreventAutoSpawnOnServerComponent = new AiPreventAutoSpawnOnServerComponent();
	}

	public sealed partial class ServerEntity : IAutoReplicationAppliedEntity
	{
		/// <summary>
		/// Every partial here repeats sealed partial with the same name. The compiler merges them
		/// into one class and combines the interface lists of all partials, so the class implements
		/// each interface named anywhere in this file.
		/// </summary>
		static readonly AutoReplicationAppliedComponent autoReplicationAppliedComponent = new AutoReplicationAppliedComponent();
	}

	public sealed partial class ServerEntity : IBossActiveEntity
	{
		static readonly BossActiveComponent bossActiveComponent = new BossActiveComponent();
	}

	public sealed partial class ServerEntity : IBossTargetingEnabledEntity
	{
		static readonly BossTargetingEnabledComponent bossTargetingEnabledComponent = new BossTargetingEnabledComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly BotCharacterSpawnerComponent botCharacterSpawnerComponent = new BotCharacterSpawnerComponent();
	}

	public sealed partial class ServerEntity : ICanBeAttackedByAllyEntity
	{
		static readonly CanBeAttackedByAllyComponent canBeAttackedByAllyComponent = new CanBeAttackedByAllyComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly CheatsAllowedComponent cheatsAllowedComponent = new CheatsAllowedComponent();
	}

	public sealed partial class ServerEntity : IClientOnlyAbilityEntity
	{
		static readonly ClientOnlyAbilityComponent clientOnlyAbilityComponent = new ClientOnlyAbilityComponent();
	}

	public sealed partial class ServerEntity
	{
		/// <summary>
		/// The field name adds a Component suffix that the type name
		/// DisableResetCooldownOnDeactivation lacks, so searching for the type name will not match
		/// this field's name.
		/// </summary>
		static readonly DisableResetCooldownOnDeactivation disableResetCooldownOnDeactivationComponent = new DisableResetCooldownOnDeactivation();
	}

	public sealed partial class ServerEntity : IDisabledWeaponEntity
	{
		static readonly DisabledWeaponComponent disabledWeaponComponent = new DisabledWeaponComponent();
	}

	public sealed partial class ServerEntity : IDropTeamEntity
	{
		static readonly DropTeamComponent dropTeamComponent = new DropTeamComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly DropTeamSlotBlockedComponent dropTeamSlotBlockedComponent = new DropTeamSlotBlockedComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly ImmortalComponent immortalComponent = new ImmortalComponent();
	}

	public sealed partial class ServerEntity : IInvisibleEntity
	{
		static readonly InvisibleComponent invisibleComponent = new InvisibleComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly InvulnerableComponent invulnerableComponent = new InvulnerableComponent();
	}

	public sealed partial class ServerEntity
	{
		/// <summary>
		/// ManualCooldown follows the same pattern: the type has no Component suffix but its field
		/// does, as do the fields for PhysicsUnderExternalForces and VisibilityTrackAbility further
		/// down.
		/// </summary>
		static readonly ManualCooldown manualCooldownComponent = new ManualCooldown();
	}

	public sealed partial class ServerEntity
	{
		static readonly OnlineComponent onlineComponent = new OnlineComponent();
	}

	public sealed partial class ServerEntity : IPassiveShieldEntity
	{
		static readonly PassiveShieldComponent passiveShieldComponent = new PassiveShieldComponent();
	}

	public sealed partial class ServerEntity : IPhysicsUnderExternalForcesEntity
	{
		static readonly PhysicsUnderExternalForces physicsUnderExternalForcesComponent = new PhysicsUnderExternalForces();
	}

	public sealed partial class ServerEntity : IResetBeaconsGlobalEventEntity
	{
		static readonly ResetBeaconsGlobalEventComponent resetBeaconsGlobalEventComponent = new ResetBeaconsGlobalEventComponent();
	}

	public sealed partial class ServerEntity : IShootEntity
	{
		/// <summary>
		/// Static field initializers run before any of these fields is first read, so code reading
		/// them never sees null, and no instance is allocated per entity.
		/// </summary>
		static readonly ShootComponent shootComponent = new ShootComponent();
	}

	public sealed partial class ServerEntity : ISwarmAbilityBlockedEntity
	{
		static readonly SwarmAbilityBlockedComponent swarmAbilityBlockedComponent = new SwarmAbilityBlockedComponent();
	}

	public sealed partial class ServerEntity : ISwarmShootDelayEntity
	{
		static readonly SwarmShootDelayComponent swarmShootDelayComponent = new SwarmShootDelayComponent();
	}

	public sealed partial class ServerEntity : ITargetedByBossEntity
	{
		static readonly TargetedByBossComponent targetedByBossComponent = new TargetedByBossComponent();
	}

	public sealed partial class ServerEntity : IToggleCooldownStateEntity
	{
		static readonly ToggleCooldownStateComponent toggleCooldownStateComponent = new ToggleCooldownStateComponent();
	}

	public sealed partial class ServerEntity : IUseHealthRegenerationActivateBorderEntity
	{
		static readonly UseHealthRegenerationActivateBorderComponent useHealthRegenerationActivateBorderComponent = new UseHealthRegenerationActivateBorderComponent();
	}

	public sealed partial class ServerEntity
	{
		static readonly VisibilityTrackAbility visibilityTrackAbilityComponent = new VisibilityTrackAbility();
	}

	public sealed partial class ServerEntity : IWeaponClipReloadingEntity
	{
		/// <summary>
		/// A new shared flag follows this same pattern: another partial with a static readonly
		/// instance of the component type, plus the entity interface on the declaration when the
		/// class must implement one.
		/// </summary>
		static readonly WeaponClipReloadingComponent weaponClipReloadingComponent = new WeaponClipReloadingComponent();
	}
