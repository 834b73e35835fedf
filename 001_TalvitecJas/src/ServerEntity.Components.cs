/*
 * Gives ServerEntity typed access to a group of components, each kept in the entity under a fixed
 * slot index from ServerComponentsLookup. Value components share one pattern. A getter casts the
 * stored IComponent back to its concrete type, and a has-property tests the slot. Add and Replace
 * get an instance through CreateComponent, fill its fields from the arguments, and pass it to
 * AddComponent or ReplaceComponent; Remove clears the slot. Flag components carry no data and
 * appear as bool properties whose setters add or remove them. All state lives in the Entitas
 * entity's component array, so the lookup index is the only link between a slot and its type.
 */
using System;
using System.Collections.Generic;
using Entitas;

// ReSharper disable once CheckNamespace
public sealed partial class ServerEntity {

    /// <summary>
    /// Entitas' GetComponent throws rather than returning null when the slot is empty, so test
    /// hasDotEffectSettings before reading this when presence is not certain.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent dotEffectSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent)GetComponent(ServerComponentsLookup.DotEffectSettings); } }
    /// <summary>
    /// True exactly when the DotEffectSettings slot is filled; both the getter and
    /// RemoveDotEffectSettings need it to be true to succeed.
    /// </summary>
    public bool hasDotEffectSettings { get { return HasComponent(ServerComponentsLookup.DotEffectSettings); } }

    /// <summary>
    /// The entity must not already hold DotEffectSettings, because Entitas' AddComponent throws on
    /// an occupied slot; use ReplaceDotEffectSettings when it may already be present.
    /// </summary>
    public void AddDotEffectSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var index = ServerComponentsLookup.DotEffectSettings;
        // CreateComponent pops an instance from this slot's pool when one is available and
        // constructs one of the given type otherwise, so a reused object can still hold old values
        // until the assignment below overwrites them.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent));
        component.settings = newSettings;
        // Attaching only after the field is set means any group or reactive system notified by
        // AddComponent sees the finished value.
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not the slot is filled, since Entitas' ReplaceComponent adds when absent
    /// and swaps when present. A fresh instance is filled instead of editing the current one in
    /// place, so Entitas registers the change as a replacement and raises its replace notification.
    /// </summary>
    public void ReplaceDotEffectSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var index = ServerComponentsLookup.DotEffectSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent));
        component.settings = newSettings;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws when removing a component the entity lacks, so check hasDotEffectSettings
    /// first when the slot may be empty.
    /// </summary>
    public void RemoveDotEffectSettings() {
        RemoveComponent(ServerComponentsLookup.DotEffectSettings);
    }

    /// <summary>
    /// Same rule as the other getters: reading an empty slot throws, so pair this with
    /// hasDropItemAbilityActivationParameters.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent dropItemAbilityActivationParameters { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent)GetComponent(ServerComponentsLookup.DropItemAbilityActivationParameters); } }
    public bool hasDropItemAbilityActivationParameters { get { return HasComponent(ServerComponentsLookup.DropItemAbilityActivationParameters); } }

    /// <summary>
    /// Seven values are copied field by field. Several parameters share a type, newPosition and
    /// newDirection are both Vector3Field and newLifeTime and newSpawnDelay are both FloatField, so
    /// swapping them at a call site still compiles and silently stores the wrong values.
    /// </summary>
    public void AddDropItemAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.DropItemAbilityActivationParameters;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        // Added only after all seven fields are assigned, so observers never see a partly filled
        // component.
        AddComponent(index, component);
    }

    /// <summary>
    /// The component is rebuilt, not patched: to change only newSpawnDelay, read the other six
    /// values from dropItemAbilityActivationParameters and pass them again, or they are replaced by
    /// whatever the caller supplies.
    /// </summary>
    public void ReplaceDropItemAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.DropItemAbilityActivationParameters;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas if the slot is already empty; guard with
    /// hasDropItemAbilityActivationParameters.
    /// </summary>
    public void RemoveDropItemAbilityActivationParameters() {
        RemoveComponent(ServerComponentsLookup.DropItemAbilityActivationParameters);
    }

    /// <summary>
    /// Holds only an asset name; like the other getters it throws when hasDropItem is false.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent dropItem { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent)GetComponent(ServerComponentsLookup.DropItem); } }
    public bool hasDropItem { get { return HasComponent(ServerComponentsLookup.DropItem); } }

    /// <summary>
    /// Fails on an entity that already has DropItem; ReplaceDropItem is the form that tolerates
    /// either state.
    /// </summary>
    public void AddDropItem(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName) {
        var index = ServerComponentsLookup.DropItem;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent));
        component.assetName = newAssetName;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new instance carrying only newAssetName and swaps it in, adding it if the slot was
    /// empty.
    /// </summary>
    public void ReplaceDropItem(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName) {
        var index = ServerComponentsLookup.DropItem;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent));
        component.assetName = newAssetName;
        ReplaceComponent(index, component);
    }

    public void RemoveDropItem() {
        RemoveComponent(ServerComponentsLookup.DropItem);
    }

    /// <summary>
    /// Read hasDropItemTurretAbilityActivationParameters first, since an empty slot makes this
    /// getter throw.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent dropItemTurretAbilityActivationParameters { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent)GetComponent(ServerComponentsLookup.DropItemTurretAbilityActivationParameters); } }
    public bool hasDropItemTurretAbilityActivationParameters { get { return HasComponent(ServerComponentsLookup.DropItemTurretAbilityActivationParameters); } }

    /// <summary>
    /// Eight values are copied in declaration order. As with the plain drop item parameters,
    /// newPosition and newDirection share Vector3Field and newLifeTime and newSpawnDelay share
    /// FloatField, so argument order is the only thing keeping them apart.
    /// </summary>
    public void AddDropItemTurretAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings newWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint newWeaponDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.DropItemTurretAbilityActivationParameters;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        // The two list-typed fields are assigned as passed; this method makes no check that
        // newWeaponId and newWeaponDamage relate to each other.
        component.weaponId = newWeaponId;
        component.weaponDamage = newWeaponDamage;
        component.spawnDelay = newSpawnDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Every field is overwritten, so a caller changing one value must resupply the other seven
    /// from the current component.
    /// </summary>
    public void ReplaceDropItemTurretAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings newWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint newWeaponDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.DropItemTurretAbilityActivationParameters;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.weaponId = newWeaponId;
        component.weaponDamage = newWeaponDamage;
        component.spawnDelay = newSpawnDelay;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing an absent component throws, so guard with the matching has-property when unsure.
    /// </summary>
    public void RemoveDropItemTurretAbilityActivationParameters() {
        RemoveComponent(ServerComponentsLookup.DropItemTurretAbilityActivationParameters);
    }

    /// <summary>
    /// Returns the component whose settingsBuffer is a raw byte list; it throws when the slot is
    /// empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent dropItemTurretAbilitySettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent)GetComponent(ServerComponentsLookup.DropItemTurretAbilitySettings); } }
    public bool hasDropItemTurretAbilitySettings { get { return HasComponent(ServerComponentsLookup.DropItemTurretAbilitySettings); } }

    /// <summary>
    /// The caller's List&lt;byte&gt; is stored by reference, not copied, so later edits to that
    /// list show through dropItemTurretAbilitySettings.settingsBuffer. Pass a separate list if the
    /// caller keeps changing its own.
    /// </summary>
    public void AddDropItemTurretAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.DropItemTurretAbilitySettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call wraps the list in a newly created component, so ReplaceComponent sees a different
    /// instance and raises its replace notification even when the same list object is passed again.
    /// </summary>
    public void ReplaceDropItemTurretAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.DropItemTurretAbilitySettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        ReplaceComponent(index, component);
    }

    public void RemoveDropItemTurretAbilitySettings() {
        RemoveComponent(ServerComponentsLookup.DropItemTurretAbilitySettings);
    }

    /// <summary>
    /// Same byte-buffer shape as the turret settings, kept in its own slot so the two can coexist
    /// on one entity.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent dropItemWallShieldAbilitySettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent)GetComponent(ServerComponentsLookup.DropItemWallShieldAbilitySettings); } }
    public bool hasDropItemWallShieldAbilitySettings { get { return HasComponent(ServerComponentsLookup.DropItemWallShieldAbilitySettings); } }

    /// <summary>
    /// Keeps the passed list by reference; precondition is an empty
    /// DropItemWallShieldAbilitySettings slot.
    /// </summary>
    public void AddDropItemWallShieldAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.DropItemWallShieldAbilitySettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the wall shield settings, holding the given list by reference as Add does.
    /// </summary>
    public void ReplaceDropItemWallShieldAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.DropItemWallShieldAbilitySettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        ReplaceComponent(index, component);
    }

    public void RemoveDropItemWallShieldAbilitySettings() {
        RemoveComponent(ServerComponentsLookup.DropItemWallShieldAbilitySettings);
    }

    /// <summary>
    /// A marker with no fields, so its presence is the whole value and it is exposed as a bool
    /// rather than a getter with Add and Remove.
    /// </summary>
    public bool isDropTeam {
        get { return HasComponent(ServerComponentsLookup.DropTeam); }
        set {
            // Comparing with the current state first makes repeated sets no-ops. Without it,
            // setting true twice would call AddComponent on a filled slot, and setting false twice
            // would call RemoveComponent on an empty one, and Entitas throws in both cases.
            if (value != isDropTeam) {
                var index = ServerComponentsLookup.DropTeam;
                if (value) {
                    // Pooled instances from earlier removals are preferred so toggling the flag
                    // does not create objects.
                    var componentPool = GetComponentPool(index);
                    // If the pool is empty it falls back to dropTeamComponent instead of calling
                    // CreateComponent, since a marker with no fields needs no fresh state.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dropTeamComponent;

                    AddComponent(index, component);
                } else {
                    // Clearing the flag removes the marker from its slot, after which the getter
                    // reports false.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds a character value and a weapons list; the getter throws when hasDropTeamMember is
    /// false.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent dropTeamMember { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)GetComponent(ServerComponentsLookup.DropTeamMember); } }
    public bool hasDropTeamMember { get { return HasComponent(ServerComponentsLookup.DropTeamMember); } }

    /// <summary>
    /// newWeapons is stored by reference, so the component and the caller share one list and
    /// changes through either are seen by both.
    /// </summary>
    public void AddDropTeamMember(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberCharacter newCharacter, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberWeapon> newWeapons) {
        var index = ServerComponentsLookup.DropTeamMember;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent));
        component.character = newCharacter;
        component.weapons = newWeapons;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a new component holding the given character and list, or adds one if the slot was
    /// empty.
    /// </summary>
    public void ReplaceDropTeamMember(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberCharacter newCharacter, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberWeapon> newWeapons) {
        var index = ServerComponentsLookup.DropTeamMember;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent));
        component.character = newCharacter;
        component.weapons = newWeapons;
        ReplaceComponent(index, component);
    }

    public void RemoveDropTeamMember() {
        RemoveComponent(ServerComponentsLookup.DropTeamMember);
    }

    /// <summary>
    /// Another data-less marker handled like isDropTeam: the bool is just whether the
    /// DropTeamSlotBlocked slot is filled.
    /// </summary>
    public bool isDropTeamSlotBlocked {
        get { return HasComponent(ServerComponentsLookup.DropTeamSlotBlocked); }
        set {
            // The same-value guard keeps the setter from adding to a filled slot or removing from
            // an empty one.
            if (value != isDropTeamSlotBlocked) {
                var index = ServerComponentsLookup.DropTeamSlotBlocked;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Reuses a pooled marker when one exists, otherwise
                    // dropTeamSlotBlockedComponent.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dropTeamSlotBlockedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Carries a single uint in value; check hasDropTeamSlot before reading, since an empty slot
    /// throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent dropTeamSlot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)GetComponent(ServerComponentsLookup.DropTeamSlot); } }
    public bool hasDropTeamSlot { get { return HasComponent(ServerComponentsLookup.DropTeamSlot); } }

    /// <summary>
    /// Any uint is accepted as given, including 0; this method applies no range check.
    /// </summary>
    public void AddDropTeamSlot(uint newValue) {
        var index = ServerComponentsLookup.DropTeamSlot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this rather than AddDropTeamSlot when moving an entity that may already have a slot; Add
    /// would throw in that case.
    /// </summary>
    public void ReplaceDropTeamSlot(uint newValue) {
        var index = ServerComponentsLookup.DropTeamSlot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDropTeamSlot() {
        RemoveComponent(ServerComponentsLookup.DropTeamSlot);
    }

    /// <summary>
    /// Reading without hasDynamicEnvironment being true throws, as with every getter here.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent dynamicEnvironment { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)GetComponent(ServerComponentsLookup.DynamicEnvironment); } }
    public bool hasDynamicEnvironment { get { return HasComponent(ServerComponentsLookup.DynamicEnvironment); } }

    /// <summary>
    /// Stores newId, newTimeScale and newActiveOnStart exactly as passed; a null id or a zero or
    /// negative time scale is not rejected here.
    /// </summary>
    public void AddDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = ServerComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        AddComponent(index, component);
    }

    /// <summary>
    /// All three values are rewritten, so keep the current id and activeOnStart when only the time
    /// scale changes.
    /// </summary>
    public void ReplaceDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = ServerComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        ReplaceComponent(index, component);
    }

    public void RemoveDynamicEnvironment() {
        RemoveComponent(ServerComponentsLookup.DynamicEnvironment);
    }

    /// <summary>
    /// Links this entity to another by CcgEntityId with a position offset; throws when the slot is
    /// empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent dynamicEnvironmentLink { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)GetComponent(ServerComponentsLookup.DynamicEnvironmentLink); } }
    public bool hasDynamicEnvironmentLink { get { return HasComponent(ServerComponentsLookup.DynamicEnvironmentLink); } }

    /// <summary>
    /// UnityEngine.Vector3 is a struct, so newOffset is copied and later changes to the caller's
    /// variable do not reach the component.
    /// </summary>
    public void AddDynamicEnvironmentLink(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDynamicObjectId, UnityEngine.Vector3 newOffset) {
        var index = ServerComponentsLookup.DynamicEnvironmentLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent));
        component.dynamicObjectId = newDynamicObjectId;
        component.offset = newOffset;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing swaps in a component with both the target id and the offset from the arguments;
    /// neither is carried over from the previous link.
    /// </summary>
    public void ReplaceDynamicEnvironmentLink(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDynamicObjectId, UnityEngine.Vector3 newOffset) {
        var index = ServerComponentsLookup.DynamicEnvironmentLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent));
        component.dynamicObjectId = newDynamicObjectId;
        component.offset = newOffset;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Only this entity's link component is removed; the entity named by dynamicObjectId is not
    /// touched here.
    /// </summary>
    public void RemoveDynamicEnvironmentLink() {
        RemoveComponent(ServerComponentsLookup.DynamicEnvironmentLink);
    }

    /// <summary>
    /// Holds one float time value; the getter throws when hasDynamicEnvironmentObjectTime is false.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent dynamicEnvironmentObjectTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)GetComponent(ServerComponentsLookup.DynamicEnvironmentObjectTime); } }
    public bool hasDynamicEnvironmentObjectTime { get { return HasComponent(ServerComponentsLookup.DynamicEnvironmentObjectTime); } }

    /// <summary>
    /// Fails if the time component is already present, so it suits first attachment only.
    /// </summary>
    public void AddDynamicEnvironmentObjectTime(float newTime) {
        var index = ServerComponentsLookup.DynamicEnvironmentObjectTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent));
        component.time = newTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// For updating the time repeatedly this is the call to use, because
    /// AddDynamicEnvironmentObjectTime fails once the slot is filled; each call creates or reuses a
    /// pooled instance and swaps it in.
    /// </summary>
    public void ReplaceDynamicEnvironmentObjectTime(float newTime) {
        var index = ServerComponentsLookup.DynamicEnvironmentObjectTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent));
        component.time = newTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the entity has no time component, so guard with hasDynamicEnvironmentObjectTime
    /// where that is possible.
    /// </summary>
    public void RemoveDynamicEnvironmentObjectTime() {
        RemoveComponent(ServerComponentsLookup.DynamicEnvironmentObjectTime);
    }
}
