/*
 * Gives ClientEntity typed access to Entitas component slots indexed by ClientComponentsLookup
 * constants. The slots cover transferred time, transport mode, travolator zones, turrets,
 * replicated value fields, ultra shield, sound timers, vehicles, velocity and vfx. Most data
 * components follow one pattern: a getter casts whatever sits in the slot, a has-property tests
 * the slot, and Add or Replace fill a pooled instance from CreateComponent before handing it to
 * AddComponent or ReplaceComponent. Remove simply clears the slot. One data-free component is
 * exposed as a bool whose setter adds or removes it. All state lives in the entity's own component
 * array, so these members share nothing beyond that array and its per-index pools.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles;

public sealed partial class ClientEntity
{
    /// <summary>
    /// In Entitas, AddComponent raises an error if the entity already holds a component at this
    /// index, so call this only when hasTransferredTime is false and use ReplaceTransferredTime
    /// otherwise. The float is stored unchanged: AddTransferredTime(0.25f) leaves component.seconds
    /// equal to 0.25f.
    /// </summary>
    public void AddTransferredTime(System.Single newSeconds)
    {
        // The lookup constant is the slot position in the entity's component array, and the same
        // index selects the pool that CreateComponent draws from.
        var index = ClientComponentsLookup.TransferredTime;
        // CreateComponent hands back a pooled instance when the pool for this index has one,
        // otherwise a new one. A reused instance still holds the values from its last use, which
        // is why every field is written before the component is attached.
        var component = (TransferredTimeComponent)CreateComponent(index, typeof(TransferredTimeComponent));
        component.seconds = newSeconds;
        // Attaching comes last so that any listener reacting to the add already sees the final
        // seconds value.
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not the slot is filled. Entitas adds the component when it is absent;
    /// otherwise it swaps in the new instance, returns the previous one to the pool and raises a
    /// replaced event. A fresh instance is built each time instead of editing the current one.
    /// </summary>
    public void ReplaceTransferredTime(System.Single newSeconds)
    {
        var index = ClientComponentsLookup.TransferredTime;
        var component = (TransferredTimeComponent)CreateComponent(index, typeof(TransferredTimeComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas raises an error when the slot is empty, so check first if the component may be
    /// missing. The removed instance goes back to the pool for later CreateComponent calls.
    /// </summary>
    public void RemoveTransferredTime()
    {
        RemoveComponent(ClientComponentsLookup.TransferredTime);
    }

    /// <summary>
    /// GetComponent raises an error in Entitas when nothing is stored at the index, so read this
    /// only after hasTransportModeAbility returns true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent transportModeAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)GetComponent(ClientComponentsLookup.TransportModeAbility); } }
    public bool hasTransportModeAbility { get { return HasComponent(ClientComponentsLookup.TransportModeAbility); } }

    /// <summary>
    /// All three parameters share the type FloatField and are assigned in order: duration,
    /// damageReduction, radius. Passing two of them in swapped positions still compiles and stores
    /// each value in the wrong field.
    /// </summary>
    public void AddTransportModeAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageReduction, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRadius)
    {
        var index = ClientComponentsLookup.TransportModeAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent));
        component.duration = newDuration;
        component.damageReduction = newDamageReduction;
        component.radius = newRadius;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same field order as AddTransportModeAbility. When the slot is already filled, the previous
    /// component is pooled, and the entity keeps only the instance built here.
    /// </summary>
    public void ReplaceTransportModeAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageReduction, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRadius)
    {
        var index = ClientComponentsLookup.TransportModeAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent));
        component.duration = newDuration;
        component.damageReduction = newDamageReduction;
        component.radius = newRadius;
        ReplaceComponent(index, component);
    }

    public void RemoveTransportModeAbility()
    {
        RemoveComponent(ClientComponentsLookup.TransportModeAbility);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent transportModeAbilityStopped { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent)GetComponent(ClientComponentsLookup.TransportModeAbilityStopped); } }
    public bool hasTransportModeAbilityStopped { get { return HasComponent(ClientComponentsLookup.TransportModeAbilityStopped); } }

    /// <summary>
    /// activationNumber is an unsigned 32-bit value stored as given. Any uint, from 0 up to
    /// 4294967295, is accepted without checks.
    /// </summary>
    public void AddTransportModeAbilityStopped(System.UInt32 newActivationNumber)
    {
        var index = ClientComponentsLookup.TransportModeAbilityStopped;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent));
        component.activationNumber = newActivationNumber;
        AddComponent(index, component);
    }

    /// <summary>
    /// Calling this with the number already stored still produces a new instance and a replaced
    /// event. The current component is attached to the entity rather than sitting in the pool, so
    /// the two instances always differ.
    /// </summary>
    public void ReplaceTransportModeAbilityStopped(System.UInt32 newActivationNumber)
    {
        var index = ClientComponentsLookup.TransportModeAbilityStopped;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent));
        component.activationNumber = newActivationNumber;
        ReplaceComponent(index, component);
    }

    public void RemoveTransportModeAbilityStopped()
    {
        RemoveComponent(ClientComponentsLookup.TransportModeAbilityStopped);
    }

    /// <summary>
    /// Returns the component whose zoneView refers to a TravolatorZone object. Check
    /// hasTravolatorZone first, since a missing slot raises an error.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent travolatorZone { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent)GetComponent(ClientComponentsLookup.TravolatorZone); } }
    public bool hasTravolatorZone { get { return HasComponent(ClientComponentsLookup.TravolatorZone); } }

    /// <summary>
    /// zoneView receives the reference passed in, so the component and the caller point at the same
    /// TravolatorZone object rather than a copy.
    /// </summary>
    public void AddTravolatorZone(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZone newZoneView)
    {
        var index = ClientComponentsLookup.TravolatorZone;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent));
        component.zoneView = newZoneView;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing swaps only the component wrapper; the previous zoneView object itself is not
    /// touched here.
    /// </summary>
    public void ReplaceTravolatorZone(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZone newZoneView)
    {
        var index = ClientComponentsLookup.TravolatorZone;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent));
        component.zoneView = newZoneView;
        ReplaceComponent(index, component);
    }

    public void RemoveTravolatorZone()
    {
        RemoveComponent(ClientComponentsLookup.TravolatorZone);
    }

    /// <summary>
    /// The turret component carries a single assetName string.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent turret { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent)GetComponent(ClientComponentsLookup.Turret); } }
    public bool hasTurret { get { return HasComponent(ClientComponentsLookup.Turret); } }

    /// <summary>
    /// assetName is stored exactly as passed, including null or empty strings. Nothing here checks
    /// it.
    /// </summary>
    public void AddTurret(System.String newAssetName)
    {
        var index = ClientComponentsLookup.Turret;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent));
        component.assetName = newAssetName;
        AddComponent(index, component);
    }

    public void ReplaceTurret(System.String newAssetName)
    {
        var index = ClientComponentsLookup.Turret;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent));
        component.assetName = newAssetName;
        ReplaceComponent(index, component);
    }

    public void RemoveTurret()
    {
        RemoveComponent(ClientComponentsLookup.Turret);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent turretSpawner { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent)GetComponent(ClientComponentsLookup.TurretSpawner); } }
    public bool hasTurretSpawner { get { return HasComponent(ClientComponentsLookup.TurretSpawner); } }

    /// <summary>
    /// The two arrays are stored by reference, so later writes into them by the caller show through
    /// component.weapons and component.damages. Their lengths are not compared here: for example,
    /// three weapon names with two damage values are stored as they are.
    /// </summary>
    public void AddTurretSpawner(System.String[] newWeapons, System.UInt32[] newDamages)
    {
        var index = ClientComponentsLookup.TurretSpawner;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent));
        component.weapons = newWeapons;
        component.damages = newDamages;
        AddComponent(index, component);
    }

    /// <summary>
    /// A pooled instance may still point at arrays from an earlier use until these two assignments
    /// overwrite both references.
    /// </summary>
    public void ReplaceTurretSpawner(System.String[] newWeapons, System.UInt32[] newDamages)
    {
        var index = ClientComponentsLookup.TurretSpawner;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent));
        component.weapons = newWeapons;
        component.damages = newDamages;
        ReplaceComponent(index, component);
    }

    public void RemoveTurretSpawner()
    {
        RemoveComponent(ClientComponentsLookup.TurretSpawner);
    }

    /// <summary>
    /// The component is stored at index 250.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField uintField { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField)GetComponent(ClientComponentsLookup.UintField); } }
    /// <summary>
    /// Tests the same slot that the uintField getter above reads.
    /// </summary>
    public bool hasUintField { get { return HasComponent(ClientComponentsLookup.UintField); } }

    /// <summary>
    /// Wraps one uint in the UintField component, stored unchanged.
    /// </summary>
    public void AddUintField(System.UInt32 newValue)
    {
        var index = ClientComponentsLookup.UintField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a fresh UintField even when the value is unchanged, so a replace event still fires,
    /// as it does for the other Replace methods.
    /// </summary>
    public void ReplaceUintField(System.UInt32 newValue)
    {
        var index = ClientComponentsLookup.UintField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveUintField()
    {
        RemoveComponent(ClientComponentsLookup.UintField);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent ultraShieldAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)GetComponent(ClientComponentsLookup.UltraShieldAbility); } }
    public bool hasUltraShieldAbility { get { return HasComponent(ClientComponentsLookup.UltraShieldAbility); } }

    /// <summary>
    /// duration and cooldown are both FloatField and are assigned in that order. Swapping the
    /// arguments compiles without complaint.
    /// </summary>
    public void AddUltraShieldAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown)
    {
        var index = ClientComponentsLookup.UltraShieldAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        AddComponent(index, component);
    }

    /// <summary>
    /// Keeps the same argument order as AddUltraShieldAbility. Replacement pools the old instance.
    /// </summary>
    public void ReplaceUltraShieldAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown)
    {
        var index = ClientComponentsLookup.UltraShieldAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        ReplaceComponent(index, component);
    }

    public void RemoveUltraShieldAbility()
    {
        RemoveComponent(ClientComponentsLookup.UltraShieldAbility);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent ultraShieldClientSpawnRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent)GetComponent(ClientComponentsLookup.UltraShieldClientSpawnRequest); } }
    public bool hasUltraShieldClientSpawnRequest { get { return HasComponent(ClientComponentsLookup.UltraShieldClientSpawnRequest); } }

    /// <summary>
    /// abilityEntityId is a CcgEntityId value written into the component; no lookup or existence
    /// check for that id happens here.
    /// </summary>
    public void AddUltraShieldClientSpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId)
    {
        var index = ClientComponentsLookup.UltraShieldClientSpawnRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        AddComponent(index, component);
    }

    public void ReplaceUltraShieldClientSpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId)
    {
        var index = ClientComponentsLookup.UltraShieldClientSpawnRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    public void RemoveUltraShieldClientSpawnRequest()
    {
        RemoveComponent(ClientComponentsLookup.UltraShieldClientSpawnRequest);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent unregisterSoundTimer { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent)GetComponent(ClientComponentsLookup.UnregisterSoundTimer); } }
    public bool hasUnregisterSoundTimer { get { return HasComponent(ClientComponentsLookup.UnregisterSoundTimer); } }

    /// <summary>
    /// timer holds the float as passed and target holds the GameObject reference as passed. Neither
    /// is validated, so a null target is stored as null.
    /// </summary>
    public void AddUnregisterSoundTimer(System.Single newTimer, UnityEngine.GameObject newTarget)
    {
        var index = ClientComponentsLookup.UnregisterSoundTimer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent));
        component.timer = newTimer;
        component.target = newTarget;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both fields are set before ReplaceComponent, so a replaced event never carries a half-filled
    /// component.
    /// </summary>
    public void ReplaceUnregisterSoundTimer(System.Single newTimer, UnityEngine.GameObject newTarget)
    {
        var index = ClientComponentsLookup.UnregisterSoundTimer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent));
        component.timer = newTimer;
        component.target = newTarget;
        ReplaceComponent(index, component);
    }

    public void RemoveUnregisterSoundTimer()
    {
        RemoveComponent(ClientComponentsLookup.UnregisterSoundTimer);
    }

    /// <summary>
    /// Presence of the component is the whole value: true means the slot is filled, false means it
    /// is empty. No data is stored.
    /// </summary>
    public bool isUseHealthRegenerationActivateBorder
    {
        get { return HasComponent(ClientComponentsLookup.UseHealthRegenerationActivateBorder); }
        set
        {
            // Setting the value the entity already has does nothing. Without this guard, setting
            // true twice would call AddComponent on a filled slot, and setting false twice would
            // call RemoveComponent on an empty one.
            if (value != isUseHealthRegenerationActivateBorder)
            {
                var index = ClientComponentsLookup.UseHealthRegenerationActivateBorder;

                if (value)
                {
                    // The pool for this index is checked directly instead of calling
                    // CreateComponent. A pooled instance is popped when one exists, for example
                    // after an earlier removal; otherwise
                    // useHealthRegenerationActivateBorderComponent is attached.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : useHealthRegenerationActivateBorderComponent;

                    AddComponent(index, component);
                }
                else
                {
                    // Removal runs only when value is false and, given the guard, only when the
                    // component is present.
                    RemoveComponent(index);
                }
            }
        }
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field vector2Field { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field)GetComponent(ClientComponentsLookup.Vector2Field); } }
    public bool hasVector2Field { get { return HasComponent(ClientComponentsLookup.Vector2Field); } }

    /// <summary>
    /// UnityEngine.Vector2 is a struct, so the component receives its own copy of x and y; changing
    /// the caller's variable afterwards does not change the stored value.
    /// </summary>
    public void AddVector2Field(UnityEngine.Vector2 newValue)
    {
        var index = ClientComponentsLookup.Vector2Field;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// A new Vector2Field instance is attached even if newValue equals the current value.
    /// </summary>
    public void ReplaceVector2Field(UnityEngine.Vector2 newValue)
    {
        var index = ClientComponentsLookup.Vector2Field;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVector2Field()
    {
        RemoveComponent(ClientComponentsLookup.Vector2Field);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field vector3Field { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field)GetComponent(ClientComponentsLookup.Vector3Field); } }
    public bool hasVector3Field { get { return HasComponent(ClientComponentsLookup.Vector3Field); } }

    /// <summary>
    /// Vector3 is also a struct and is copied into component.value. For example, passing (1, 2, 3)
    /// stores exactly those three floats.
    /// </summary>
    public void AddVector3Field(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.Vector3Field;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceVector3Field(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.Vector3Field;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVector3Field()
    {
        RemoveComponent(ClientComponentsLookup.Vector3Field);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent vehicleTargetSpeed { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent)GetComponent(ClientComponentsLookup.VehicleTargetSpeed); } }
    public bool hasVehicleTargetSpeed { get { return HasComponent(ClientComponentsLookup.VehicleTargetSpeed); } }

    public void AddVehicleTargetSpeed(System.Single newValue)
    {
        var index = ClientComponentsLookup.VehicleTargetSpeed;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent));
        // This component names its field Value with a capital V, unlike the lowercase value used
        // by the replicated field components.
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// The target speed float is stored as given; the sign and range are left to whatever reads it.
    /// </summary>
    public void ReplaceVehicleTargetSpeed(System.Single newValue)
    {
        var index = ClientComponentsLookup.VehicleTargetSpeed;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVehicleTargetSpeed()
    {
        RemoveComponent(ClientComponentsLookup.VehicleTargetSpeed);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent vehicleWheelsSteerAngle { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent)GetComponent(ClientComponentsLookup.VehicleWheelsSteerAngle); } }
    public bool hasVehicleWheelsSteerAngle { get { return HasComponent(ClientComponentsLookup.VehicleWheelsSteerAngle); } }

    /// <summary>
    /// Stores the steer angle float unchanged. No unit conversion or clamping happens here.
    /// </summary>
    public void AddVehicleWheelsSteerAngle(System.Single newValue)
    {
        var index = ClientComponentsLookup.VehicleWheelsSteerAngle;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceVehicleWheelsSteerAngle(System.Single newValue)
    {
        var index = ClientComponentsLookup.VehicleWheelsSteerAngle;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVehicleWheelsSteerAngle()
    {
        RemoveComponent(ClientComponentsLookup.VehicleWheelsSteerAngle);
    }

    /// <summary>
    /// Reading velocity with no component present raises an error in Entitas, so guard with
    /// hasVelocity.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent velocity { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent)GetComponent(ClientComponentsLookup.Velocity); } }
    public bool hasVelocity { get { return HasComponent(ClientComponentsLookup.Velocity); } }

    /// <summary>
    /// The Vector3 is copied into component.value, so the caller keeps no link to the stored
    /// velocity.
    /// </summary>
    public void AddVelocity(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.Velocity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceVelocity adds the component when it is absent, so it can also be used for the first
    /// assignment.
    /// </summary>
    public void ReplaceVelocity(UnityEngine.Vector3 newValue)
    {
        var index = ClientComponentsLookup.Velocity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveVelocity()
    {
        RemoveComponent(ClientComponentsLookup.Velocity);
    }

    /// <summary>
    /// Like the other getters, this casts the stored component and raises an error when the slot is
    /// empty, so check hasVfx first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects.VfxComponent vfx { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects.VfxComponent)GetComponent(ClientComponentsLookup.Vfx); } }
    public bool hasVfx { get { return HasComponent(ClientComponentsLookup.Vfx); } }
}
