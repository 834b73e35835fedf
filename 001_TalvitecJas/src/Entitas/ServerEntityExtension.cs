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

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IActiveEntity
	{
		/// <summary>
		/// One ActiveComponent instance is shared by every ServerEntity that carries this flag.
		/// That only works while the component has no fields, because a value written through one
		/// entity would show on all of them. The same rule holds for every static flag instance in
		/// this class.
		/// </summary>
		static readonly ActiveComponent activeComponent = new ActiveComponent();

		/// <summary>
		/// Declared through IActiveEntity so code typed against that interface can read and toggle
		/// the flag without depending on ServerEntity.
		/// </summary>
		public bool isActive {
			// Presence of the component at this index is the whole state. There is no stored bool
			// that could drift out of step with it.
			get { return HasComponent(ServerComponentsLookup.Active); }
			set {
				// Entitas AddComponent throws when the index is already present and
				// RemoveComponent throws when it is absent. This comparison turns a repeated
				// assignment into a no-op instead of an exception. For example, assigning isActive
				// = true twice adds the component once, and the second assignment does nothing.
				if (value != isActive) {
					// The getter and both setter branches must use this same lookup index. A
					// mismatch would test one flag while adding or removing another.
					var index = ServerComponentsLookup.Active;
					if (value) {
						// No Add or Remove call is made when the value is unchanged, so no
						// component-added or component-removed event fires. Groups and reactive
						// systems therefore only see real transitions, never a re-assignment of
						// the same value.
						AddComponent(index, activeComponent);
					} else {
						// Removal goes by index only, so clearing the flag on one entity leaves
						// the shared instance usable by all others.
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		static readonly ActiveDeathZoneComponent activeDeathZoneComponent = new ActiveDeathZoneComponent();

		public bool isActiveDeathZone {
			get { return HasComponent(ServerComponentsLookup.ActiveDeathZone); }
			set {
				if (value != isActiveDeathZone) {
					var index = ServerComponentsLookup.ActiveDeathZone;
					if (value) {
						AddComponent(index, activeDeathZoneComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		static readonly AiPreventAutoSpawnOnServerComponent aiPreventAutoSpawnOnServerComponent = new AiPreventAutoSpawnOnServerComponent();

		public bool isAiPreventAutoSpawnOnServer {
			get { return HasComponent(ServerComponentsLookup.AiPreventAutoSpawnOnServer); }
			set {
				if (value != isAiPreventAutoSpawnOnServer) {
					var index = ServerComponentsLookup.AiPreventAutoSpawnOnServer;
					if (value) {
						AddComponent(index, aiPreventAutoSpawnOnServerComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IAutoReplicationAppliedEntity
	{
		static readonly AutoReplicationAppliedComponent autoReplicationAppliedComponent = new AutoReplicationAppliedComponent();

		public bool isAutoReplicationApplied {
			get { return HasComponent(ServerComponentsLookup.AutoReplicationApplied); }
			set {
				if (value != isAutoReplicationApplied) {
					var index = ServerComponentsLookup.AutoReplicationApplied;
					if (value) {
						AddComponent(index, autoReplicationAppliedComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IBossActiveEntity
	{
		static readonly BossActiveComponent bossActiveComponent = new BossActiveComponent();

		/// <summary>
		/// isBossActive, isBossTargetingEnabled and isTargetedByBoss are three independent indices.
		/// Each setter touches only its own index, so keeping them consistent is up to the callers.
		/// </summary>
		public bool isBossActive {
			get { return HasComponent(ServerComponentsLookup.BossActive); }
			set {
				if (value != isBossActive) {
					var index = ServerComponentsLookup.BossActive;
					if (value) {
						AddComponent(index, bossActiveComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IBossTargetingEnabledEntity
	{
		static readonly BossTargetingEnabledComponent bossTargetingEnabledComponent = new BossTargetingEnabledComponent();

		public bool isBossTargetingEnabled {
			get { return HasComponent(ServerComponentsLookup.BossTargetingEnabled); }
			set {
				if (value != isBossTargetingEnabled) {
					var index = ServerComponentsLookup.BossTargetingEnabled;
					if (value) {
						AddComponent(index, bossTargetingEnabledComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		static readonly BotCharacterSpawnerComponent botCharacterSpawnerComponent = new BotCharacterSpawnerComponent();

		public bool isBotCharacterSpawner {
			get { return HasComponent(ServerComponentsLookup.BotCharacterSpawner); }
			set {
				if (value != isBotCharacterSpawner) {
					var index = ServerComponentsLookup.BotCharacterSpawner;
					if (value) {
						AddComponent(index, botCharacterSpawnerComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : ICanBeAttackedByAllyEntity
	{
		static readonly CanBeAttackedByAllyComponent canBeAttackedByAllyComponent = new CanBeAttackedByAllyComponent();

		public bool isCanBeAttackedByAlly {
			get { return HasComponent(ServerComponentsLookup.CanBeAttackedByAlly); }
			set {
				if (value != isCanBeAttackedByAlly) {
					var index = ServerComponentsLookup.CanBeAttackedByAlly;
					if (value) {
						AddComponent(index, canBeAttackedByAllyComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		static readonly CheatsAllowedComponent cheatsAllowedComponent = new CheatsAllowedComponent();

		public bool isCheatsAllowed {
			get { return HasComponent(ServerComponentsLookup.CheatsAllowed); }
			set {
				if (value != isCheatsAllowed) {
					var index = ServerComponentsLookup.CheatsAllowed;
					if (value) {
						AddComponent(index, cheatsAllowedComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IClientOnlyAbilityEntity
	{
		static readonly ClientOnlyAbilityComponent clientOnlyAbilityComponent = new ClientOnlyAbilityComponent();

		public bool isClientOnlyAbility {
			get { return HasComponent(ServerComponentsLookup.ClientOnlyAbility); }
			set {
				if (value != isClientOnlyAbility) {
					var index = ServerComponentsLookup.ClientOnlyAbility;
					if (value) {
						AddComponent(index, clientOnlyAbilityComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// The component type here is DisableResetCooldownOnDeactivation, without a Component
		/// suffix. Only the field name carries the suffix, so searches by type must use the shorter
		/// name.
		/// </summary>
		static readonly DisableResetCooldownOnDeactivation disableResetCooldownOnDeactivationComponent = new DisableResetCooldownOnDeactivation();

		public bool isDisableResetCooldownOnDeactivation {
			get { return HasComponent(ServerComponentsLookup.DisableResetCooldownOnDeactivation); }
			set {
				if (value != isDisableResetCooldownOnDeactivation) {
					var index = ServerComponentsLookup.DisableResetCooldownOnDeactivation;
					if (value) {
						AddComponent(index, disableResetCooldownOnDeactivationComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IDisabledWeaponEntity
	{
		static readonly DisabledWeaponComponent disabledWeaponComponent = new DisabledWeaponComponent();

		public bool isDisabledWeapon {
			get { return HasComponent(ServerComponentsLookup.DisabledWeapon); }
			set {
				if (value != isDisabledWeapon) {
					var index = ServerComponentsLookup.DisabledWeapon;
					if (value) {
						AddComponent(index, disabledWeaponComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IDropTeamEntity
	{
		static readonly DropTeamComponent dropTeamComponent = new DropTeamComponent();

		public bool isDropTeam {
			get { return HasComponent(ServerComponentsLookup.DropTeam); }
			set {
				if (value != isDropTeam) {
					var index = ServerComponentsLookup.DropTeam;
					if (value) {
						AddComponent(index, dropTeamComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// isDropTeamSlotBlocked is independent of isDropTeam. Clearing isDropTeam leaves a blocked
		/// slot flag in place.
		/// </summary>
		static readonly DropTeamSlotBlockedComponent dropTeamSlotBlockedComponent = new DropTeamSlotBlockedComponent();

		public bool isDropTeamSlotBlocked {
			get { return HasComponent(ServerComponentsLookup.DropTeamSlotBlocked); }
			set {
				if (value != isDropTeamSlotBlocked) {
					var index = ServerComponentsLookup.DropTeamSlotBlocked;
					if (value) {
						AddComponent(index, dropTeamSlotBlockedComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// isImmortal and isInvulnerable live at separate indices. Setting or clearing one never
		/// changes the other, so callers wanting both states must set both.
		/// </summary>
		static readonly ImmortalComponent immortalComponent = new ImmortalComponent();

		public bool isImmortal {
			get { return HasComponent(ServerComponentsLookup.Immortal); }
			set {
				if (value != isImmortal) {
					var index = ServerComponentsLookup.Immortal;
					if (value) {
						AddComponent(index, immortalComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IInvisibleEntity
	{
		static readonly InvisibleComponent invisibleComponent = new InvisibleComponent();

		public bool isInvisible {
			get { return HasComponent(ServerComponentsLookup.Invisible); }
			set {
				if (value != isInvisible) {
					var index = ServerComponentsLookup.Invisible;
					if (value) {
						AddComponent(index, invisibleComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// This index is independent of Immortal. Turning invulnerability off does not clear
		/// immortality.
		/// </summary>
		static readonly InvulnerableComponent invulnerableComponent = new InvulnerableComponent();

		public bool isInvulnerable {
			get { return HasComponent(ServerComponentsLookup.Invulnerable); }
			set {
				if (value != isInvulnerable) {
					var index = ServerComponentsLookup.Invulnerable;
					if (value) {
						AddComponent(index, invulnerableComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// The type ManualCooldown has no Component suffix, unlike most flags in this class. The
		/// field name adds it.
		/// </summary>
		static readonly ManualCooldown manualCooldownComponent = new ManualCooldown();

		public bool isManualCooldown {
			get { return HasComponent(ServerComponentsLookup.ManualCooldown); }
			set {
				if (value != isManualCooldown) {
					var index = ServerComponentsLookup.ManualCooldown;
					if (value) {
						AddComponent(index, manualCooldownComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		static readonly OnlineComponent onlineComponent = new OnlineComponent();

		public bool isOnline {
			get { return HasComponent(ServerComponentsLookup.Online); }
			set {
				if (value != isOnline) {
					var index = ServerComponentsLookup.Online;
					if (value) {
						AddComponent(index, onlineComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IPassiveShieldEntity
	{
		static readonly PassiveShieldComponent passiveShieldComponent = new PassiveShieldComponent();

		public bool isPassiveShield {
			get { return HasComponent(ServerComponentsLookup.PassiveShield); }
			set {
				if (value != isPassiveShield) {
					var index = ServerComponentsLookup.PassiveShield;
					if (value) {
						AddComponent(index, passiveShieldComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IPhysicsUnderExternalForcesEntity
	{
		/// <summary>
		/// The type PhysicsUnderExternalForces has no Component suffix. Code that looks it up by
		/// type must use this exact name.
		/// </summary>
		static readonly PhysicsUnderExternalForces physicsUnderExternalForcesComponent = new PhysicsUnderExternalForces();

		public bool isPhysicsUnderExternalForces {
			get { return HasComponent(ServerComponentsLookup.PhysicsUnderExternalForces); }
			set {
				if (value != isPhysicsUnderExternalForces) {
					var index = ServerComponentsLookup.PhysicsUnderExternalForces;
					if (value) {
						AddComponent(index, physicsUnderExternalForcesComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IResetBeaconsGlobalEventEntity
	{
		static readonly ResetBeaconsGlobalEventComponent resetBeaconsGlobalEventComponent = new ResetBeaconsGlobalEventComponent();

		public bool isResetBeaconsGlobalEvent {
			get { return HasComponent(ServerComponentsLookup.ResetBeaconsGlobalEvent); }
			set {
				// Re-asserting this flag while it is still present raises no event. It must be
				// cleared before it can signal again.
				if (value != isResetBeaconsGlobalEvent) {
					var index = ServerComponentsLookup.ResetBeaconsGlobalEvent;
					if (value) {
						AddComponent(index, resetBeaconsGlobalEventComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IShootEntity
	{
		static readonly ShootComponent shootComponent = new ShootComponent();

		public bool isShoot {
			// Setting isShoot to true when it is already true raises no event. Code that needs one
			// event per shot must clear the flag between shots.
			get { return HasComponent(ServerComponentsLookup.Shoot); }
			set {
				if (value != isShoot) {
					var index = ServerComponentsLookup.Shoot;
					if (value) {
						AddComponent(index, shootComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : ISwarmAbilityBlockedEntity
	{
		/// <summary>
		/// isSwarmAbilityBlocked and isSwarmShootDelay use separate indices. Each can be set or
		/// cleared without affecting the other.
		/// </summary>
		static readonly SwarmAbilityBlockedComponent swarmAbilityBlockedComponent = new SwarmAbilityBlockedComponent();

		public bool isSwarmAbilityBlocked {
			get { return HasComponent(ServerComponentsLookup.SwarmAbilityBlocked); }
			set {
				if (value != isSwarmAbilityBlocked) {
					var index = ServerComponentsLookup.SwarmAbilityBlocked;
					if (value) {
						AddComponent(index, swarmAbilityBlockedComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : ISwarmShootDelayEntity
	{
		static readonly SwarmShootDelayComponent swarmShootDelayComponent = new SwarmShootDelayComponent();

		public bool isSwarmShootDelay {
			get { return HasComponent(ServerComponentsLookup.SwarmShootDelay); }
			set {
				if (value != isSwarmShootDelay) {
					var index = ServerComponentsLookup.SwarmShootDelay;
					if (value) {
						AddComponent(index, swarmShootDelayComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : ITargetedByBossEntity
	{
		static readonly TargetedByBossComponent targetedByBossComponent = new TargetedByBossComponent();

		/// <summary>
		/// This flag can stay set after isBossActive or isBossTargetingEnabled is cleared, because
		/// none of these setters touch each other's index.
		/// </summary>
		public bool isTargetedByBoss {
			get { return HasComponent(ServerComponentsLookup.TargetedByBoss); }
			set {
				if (value != isTargetedByBoss) {
					var index = ServerComponentsLookup.TargetedByBoss;
					if (value) {
						AddComponent(index, targetedByBossComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IToggleCooldownStateEntity
	{
		/// <summary>
		/// isManualCooldown and isToggleCooldownState are separate indices. Setting one leaves the
		/// other as it was.
		/// </summary>
		static readonly ToggleCooldownStateComponent toggleCooldownStateComponent = new ToggleCooldownStateComponent();

		public bool isToggleCooldownState {
			get { return HasComponent(ServerComponentsLookup.ToggleCooldownState); }
			set {
				if (value != isToggleCooldownState) {
					var index = ServerComponentsLookup.ToggleCooldownState;
					if (value) {
						AddComponent(index, toggleCooldownStateComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IUseHealthRegenerationActivateBorderEntity
	{
		static readonly UseHealthRegenerationActivateBorderComponent useHealthRegenerationActivateBorderComponent = new UseHealthRegenerationActivateBorderComponent();

		public bool isUseHealthRegenerationActivateBorder {
			get { return HasComponent(ServerComponentsLookup.UseHealthRegenerationActivateBorder); }
			set {
				if (value != isUseHealthRegenerationActivateBorder) {
					var index = ServerComponentsLookup.UseHealthRegenerationActivateBorder;
					if (value) {
						AddComponent(index, useHealthRegenerationActivateBorderComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity
	{
		/// <summary>
		/// The type VisibilityTrackAbility has no Component suffix. Only the field and property
		/// names follow the usual pattern.
		/// </summary>
		static readonly VisibilityTrackAbility visibilityTrackAbilityComponent = new VisibilityTrackAbility();

		public bool isVisibilityTrackAbility {
			get { return HasComponent(ServerComponentsLookup.VisibilityTrackAbility); }
			set {
				if (value != isVisibilityTrackAbility) {
					var index = ServerComponentsLookup.VisibilityTrackAbility;
					if (value) {
						AddComponent(index, visibilityTrackAbilityComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}

// ReSharper disable once CheckNamespace
namespace Entitas
{
	public sealed partial class ServerEntity : IWeaponClipReloadingEntity
	{
		static readonly WeaponClipReloadingComponent weaponClipReloadingComponent = new WeaponClipReloadingComponent();

		/// <summary>
		/// A second assignment of true while the flag is already set is ignored rather than
		/// restarting anything. Only a false-to-true change raises the added event.
		/// </summary>
		public bool isWeaponClipReloading {
			get { return HasComponent(ServerComponentsLookup.WeaponClipReloading); }
			set {
				if (value != isWeaponClipReloading) {
					var index = ServerComponentsLookup.WeaponClipReloading;
					if (value) {
						AddComponent(index, weaponClipReloadingComponent);
					} else {
						RemoveComponent(index);
					}
				}
			}
		}
	}
}
