/*
 * Gives ServerEntity typed accessors for a set of movement, visibility, weapon and zone
 * components, each stored in the entity's component slot chosen by a ServerComponentsLookup index.
 * Valued components get a read property, a has-check and Add, Replace and Remove methods; Add and
 * Replace each fill a fresh or pooled instance from CreateComponent and hand it to the base
 * entity. Flag components have no data and are exposed as a bool property whose setter adds or
 * removes the component. Every call goes through the base Entitas entity methods, so its rules on
 * double adds, missing components and change notifications apply here unchanged.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;


// :: COMPONENTS ::

    public sealed partial class ServerEntity
    {
        /// <summary>
        /// Reports or sets whether the entity carries the data-less
        /// UseHealthRegenerationActivateBorder marker; true means the component is present.
        /// </summary>
        public bool isUseHealthRegenerationActivateBorder
        {
            get => HasComponent(ServerComponentsLookup.UseHealthRegenerationActivateBorder);
            set
            {
                // Setting the current value again does nothing, so assigning true twice never
                // reaches AddComponent with the slot already filled.
                if (value != isUseHealthRegenerationActivateBorder)
                {
                    var index = ServerComponentsLookup.UseHealthRegenerationActivateBorder;
                    if (value)
                    {
                        // A pooled instance is reused when the pool is non-empty; otherwise the
                        // member useHealthRegenerationActivateBorderComponent is added instead, so
                        // no new object is made for this marker.
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                ? componentPool.Pop()
                                : useHealthRegenerationActivateBorderComponent;
    
                        AddComponent(index, component);
                    }
                    else
                    {
                        // Reached only when the marker is present, because of the inequality check
                        // above, so RemoveComponent always has something to remove.
                        RemoveComponent(index);
                    }
                }
            }
        }
    }
    
    public partial class ServerEntity 
    {
        /// <summary>
        /// GetComponent returns the stored object for the slot; the cast assumes it is a
        /// VelocityComponent, and reading this without a component present fails, so check
        /// hasVelocity first.
        /// </summary>
        public VelocityComponent velocity => (VelocityComponent) GetComponent(ServerComponentsLookup.Velocity);
        public bool hasVelocity => HasComponent(ServerComponentsLookup.Velocity);

        /// <summary>
        /// Adds a velocity to an entity that has none; AddComponent refuses a second add, so use
        /// ReplaceVelocity once the component may already exist.
        /// </summary>
        public void AddVelocity(UnityEngine.Vector3 newValue)
        {
            var index = ServerComponentsLookup.Velocity;
            // CreateComponent may return a pooled instance, so every field is written before the
            // component is attached and no value is left over from an earlier use.
            var component = (VelocityComponent) CreateComponent(index, typeof(VelocityComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// Works whether or not a velocity is present: ReplaceComponent adds the component when the
        /// slot is empty and swaps it when it is filled, raising a replace notification even if the
        /// new vector equals the old one.
        /// </summary>
        public void ReplaceVelocity(UnityEngine.Vector3 newValue)
        {
            var index = ServerComponentsLookup.Velocity;
            var component = (VelocityComponent) CreateComponent(index, typeof(VelocityComponent));
            component.value = newValue;
            // The previous component object is replaced rather than edited in place, so any
            // reference to it held elsewhere no longer reflects the entity's velocity.
            ReplaceComponent(index, component);
        }

        /// <summary>
        /// Removing an absent component fails in the base entity, so guard with hasVelocity when
        /// presence is uncertain.
        /// </summary>
        public void RemoveVelocity()
        {
            RemoveComponent(ServerComponentsLookup.Velocity);
        }
    }
    
    public partial class ServerEntity 
    {
        /// <summary>
        /// Same access pattern as velocity: the cast succeeds only when the slot holds a
        /// ViewDirectionComponent, and hasViewDirection must be true before reading.
        /// </summary>
        public ViewDirectionComponent viewDirection => (ViewDirectionComponent) GetComponent(ServerComponentsLookup.ViewDirection);
        public bool hasViewDirection => HasComponent(ServerComponentsLookup.ViewDirection);

        /// <summary>
        /// Stores the vector as given; the code does not normalise it or check it for zero length.
        /// </summary>
        public void AddViewDirection(UnityEngine.Vector3 newValue)
        {
            var index = ServerComponentsLookup.ViewDirection;
            var component = (ViewDirectionComponent) CreateComponent(index, typeof(ViewDirectionComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// For example, turning from (1,0,0) to (0,0,1) builds a new component holding (0,0,1) and
        /// swaps it in, so observers of view direction see one replace event.
        /// </summary>
        public void ReplaceViewDirection(UnityEngine.Vector3 newValue)
        {
            var index = ServerComponentsLookup.ViewDirection;
            var component = (ViewDirectionComponent) CreateComponent(index, typeof(ViewDirectionComponent));
            component.value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveViewDirection()
        {
            RemoveComponent(ServerComponentsLookup.ViewDirection);
        }
    }

    public sealed partial class ServerEntity
    {
        /// <summary>
        /// Boolean view of the data-less VisibilityTrackAbility marker; reading is a presence test
        /// and writing adds or removes it.
        /// </summary>
        public bool isVisibilityTrackAbility
        {
            get => HasComponent(ServerComponentsLookup.VisibilityTrackAbility);
            set
            {
                // The early comparison makes repeated writes of the same value harmless and keeps
                // add and remove calls paired.
                if (value != isVisibilityTrackAbility)
                {
                    var index = ServerComponentsLookup.VisibilityTrackAbility;
                    if (value)
                    {
                        // Prefers a recycled instance from this slot's pool and only falls back to
                        // the visibilityTrackAbilityComponent member when the pool is empty.
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                ? componentPool.Pop()
                                : visibilityTrackAbilityComponent;
    
                        AddComponent(index, component);
                    }
                    else
                    {
                        RemoveComponent(index);
                    }
                }
            }
        }
    }
    
    public partial class ServerEntity 
    {
        /// <summary>
        /// Exposes the burst component holding needShoot and frame; both are unsigned, so neither
        /// can be negative.
        /// </summary>
        public WeaponBurstSizeComponent weaponBurstSize => (WeaponBurstSizeComponent) GetComponent(ServerComponentsLookup.WeaponBurstSize);
        public bool hasWeaponBurstSize => HasComponent(ServerComponentsLookup.WeaponBurstSize);

        /// <summary>
        /// Both values are copied into the component unchecked; for example, AddWeaponBurstSize(3,
        /// 120) stores needShoot 3 and frame 120 exactly as passed.
        /// </summary>
        public void AddWeaponBurstSize(System.UInt32 newNeedShoot, System.UInt32 newFrame)
        {
            var index = ServerComponentsLookup.WeaponBurstSize;
            var component = (WeaponBurstSizeComponent) CreateComponent(index, typeof(WeaponBurstSizeComponent));
            component.needShoot = newNeedShoot;
            component.frame = newFrame;
            AddComponent(index, component);
        }

        /// <summary>
        /// Each update writes both fields together, so a caller changing only needShoot must pass
        /// the current frame again to keep it.
        /// </summary>
        public void ReplaceWeaponBurstSize(System.UInt32 newNeedShoot, System.UInt32 newFrame)
        {
            var index = ServerComponentsLookup.WeaponBurstSize;
            var component = (WeaponBurstSizeComponent) CreateComponent(index, typeof(WeaponBurstSizeComponent));
            component.needShoot = newNeedShoot;
            component.frame = newFrame;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponBurstSize()
        {
            RemoveComponent(ServerComponentsLookup.WeaponBurstSize);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Reads the clip component; rounds is a uint, so a clip count is zero or more by type.
        /// </summary>
        public WeaponClipComponent weaponClip => (WeaponClipComponent) GetComponent(ServerComponentsLookup.WeaponClip);
        public bool hasWeaponClip => HasComponent(ServerComponentsLookup.WeaponClip);

        /// <summary>
        /// Fails if the entity already has a clip; ReplaceWeaponClip covers both first set and
        /// later updates.
        /// </summary>
        public void AddWeaponClip(System.UInt32 newRounds)
        {
            var index = ServerComponentsLookup.WeaponClip;
            var component = (WeaponClipComponent) CreateComponent(index, typeof(WeaponClipComponent));
            component.rounds = newRounds;
            AddComponent(index, component);
        }

        /// <summary>
        /// Any arithmetic on rounds happens before this call; for example, firing from 6 rounds
        /// means ReplaceWeaponClip(5), and subtracting from 0 as a uint would wrap around rather
        /// than go negative.
        /// </summary>
        public void ReplaceWeaponClip(System.UInt32 newRounds)
        {
            var index = ServerComponentsLookup.WeaponClip;
            var component = (WeaponClipComponent) CreateComponent(index, typeof(WeaponClipComponent));
            component.rounds = newRounds;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponClip()
        {
            RemoveComponent(ServerComponentsLookup.WeaponClip);
        }
    }

    public sealed partial class ServerEntity
    {
        /// <summary>
        /// Presence-based flag for the WeaponClipReloading marker; other code can test it as a bool
        /// instead of checking components.
        /// </summary>
        public bool isWeaponClipReloading
        {
            get => HasComponent(ServerComponentsLookup.WeaponClipReloading);
            set
            {
                // Only a real change of state touches the component slot, so toggling is
                // idempotent.
                if (value != isWeaponClipReloading)
                {
                    var index = ServerComponentsLookup.WeaponClipReloading;
                    if (value)
                    {
                        // Reuses a pooled instance when available, else the
                        // weaponClipReloadingComponent member.
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                ? componentPool.Pop()
                                : weaponClipReloadingComponent;
    
                        AddComponent(index, component);
                    }
                    else
                    {
                        RemoveComponent(index);
                    }
                }
            }
        }
    }
    
    public partial class ServerEntity 
    {
        /// <summary>
        /// Reads the weapon description component with its id, optional character id, level and
        /// perk levels; check hasWeapon first.
        /// </summary>
        public WeaponComponent weapon => (WeaponComponent) GetComponent(ServerComponentsLookup.Weapon);
        public bool hasWeapon => HasComponent(ServerComponentsLookup.Weapon);

        /// <summary>
        /// All four values go into the component as passed; the perk dictionary is stored by
        /// reference, not copied.
        /// </summary>
        public void AddWeapon(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId> newCharacterIdOpt, System.Int32 newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels)
        {
            var index = ServerComponentsLookup.Weapon;
            var component = (WeaponComponent) CreateComponent(index, typeof(WeaponComponent));
            component.id = newId;
            component.characterIdOpt = newCharacterIdOpt;
            component.level = newLevel;
            // Because only the reference is kept, edits to that dictionary made later through
            // another reference show up here without any replace notification.
            component.perksLevels = newPerksLevels;
            AddComponent(index, component);
        }

        /// <summary>
        /// Rewrites every field at once; to change only the level, pass the existing id, character
        /// id and perk map again alongside the new level.
        /// </summary>
        public void ReplaceWeapon(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId> newCharacterIdOpt, System.Int32 newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels)
        {
            var index = ServerComponentsLookup.Weapon;
            var component = (WeaponComponent) CreateComponent(index, typeof(WeaponComponent));
            component.id = newId;
            component.characterIdOpt = newCharacterIdOpt;
            component.level = newLevel;
            component.perksLevels = newPerksLevels;
            ReplaceComponent(index, component);
        }

        public void RemoveWeapon()
        {
            RemoveComponent(ServerComponentsLookup.Weapon);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Holds the weapon id, a damage value and an optional multiple-targets count side by side;
        /// check hasWeaponMetaDefinitions first.
        /// </summary>
        public WeaponMetaDefinitionsComponent weaponMetaDefinitions => (WeaponMetaDefinitionsComponent) GetComponent(ServerComponentsLookup.WeaponMetaDefinitions);
        public bool hasWeaponMetaDefinitions => HasComponent(ServerComponentsLookup.WeaponMetaDefinitions);

        /// <summary>
        /// damage is a signed int and is stored unchecked, so zero or negative values pass through
        /// as given.
        /// </summary>
        public void AddWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, System.Int32 newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets)
        {
            var index = ServerComponentsLookup.WeaponMetaDefinitions;
            var component = (WeaponMetaDefinitionsComponent) CreateComponent(index, typeof(WeaponMetaDefinitionsComponent));
            component.weaponId = newWeaponId;
            component.damage = newDamage;
            component.multipleTargets = newMultipleTargets;
            AddComponent(index, component);
        }

        /// <summary>
        /// Replace adds when the slot is empty, so this can also serve as the first write.
        /// </summary>
        public void ReplaceWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, System.Int32 newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets)
        {
            var index = ServerComponentsLookup.WeaponMetaDefinitions;
            var component = (WeaponMetaDefinitionsComponent) CreateComponent(index, typeof(WeaponMetaDefinitionsComponent));
            component.weaponId = newWeaponId;
            component.damage = newDamage;
            component.multipleTargets = newMultipleTargets;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponMetaDefinitions()
        {
            RemoveComponent(ServerComponentsLookup.WeaponMetaDefinitions);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Single-field component with a signed target count; no range is enforced here.
        /// </summary>
        public WeaponMultipleTargetsComponent weaponMultipleTargets => (WeaponMultipleTargetsComponent) GetComponent(ServerComponentsLookup.WeaponMultipleTargets);
        public bool hasWeaponMultipleTargets => HasComponent(ServerComponentsLookup.WeaponMultipleTargets);

        public void AddWeaponMultipleTargets(System.Int32 newTargetsCount)
        {
            var index = ServerComponentsLookup.WeaponMultipleTargets;
            var component = (WeaponMultipleTargetsComponent) CreateComponent(index, typeof(WeaponMultipleTargetsComponent));
            component.targetsCount = newTargetsCount;
            AddComponent(index, component);
        }

        /// <summary>
        /// For example, ReplaceWeaponMultipleTargets(2) leaves a component with targetsCount 2
        /// whether the entity had none, 1 or 5 before.
        /// </summary>
        public void ReplaceWeaponMultipleTargets(System.Int32 newTargetsCount)
        {
            var index = ServerComponentsLookup.WeaponMultipleTargets;
            var component = (WeaponMultipleTargetsComponent) CreateComponent(index, typeof(WeaponMultipleTargetsComponent));
            component.targetsCount = newTargetsCount;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponMultipleTargets()
        {
            RemoveComponent(ServerComponentsLookup.WeaponMultipleTargets);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Wraps one float value; it is stored without rounding or range checks.
        /// </summary>
        public WeaponShootingTimePointsComponent weaponShootingTimePoints => (WeaponShootingTimePointsComponent) GetComponent(ServerComponentsLookup.WeaponShootingTimePoints);
        public bool hasWeaponShootingTimePoints => HasComponent(ServerComponentsLookup.WeaponShootingTimePoints);

        public void AddWeaponShootingTimePoints(System.Single newValue)
        {
            var index = ServerComponentsLookup.WeaponShootingTimePoints;
            var component = (WeaponShootingTimePointsComponent) CreateComponent(index, typeof(WeaponShootingTimePointsComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        public void ReplaceWeaponShootingTimePoints(System.Single newValue)
        {
            var index = ServerComponentsLookup.WeaponShootingTimePoints;
            var component = (WeaponShootingTimePointsComponent) CreateComponent(index, typeof(WeaponShootingTimePointsComponent));
            component.value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponShootingTimePoints()
        {
            RemoveComponent(ServerComponentsLookup.WeaponShootingTimePoints);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Wraps one float timeout value; as with the other single-value components, read it only
        /// after hasWeaponTimeout is true.
        /// </summary>
        public WeaponTimeoutComponent weaponTimeout => (WeaponTimeoutComponent) GetComponent(ServerComponentsLookup.WeaponTimeout);
        public bool hasWeaponTimeout => HasComponent(ServerComponentsLookup.WeaponTimeout);

        public void AddWeaponTimeout(System.Single newValue)
        {
            var index = ServerComponentsLookup.WeaponTimeout;
            var component = (WeaponTimeoutComponent) CreateComponent(index, typeof(WeaponTimeoutComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// Replacing swaps in a new component, so a systematic countdown must call this each step
        /// rather than edit the old object's value.
        /// </summary>
        public void ReplaceWeaponTimeout(System.Single newValue)
        {
            var index = ServerComponentsLookup.WeaponTimeout;
            var component = (WeaponTimeoutComponent) CreateComponent(index, typeof(WeaponTimeoutComponent));
            component.value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveWeaponTimeout()
        {
            RemoveComponent(ServerComponentsLookup.WeaponTimeout);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Holds a zone population dictionary and a set of populated zone units, both as shared
        /// references.
        /// </summary>
        public ZoneBeholderComponent zoneBeholder => (ZoneBeholderComponent) GetComponent(ServerComponentsLookup.ZoneBeholder);
        public bool hasZoneBeholder => HasComponent(ServerComponentsLookup.ZoneBeholder);

        /// <summary>
        /// Neither collection is copied or checked for null; the entity keeps the caller's
        /// instances, so the caller and the entity share them afterwards.
        /// </summary>
        public void AddZoneBeholder(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneInstanceId, int> newZonePopulation, System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.DamageZoneBeholderUnit> newPopulatedZones)
        {
            var index = ServerComponentsLookup.ZoneBeholder;
            var component = (ZoneBeholderComponent) CreateComponent(index, typeof(ZoneBeholderComponent));
            component.zonePopulation = newZonePopulation;
            component.populatedZones = newPopulatedZones;
            AddComponent(index, component);
        }

        /// <summary>
        /// Passing the same collection objects again still raises a replace notification, which is
        /// the way to announce in-place edits made to them.
        /// </summary>
        public void ReplaceZoneBeholder(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneInstanceId, int> newZonePopulation, System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.DamageZoneBeholderUnit> newPopulatedZones)
        {
            var index = ServerComponentsLookup.ZoneBeholder;
            var component = (ZoneBeholderComponent) CreateComponent(index, typeof(ZoneBeholderComponent));
            component.zonePopulation = newZonePopulation;
            component.populatedZones = newPopulatedZones;
            ReplaceComponent(index, component);
        }

        public void RemoveZoneBeholder()
        {
            RemoveComponent(ServerComponentsLookup.ZoneBeholder);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Holds a set of owner ids of type CcgEntityId; duplicates are ruled out by the HashSet,
        /// not by this code.
        /// </summary>
        public ZoneOwnersComponent zoneOwners => (ZoneOwnersComponent) GetComponent(ServerComponentsLookup.ZoneOwners);
        public bool hasZoneOwners => HasComponent(ServerComponentsLookup.ZoneOwners);

        public void AddZoneOwners(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newIds)
        {
            var index = ServerComponentsLookup.ZoneOwners;
            var component = (ZoneOwnersComponent) CreateComponent(index, typeof(ZoneOwnersComponent));
            component.ids = newIds;
            AddComponent(index, component);
        }

        /// <summary>
        /// Stores the given set by reference; an empty set is kept as is and is not treated as
        /// removal.
        /// </summary>
        public void ReplaceZoneOwners(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newIds)
        {
            var index = ServerComponentsLookup.ZoneOwners;
            var component = (ZoneOwnersComponent) CreateComponent(index, typeof(ZoneOwnersComponent));
            component.ids = newIds;
            ReplaceComponent(index, component);
        }

        public void RemoveZoneOwners()
        {
            RemoveComponent(ServerComponentsLookup.ZoneOwners);
        }
    }

    public partial class ServerEntity 
    {
        /// <summary>
        /// Holds the population set for the zone; the set itself is the same object the caller
        /// passed in.
        /// </summary>
        public ZonePopulatedComponent zonePopulated => (ZonePopulatedComponent) GetComponent(ServerComponentsLookup.ZonePopulated);
        public bool hasZonePopulated => HasComponent(ServerComponentsLookup.ZonePopulated);

        public void AddZonePopulated(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newPopulation)
        {
            var index = ServerComponentsLookup.ZonePopulated;
            var component = (ZonePopulatedComponent) CreateComponent(index, typeof(ZonePopulatedComponent));
            component.population = newPopulation;
            AddComponent(index, component);
        }

        /// <summary>
        /// Swaps in a component pointing at the new set; the previous component object is handed
        /// back to the base entity, not reused here.
        /// </summary>
        public void ReplaceZonePopulated(System.Collections.Generic.HashSet<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId> newPopulation)
        {
            var index = ServerComponentsLookup.ZonePopulated;
            var component = (ZonePopulatedComponent) CreateComponent(index, typeof(ZonePopulatedComponent));
            component.population = newPopulation;
            ReplaceComponent(index, component);
        }

        /// <summary>
        /// Fails when the component is absent, so check hasZonePopulated first if removal may
        /// repeat.
        /// </summary>
        public void RemoveZonePopulated()
        {
            RemoveComponent(ServerComponentsLookup.ZonePopulated);
        }
    }
