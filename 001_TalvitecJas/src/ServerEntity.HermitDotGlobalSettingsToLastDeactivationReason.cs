/*
 * Gives ServerEntity typed accessors for a run of Entitas components: hermit damage-over-time
 * settings, hit effects and hit accumulation, input, invader and invisibility data, item spawning,
 * kill statistics, and the last accepted damage, active state and deactivation reason. Every data
 * component follows one pattern. A property casts GetComponent at the component's
 * ServerComponentsLookup index, and a has-property calls HasComponent. Add and Replace fill an
 * instance from CreateComponent and pass it to AddComponent or ReplaceComponent, and Remove calls
 * RemoveComponent. The immortal, invisible and invulnerable flags are bool properties that add or
 * remove a component carrying no values, so all of this relies on the lookup indices matching the
 * context's component list.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using UnityEngine;

public sealed partial class ServerEntity : IHermitDotGlobalSettingsEntity { }

public sealed partial class ServerEntity
{
    /// <summary>
    /// CreateComponent may hand back a pooled instance that still holds values from an earlier use,
    /// so all six fields are assigned before the component is attached. Because ReplaceComponent
    /// adds the component when the entity lacks it, this method also works for the first assignment
    /// of the settings.
    /// </summary>
    public void ReplaceHermitDotGlobalSettings(FloatField newDamageAccumulationTimeoutSeconds, FloatField newInstantDamageDelaySeconds, ListOfFloat newInstantDamageCoefficients, FloatField newDotDurationSeconds, FloatField newDotTickDurationSeconds, FloatField newDotPercentFromInstanceDamage) {
        var index = ServerComponentsLookup.HermitDotGlobalSettings;
        var component = (HermitDotGlobalSettings)CreateComponent(index, typeof(HermitDotGlobalSettings));
        component.damageAccumulationTimeoutSeconds = newDamageAccumulationTimeoutSeconds;
        component.instantDamageDelaySeconds = newInstantDamageDelaySeconds;
        component.instantDamageCoefficients = newInstantDamageCoefficients;
        component.dotDurationSeconds = newDotDurationSeconds;
        component.dotTickDurationSeconds = newDotTickDurationSeconds;
        component.dotPercentFromInstanceDamage = newDotPercentFromInstanceDamage;
        // When the entity already holds a different instance, Entitas returns the old one to the
        // pool and raises a replaced event instead of an added event. Anything that keeps the old
        // instance after this call may see it reused.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas RemoveComponent throws when the entity lacks the component, so check
    /// hasHermitDotGlobalSettings first when presence is unsure.
    /// </summary>
    public void RemoveHermitDotGlobalSettings() {
        RemoveComponent(ServerComponentsLookup.HermitDotGlobalSettings);
    }

    /// <summary>
    /// The cast applies to whatever GetComponent returns, and Entitas throws if the component is
    /// absent, so read hasHermitDotWeaponSettings before this property.
    /// </summary>
    public HermitDotWeaponSettings hermitDotWeaponSettings => (HermitDotWeaponSettings)GetComponent(ServerComponentsLookup.HermitDotWeaponSettings);
    public bool hasHermitDotWeaponSettings => HasComponent(ServerComponentsLookup.HermitDotWeaponSettings);

    /// <summary>
    /// AddComponent throws if the entity already has this component. To overwrite the threshold on
    /// an entity that may already carry the settings, use ReplaceHermitDotWeaponSettings instead.
    /// </summary>
    public void AddHermitDotWeaponSettings(UintField newIncomingDamageAccumulationThreshold) {
        var index = ServerComponentsLookup.HermitDotWeaponSettings;
        var component = (HermitDotWeaponSettings)CreateComponent(index, typeof(HermitDotWeaponSettings));
        component.incomingDamageAccumulationThreshold = newIncomingDamageAccumulationThreshold;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a fresh component rather than editing the existing one in place, so a replaced event
    /// fires and any listeners on that event see the new threshold.
    /// </summary>
    public void ReplaceHermitDotWeaponSettings(UintField newIncomingDamageAccumulationThreshold) {
        var index = ServerComponentsLookup.HermitDotWeaponSettings;
        var component = (HermitDotWeaponSettings)CreateComponent(index, typeof(HermitDotWeaponSettings));
        component.incomingDamageAccumulationThreshold = newIncomingDamageAccumulationThreshold;
        ReplaceComponent(index, component);
    }

    public void RemoveHermitDotWeaponSettings() {
        RemoveComponent(ServerComponentsLookup.HermitDotWeaponSettings);
    }

    /// <summary>
    /// Reading this on an entity without the component throws in Entitas, so guard it with
    /// hasHitVfxFromServer.
    /// </summary>
    public HitVfxFromServerComponent hitVfxFromServer => (HitVfxFromServerComponent)GetComponent(ServerComponentsLookup.HitVfxFromServer);
    public bool hasHitVfxFromServer => HasComponent(ServerComponentsLookup.HitVfxFromServer);

    /// <summary>
    /// newName is stored as given. Nothing here rejects null or empty names, so any validation has
    /// to happen before this call.
    /// </summary>
    public void AddHitVfxFromServer(string newName) {
        var index = ServerComponentsLookup.HitVfxFromServer;
        var component = (HitVfxFromServerComponent)CreateComponent(index, typeof(HitVfxFromServerComponent));
        component.name = newName;
        AddComponent(index, component);
    }

    public void ReplaceHitVfxFromServer(string newName) {
        var index = ServerComponentsLookup.HitVfxFromServer;
        var component = (HitVfxFromServerComponent)CreateComponent(index, typeof(HitVfxFromServerComponent));
        component.name = newName;
        ReplaceComponent(index, component);
    }

    public void RemoveHitVfxFromServer() {
        RemoveComponent(ServerComponentsLookup.HitVfxFromServer);
    }

    public HitsAccumulatorComponent hitsAccumulator => (HitsAccumulatorComponent)GetComponent(ServerComponentsLookup.HitsAccumulator);
    public bool hasHitsAccumulator => HasComponent(ServerComponentsLookup.HitsAccumulator);

    /// <summary>
    /// Only the dictionary reference is stored, not a copy. Later edits made through the caller's
    /// reference change this component's hits without raising any replace event, so systems that
    /// react only to replacement will not notice them.
    /// </summary>
    public void AddHitsAccumulator(System.Collections.Generic.Dictionary<ClientHitKey, HitsAccumulatorComponent.HitsHolder> newHits) {
        var index = ServerComponentsLookup.HitsAccumulator;
        var component = (HitsAccumulatorComponent)CreateComponent(index, typeof(HitsAccumulatorComponent));
        component.hits = newHits;
        AddComponent(index, component);
    }

    /// <summary>
    /// Passing the same dictionary that is already stored still creates a new component instance.
    /// The previous instance goes back to the pool while both instances point at the same
    /// dictionary.
    /// </summary>
    public void ReplaceHitsAccumulator(System.Collections.Generic.Dictionary<ClientHitKey, HitsAccumulatorComponent.HitsHolder> newHits) {
        var index = ServerComponentsLookup.HitsAccumulator;
        var component = (HitsAccumulatorComponent)CreateComponent(index, typeof(HitsAccumulatorComponent));
        component.hits = newHits;
        ReplaceComponent(index, component);
    }

    public void RemoveHitsAccumulator() {
        RemoveComponent(ServerComponentsLookup.HitsAccumulator);
    }

    /// <summary>
    /// A flag component: the getter reports presence only, and the setter adds or removes the
    /// component, which carries no values.
    /// </summary>
    public bool isImmortal {
        get => HasComponent(ServerComponentsLookup.Immortal);
        set {
            // Acting only when the value changes avoids calling AddComponent on an entity that
            // already has the flag and RemoveComponent on one that lacks it, since Entitas throws
            // in both cases. Setting true twice is a no-op.
            if (value != isImmortal) {
                var index = ServerComponentsLookup.Immortal;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // If the pool has a spare instance it is reused. Otherwise immortalComponent
                    // is attached, and since no fields are set, any instance serves equally well.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : immortalComponent;

                    AddComponent(index, component);
                } else {
                    // Removal hands the instance to Entitas, so later additions may pop that same
                    // object from the pool.
                    RemoveComponent(index);
                }
            }
        }
    }

    public InputComponent input => (InputComponent)GetComponent(ServerComponentsLookup.Input);
    public bool hasInput => HasComponent(ServerComponentsLookup.Input);

    /// <summary>
    /// All nine input values are written in one call. The call throws if input is already present,
    /// so repeated updates on an entity that keeps its input need ReplaceInput.
    /// </summary>
    public void AddInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, bool newTriggerPressed, bool newReloadPressed, bool newSwitchTargetLockModePressed, bool newNextTargetPressed, bool newPreviousTargetPressed, bool newAbility1Pressed, bool newAi) {
        var index = ServerComponentsLookup.Input;
        var component = (InputComponent)CreateComponent(index, typeof(InputComponent));
        component.MoveDirection = newMoveDirection;
        component.ViewDirection = newViewDirection;
        component.TriggerPressed = newTriggerPressed;
        component.ReloadPressed = newReloadPressed;
        component.SwitchTargetLockModePressed = newSwitchTargetLockModePressed;
        component.NextTargetPressed = newNextTargetPressed;
        component.PreviousTargetPressed = newPreviousTargetPressed;
        component.Ability1Pressed = newAbility1Pressed;
        component.ai = newAi;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same field set as AddInput. Every value, including the ai flag, must be supplied again,
    /// because the component comes from CreateComponent and no value is carried over from the
    /// previous input.
    /// </summary>
    public void ReplaceInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, bool newTriggerPressed, bool newReloadPressed, bool newSwitchTargetLockModePressed, bool newNextTargetPressed, bool newPreviousTargetPressed, bool newAbility1Pressed, bool newAi) {
        var index = ServerComponentsLookup.Input;
        var component = (InputComponent)CreateComponent(index, typeof(InputComponent));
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

    /// <summary>
    /// Throws in Entitas if no input is present.
    /// </summary>
    public void RemoveInput() {
        RemoveComponent(ServerComponentsLookup.Input);
    }

    public InvaderComponent invader => (InvaderComponent)GetComponent(ServerComponentsLookup.Invader);
    public bool hasInvader => HasComponent(ServerComponentsLookup.Invader);

    /// <summary>
    /// Stores the beacon id as given. Nothing here checks that a beacon with that id exists.
    /// </summary>
    public void AddInvader(UintField newBeaconId) {
        var index = ServerComponentsLookup.Invader;
        var component = (InvaderComponent)CreateComponent(index, typeof(InvaderComponent));
        component.beaconId = newBeaconId;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceComponent adds the component when it is missing, so this can set the beacon id
    /// whether or not the entity is already an invader.
    /// </summary>
    public void ReplaceInvader(UintField newBeaconId) {
        var index = ServerComponentsLookup.Invader;
        var component = (InvaderComponent)CreateComponent(index, typeof(InvaderComponent));
        component.beaconId = newBeaconId;
        ReplaceComponent(index, component);
    }

    public void RemoveInvader() {
        RemoveComponent(ServerComponentsLookup.Invader);
    }

    public InvisibilityAbilityComponent invisibilityAbility => (InvisibilityAbilityComponent)GetComponent(ServerComponentsLookup.InvisibilityAbility);
    public bool hasInvisibilityAbility => HasComponent(ServerComponentsLookup.InvisibilityAbility);

    /// <summary>
    /// Keeps the three invisibility timings (activation delay, first duration, second duration) as
    /// given. Adding this component does not set isInvisible, because the two are separate
    /// components and neither accessor touches the other.
    /// </summary>
    public void AddInvisibilityAbility(FloatField newActivationDelay, FloatField newFirstDuration, FloatField newSecondDuration) {
        var index = ServerComponentsLookup.InvisibilityAbility;
        var component = (InvisibilityAbilityComponent)CreateComponent(index, typeof(InvisibilityAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.firstDuration = newFirstDuration;
        component.secondDuration = newSecondDuration;
        AddComponent(index, component);
    }

    public void ReplaceInvisibilityAbility(FloatField newActivationDelay, FloatField newFirstDuration, FloatField newSecondDuration) {
        var index = ServerComponentsLookup.InvisibilityAbility;
        var component = (InvisibilityAbilityComponent)CreateComponent(index, typeof(InvisibilityAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.firstDuration = newFirstDuration;
        component.secondDuration = newSecondDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveInvisibilityAbility() {
        RemoveComponent(ServerComponentsLookup.InvisibilityAbility);
    }

    /// <summary>
    /// Works the same way as isImmortal. It changes only the Invisible marker and is independent of
    /// the InvisibilityAbility settings above.
    /// </summary>
    public bool isInvisible {
        get => HasComponent(ServerComponentsLookup.Invisible);
        set {
            if (value != isInvisible) {
                var index = ServerComponentsLookup.Invisible;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Falls back to invisibleComponent when the pool for this index is empty.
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

    /// <summary>
    /// Same add-or-remove pattern as the other flags. Assigning the current value does nothing, so
    /// no added or removed event fires.
    /// </summary>
    public bool isInvulnerable {
        get => HasComponent(ServerComponentsLookup.Invulnerable);
        set {
            if (value != isInvulnerable) {
                var index = ServerComponentsLookup.Invulnerable;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : invulnerableComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public ItemSpawnerComponent itemSpawner => (ItemSpawnerComponent)GetComponent(ServerComponentsLookup.ItemSpawner);
    public bool hasItemSpawner => HasComponent(ServerComponentsLookup.ItemSpawner);

    /// <summary>
    /// All five spawner values are wrapped field types and are stored directly, with no range
    /// checks. For example, a zero spawnDelay or hitPoints is kept as zero.
    /// </summary>
    public void AddItemSpawner(StringField newAssetName, UintField newHitPoints, FloatField newLifeTime, BoolField newCanBeAttackedByAlly, FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.ItemSpawner;
        var component = (ItemSpawnerComponent)CreateComponent(index, typeof(ItemSpawnerComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Rewrites every spawner field at once. Changing only the asset name still requires passing
    /// the current hit points, lifetime, ally flag and delay.
    /// </summary>
    public void ReplaceItemSpawner(StringField newAssetName, UintField newHitPoints, FloatField newLifeTime, BoolField newCanBeAttackedByAlly, FloatField newSpawnDelay) {
        var index = ServerComponentsLookup.ItemSpawner;
        var component = (ItemSpawnerComponent)CreateComponent(index, typeof(ItemSpawnerComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveItemSpawner() {
        RemoveComponent(ServerComponentsLookup.ItemSpawner);
    }

    public KillsComponent kills => (KillsComponent)GetComponent(ServerComponentsLookup.Kills);
    public bool hasKills => HasComponent(ServerComponentsLookup.Kills);

    /// <summary>
    /// The total and the per-source statistics are stored side by side. Nothing here keeps total
    /// equal to the sum of the dictionary values, so callers must update both together. The
    /// dictionary is held by reference, like the hits dictionary above.
    /// </summary>
    public void AddKills(uint newTotal, System.Collections.Generic.Dictionary<DamageSourceInfo, uint> newStatistics) {
        var index = ServerComponentsLookup.Kills;
        var component = (KillsComponent)CreateComponent(index, typeof(KillsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        AddComponent(index, component);
    }

    /// <summary>
    /// To count a kill, the caller passes the new total and the updated dictionary. Editing the
    /// stored dictionary without calling this method changes the data but raises no replace event.
    /// </summary>
    public void ReplaceKills(uint newTotal, System.Collections.Generic.Dictionary<DamageSourceInfo, uint> newStatistics) {
        var index = ServerComponentsLookup.Kills;
        var component = (KillsComponent)CreateComponent(index, typeof(KillsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(index, component);
    }

    public void RemoveKills() {
        RemoveComponent(ServerComponentsLookup.Kills);
    }

    public LastAcceptedDamageComponent lastAcceptedDamage => (LastAcceptedDamageComponent)GetComponent(ServerComponentsLookup.LastAcceptedDamage);
    public bool hasLastAcceptedDamage => HasComponent(ServerComponentsLookup.LastAcceptedDamage);

    /// <summary>
    /// Records a single DamageSourceInfo. Each replacement overwrites the previous one, so only the
    /// most recent accepted damage remains.
    /// </summary>
    public void AddLastAcceptedDamage(DamageSourceInfo newLastDamageInfo) {
        var index = ServerComponentsLookup.LastAcceptedDamage;
        var component = (LastAcceptedDamageComponent)CreateComponent(index, typeof(LastAcceptedDamageComponent));
        component.lastDamageInfo = newLastDamageInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Usable whether or not a previous record exists, because ReplaceComponent adds the component
    /// when it is missing.
    /// </summary>
    public void ReplaceLastAcceptedDamage(DamageSourceInfo newLastDamageInfo) {
        var index = ServerComponentsLookup.LastAcceptedDamage;
        var component = (LastAcceptedDamageComponent)CreateComponent(index, typeof(LastAcceptedDamageComponent));
        component.lastDamageInfo = newLastDamageInfo;
        ReplaceComponent(index, component);
    }

    public void RemoveLastAcceptedDamage() {
        RemoveComponent(ServerComponentsLookup.LastAcceptedDamage);
    }

    /// <summary>
    /// Throws in Entitas when the component is missing, so hasLastActiveState tells apart "never
    /// recorded" from a stored false.
    /// </summary>
    public LastActiveStateComponent lastActiveState => (LastActiveStateComponent)GetComponent(ServerComponentsLookup.LastActiveState);
    public bool hasLastActiveState => HasComponent(ServerComponentsLookup.LastActiveState);

    /// <summary>
    /// A stored false is a real value, unlike the flag properties above, where false means the
    /// component is absent.
    /// </summary>
    public void AddLastActiveState(bool newValue) {
        var index = ServerComponentsLookup.LastActiveState;
        var component = (LastActiveStateComponent)CreateComponent(index, typeof(LastActiveStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing with the same bool still swaps in a new instance and raises a replaced event.
    /// </summary>
    public void ReplaceLastActiveState(bool newValue) {
        var index = ServerComponentsLookup.LastActiveState;
        var component = (LastActiveStateComponent)CreateComponent(index, typeof(LastActiveStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLastActiveState() {
        RemoveComponent(ServerComponentsLookup.LastActiveState);
    }

    /// <summary>
    /// The component class here is LastDeactivationReason itself, not a name ending in Component.
    /// The cast targets that class directly.
    /// </summary>
    public LastDeactivationReason lastDeactivationReason => (LastDeactivationReason)GetComponent(ServerComponentsLookup.LastDeactivationReason);
    public bool hasLastDeactivationReason => HasComponent(ServerComponentsLookup.LastDeactivationReason);

    /// <summary>
    /// Keeps one DeactivationReason value. As with the other Add methods, this throws if a reason
    /// is already stored, so later updates go through ReplaceLastDeactivationReason.
    /// </summary>
    public void AddLastDeactivationReason(DeactivationReason newValue) {
        var index = ServerComponentsLookup.LastDeactivationReason;
        var component = (LastDeactivationReason)CreateComponent(index, typeof(LastDeactivationReason));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites the stored reason, keeping only the latest deactivation reason.
    /// </summary>
    public void ReplaceLastDeactivationReason(DeactivationReason newValue) {
        var index = ServerComponentsLookup.LastDeactivationReason;
        var component = (LastDeactivationReason)CreateComponent(index, typeof(LastDeactivationReason));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// After removal, reading lastDeactivationReason throws until a reason is added again.
    /// </summary>
    public void RemoveLastDeactivationReason() {
        RemoveComponent(ServerComponentsLookup.LastDeactivationReason);
    }

    /// <summary>
    /// Only the getter and presence check for this component appear here. Reading it still requires
    /// checking hasLastKnownServerState first.
    /// </summary>
    public LastKnownServerStateComponent lastKnownServerState => (LastKnownServerStateComponent)GetComponent(ServerComponentsLookup.LastKnownServerState);
    public bool hasLastKnownServerState => HasComponent(ServerComponentsLookup.LastKnownServerState);
}
