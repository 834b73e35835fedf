public sealed partial class ClientEntity {

    /// <summary>
    /// Attaches the WeaponBalanceCache slot, which holds a string-keyed dictionary of
    /// WeaponBalanceComponent values. The dictionary reference is stored as given and is not
    /// copied. Later edits the caller makes to that same dictionary object therefore show through
    /// the component, and a null argument is stored as null.
    /// </summary>
    public void AddWeaponBalanceCache(System.Collections.Generic.Dictionary<string,Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent> newValues) {
        var index = ClientComponentsLookup.WeaponBalanceCache;
        // CreateComponent receives both the slot index and the concrete type, and its result is
        // cast back to that type. The index in ClientComponentsLookup and the type named here must
        // therefore agree, or the cast throws InvalidCastException at run time.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceCacheComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceCacheComponent));
        component.values = newValues;
        // The value field is filled before AddComponent runs, so the component is already fully
        // populated when it is attached to the entity.
        AddComponent(index, component);
    }

    /// <summary>
    /// Built exactly as in AddWeaponBalanceCache; only the final call differs, ReplaceComponent
    /// instead of AddComponent. A fresh component object is created each time rather than editing
    /// the attached one, so this method leaves any reference held to the previous instance
    /// unchanged.
    /// </summary>
    public void ReplaceWeaponBalanceCache(System.Collections.Generic.Dictionary<string,Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent> newValues) {
        var index = ClientComponentsLookup.WeaponBalanceCache;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceCacheComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceCacheComponent));
        component.values = newValues;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes by slot index only; no value is read or returned.
    /// </summary>
    public void RemoveWeaponBalanceCache() {
        RemoveComponent(ClientComponentsLookup.WeaponBalanceCache);
    }

    /// <summary>
    /// Reads the WeaponBalance slot and casts it. The getter does no presence test of its own, so
    /// callers check hasWeaponBalance first when the slot may be empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent weaponBalance { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent)GetComponent(ClientComponentsLookup.WeaponBalance); } }
    public bool hasWeaponBalance { get { return HasComponent(ClientComponentsLookup.WeaponBalance); } }

    /// <summary>
    /// Builds a WeaponBalanceComponent from 24 arguments, each copied into the field of the same
    /// name, then attaches it. Argument order matters. Several neighbours share a type:
    /// reloadRoundsPerIteration, clipSize, roundsPerShot and projectilesInRound are all uint, and
    /// many parameters are float. Swapping two of them still compiles and silently puts values in
    /// the wrong fields.
    /// </summary>
    public void AddWeaponBalance(int newDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IHitDescription newHit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings newShootingSpeed, bool newReloadAllowsShoot, float newDelayBeforeShot, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstModeDescription> newBurst, bool newLockRotation, uint newReloadRoundsPerIteration, float newReloadIterationTime, float newAimDistance, uint newClipSize, bool newDontShootWithoutTarget, uint newRoundsPerShot, uint newProjectilesInRound, float newCustomRange, float newStrayFactorHorizontal, float newStrayFactorVertical, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileRandomizationSettings> newRandomization, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IProjectileFactory[] newProjectileFactories, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ConstantSpeed newConstantSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DynamicSpeed newDynamicSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.HomingLaunchSettings newHomingSettings, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileLifeCycle newProjectileLifeCycle, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileHitResolverFactory newHitResolverFactory) {
        var index = ClientComponentsLookup.WeaponBalance;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent));
        component.damage = newDamage;
        component.hit = newHit;
        component.shootingSpeed = newShootingSpeed;
        component.reloadAllowsShoot = newReloadAllowsShoot;
        component.delayBeforeShot = newDelayBeforeShot;
        component.burst = newBurst;
        component.lockRotation = newLockRotation;
        // The count-like parameters are uint, so they cannot hold negatives. A negative int forced
        // in with an unchecked cast wraps around; for example, -1 becomes 4294967295.
        component.reloadRoundsPerIteration = newReloadRoundsPerIteration;
        component.reloadIterationTime = newReloadIterationTime;
        component.aimDistance = newAimDistance;
        component.clipSize = newClipSize;
        component.dontShootWithoutTarget = newDontShootWithoutTarget;
        component.roundsPerShot = newRoundsPerShot;
        component.projectilesInRound = newProjectilesInRound;
        component.customRange = newCustomRange;
        component.strayFactorHorizontal = newStrayFactorHorizontal;
        component.strayFactorVertical = newStrayFactorVertical;
        component.randomization = newRandomization;
        // Unlike burst and randomization, which arrive wrapped in Maybe, the interface-typed and
        // array arguments are assigned here with no null check. The projectileFactories array is
        // stored by reference, so changing its elements afterwards changes what this component
        // holds.
        component.projectileFactories = newProjectileFactories;
        component.constantSpeed = newConstantSpeed;
        component.dynamicSpeed = newDynamicSpeed;
        component.homingSettings = newHomingSettings;
        component.projectileLifeCycle = newProjectileLifeCycle;
        component.hitResolverFactory = newHitResolverFactory;
        // AddComponent is called only after all 24 fields are assigned, so no partly filled
        // balance is ever attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Mirrors AddWeaponBalance field for field and differs only in calling ReplaceComponent. When
    /// a field is added to WeaponBalanceComponent, both methods need the same new assignment.
    /// Otherwise one path leaves that field at whatever CreateComponent handed back.
    /// </summary>
    public void ReplaceWeaponBalance(int newDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IHitDescription newHit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings newShootingSpeed, bool newReloadAllowsShoot, float newDelayBeforeShot, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstModeDescription> newBurst, bool newLockRotation, uint newReloadRoundsPerIteration, float newReloadIterationTime, float newAimDistance, uint newClipSize, bool newDontShootWithoutTarget, uint newRoundsPerShot, uint newProjectilesInRound, float newCustomRange, float newStrayFactorHorizontal, float newStrayFactorVertical, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileRandomizationSettings> newRandomization, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.IProjectileFactory[] newProjectileFactories, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ConstantSpeed newConstantSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DynamicSpeed newDynamicSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.HomingLaunchSettings newHomingSettings, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileLifeCycle newProjectileLifeCycle, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileHitResolverFactory newHitResolverFactory) {
        var index = ClientComponentsLookup.WeaponBalance;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent));
        component.damage = newDamage;
        component.hit = newHit;
        component.shootingSpeed = newShootingSpeed;
        component.reloadAllowsShoot = newReloadAllowsShoot;
        component.delayBeforeShot = newDelayBeforeShot;
        component.burst = newBurst;
        component.lockRotation = newLockRotation;
        component.reloadRoundsPerIteration = newReloadRoundsPerIteration;
        component.reloadIterationTime = newReloadIterationTime;
        component.aimDistance = newAimDistance;
        component.clipSize = newClipSize;
        component.dontShootWithoutTarget = newDontShootWithoutTarget;
        component.roundsPerShot = newRoundsPerShot;
        component.projectilesInRound = newProjectilesInRound;
        component.customRange = newCustomRange;
        component.strayFactorHorizontal = newStrayFactorHorizontal;
        component.strayFactorVertical = newStrayFactorVertical;
        component.randomization = newRandomization;
        component.projectileFactories = newProjectileFactories;
        component.constantSpeed = newConstantSpeed;
        component.dynamicSpeed = newDynamicSpeed;
        component.homingSettings = newHomingSettings;
        component.projectileLifeCycle = newProjectileLifeCycle;
        component.hitResolverFactory = newHitResolverFactory;
        // The freshly built instance goes to ReplaceComponent; the previously attached
        // WeaponBalanceComponent object is not modified by this method.
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponBalance() {
        RemoveComponent(ClientComponentsLookup.WeaponBalance);
    }

    /// <summary>
    /// needShoot and frame are read together through this one component; the getter does no
    /// presence check, so pair it with hasWeaponBurstSize.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent weaponBurstSize { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent)GetComponent(ClientComponentsLookup.WeaponBurstSize); } }
    public bool hasWeaponBurstSize { get { return HasComponent(ClientComponentsLookup.WeaponBurstSize); } }

    /// <summary>
    /// Both values are uint and are written in the same call, so an attached
    /// WeaponBurstSizeComponent always carries a needShoot and a frame from one call. For example,
    /// AddWeaponBurstSize(3, 120) attaches needShoot 3 and frame 120.
    /// </summary>
    public void AddWeaponBurstSize(uint newNeedShoot, uint newFrame) {
        var index = ClientComponentsLookup.WeaponBurstSize;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent));
        component.needShoot = newNeedShoot;
        component.frame = newFrame;
        AddComponent(index, component);
    }

    /// <summary>
    /// To change one value only, pass the current other value back in, e.g.
    /// ReplaceWeaponBurstSize(weaponBurstSize.needShoot - 1, weaponBurstSize.frame). Because
    /// needShoot is uint, that subtraction from 0 in an unchecked context wraps to 4294967295
    /// instead of going negative.
    /// </summary>
    public void ReplaceWeaponBurstSize(uint newNeedShoot, uint newFrame) {
        var index = ClientComponentsLookup.WeaponBurstSize;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent));
        component.needShoot = newNeedShoot;
        component.frame = newFrame;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponBurstSize() {
        RemoveComponent(ClientComponentsLookup.WeaponBurstSize);
    }

    /// <summary>
    /// The clip's round count lives in its own slot, separate from the clipSize kept in
    /// WeaponBalance; reading it does not consult that balance.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent weaponClip { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent)GetComponent(ClientComponentsLookup.WeaponClip); } }
    public bool hasWeaponClip { get { return HasComponent(ClientComponentsLookup.WeaponClip); } }

    /// <summary>
    /// Rounds are a uint and are stored as passed. Nothing here compares them with the weapon
    /// balance's clipSize, so any upper limit has to be enforced by the caller.
    /// </summary>
    public void AddWeaponClip(uint newRounds) {
        var index = ClientComponentsLookup.WeaponClip;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent));
        component.rounds = newRounds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing builds a new WeaponClipComponent with the given rounds. Any arithmetic on the old
    /// count, such as subtracting a shot, happens before the call and is subject to the same uint
    /// wrap at zero.
    /// </summary>
    public void ReplaceWeaponClip(uint newRounds) {
        var index = ClientComponentsLookup.WeaponClip;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent));
        component.rounds = newRounds;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponClip() {
        RemoveComponent(ClientComponentsLookup.WeaponClip);
    }

    /// <summary>
    /// A data-free flag exposed as a bool. The entity counts as reloading exactly when the
    /// WeaponClipReloading slot is present. No fields are set on the component, so its presence
    /// alone carries the state.
    /// </summary>
    public bool isWeaponClipReloading {
        get { return HasComponent(ClientComponentsLookup.WeaponClipReloading); }
        set {
            // This guard makes assigning the current value a no-op. Setting true while already
            // reloading neither adds a second component nor pops from the pool. Setting false
            // while not reloading skips RemoveComponent.
            if (value != isWeaponClipReloading) {
                var index = ClientComponentsLookup.WeaponClipReloading;
                if (value) {
                    // The pool is looked up by the same index used for AddComponent, so only
                    // instances belonging to this flag are reused.
                    var componentPool = GetComponentPool(index);
                    // When the pool holds an instance, it is popped and reused. With Count at 0,
                    // the weaponClipReloadingComponent field is attached instead, so this setter
                    // creates no new object in either branch.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : weaponClipReloadingComponent;

                    AddComponent(index, component);
                } else {
                    // Clearing the flag only removes the slot; this setter does not touch the pool
                    // directly on this path.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// The weapon identity slot, holding id, optional character id, level and perk levels; the
    /// getter casts without a presence check, like the others.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent weapon { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent)GetComponent(ClientComponentsLookup.Weapon); } }
    public bool hasWeapon { get { return HasComponent(ClientComponentsLookup.Weapon); } }

    /// <summary>
    /// Stores a BlueprintId, an optional character BlueprintId wrapped in Maybe, an int level and a
    /// perk-level map. perksLevels is kept by reference. IReadOnlyDictionary blocks writes only
    /// through this interface, so changes the caller makes to the underlying dictionary remain
    /// visible.
    /// </summary>
    public void AddWeapon(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId> newCharacterIdOpt, int newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = ClientComponentsLookup.Weapon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent));
        component.id = newId;
        component.characterIdOpt = newCharacterIdOpt;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same four assignments as AddWeapon, then ReplaceComponent with the new instance. All four
    /// values must be supplied, so keeping one unchanged means passing the current value back in.
    /// </summary>
    public void ReplaceWeapon(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId> newCharacterIdOpt, int newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = ClientComponentsLookup.Weapon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent));
        component.id = newId;
        component.characterIdOpt = newCharacterIdOpt;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        ReplaceComponent(index, component);
    }

    public void RemoveWeapon() {
        RemoveComponent(ClientComponentsLookup.Weapon);
    }

    /// <summary>
    /// Dynamic stray state pairs fixed settings with per-axis running values; the getter does no
    /// presence check.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent weaponDynamicStray { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent)GetComponent(ClientComponentsLookup.WeaponDynamicStray); } }
    public bool hasWeaponDynamicStray { get { return HasComponent(ClientComponentsLookup.WeaponDynamicStray); } }

    /// <summary>
    /// Takes settings plus three pairs of vertical/horizontal values: progress, took-this-frame
    /// flags and rollback delays. Each pair is adjacent and shares a type, so a swapped pair
    /// compiles unnoticed. For example, (settings, 0.5f, 0f, true, false, 1f, 0f) sets
    /// verticalProgress 0.5, horizontalProgress 0, tookVerticalInThisFrame true and
    /// verticalRollbackDelay 1.
    /// </summary>
    public void AddWeaponDynamicStray(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStraySettings newSettings, float newVerticalProgress, float newHorizontalProgress, bool newTookVerticalInThisFrame, bool newTookHorizontalInThisFrame, float newVerticalRollbackDelay, float newHorizontalRollbackDelay) {
        var index = ClientComponentsLookup.WeaponDynamicStray;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent));
        component.settings = newSettings;
        component.verticalProgress = newVerticalProgress;
        component.horizontalProgress = newHorizontalProgress;
        component.tookVerticalInThisFrame = newTookVerticalInThisFrame;
        component.tookHorizontalInThisFrame = newTookHorizontalInThisFrame;
        component.verticalRollbackDelay = newVerticalRollbackDelay;
        component.horizontalRollbackDelay = newHorizontalRollbackDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Every one of the seven values must be passed again, so the per-frame booleans are
    /// overwritten on each replace. Even callers that only change progress must supply the current
    /// flags and delays to keep them.
    /// </summary>
    public void ReplaceWeaponDynamicStray(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStraySettings newSettings, float newVerticalProgress, float newHorizontalProgress, bool newTookVerticalInThisFrame, bool newTookHorizontalInThisFrame, float newVerticalRollbackDelay, float newHorizontalRollbackDelay) {
        var index = ClientComponentsLookup.WeaponDynamicStray;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent));
        component.settings = newSettings;
        component.verticalProgress = newVerticalProgress;
        component.horizontalProgress = newHorizontalProgress;
        component.tookVerticalInThisFrame = newTookVerticalInThisFrame;
        component.tookHorizontalInThisFrame = newTookHorizontalInThisFrame;
        component.verticalRollbackDelay = newVerticalRollbackDelay;
        component.horizontalRollbackDelay = newHorizontalRollbackDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponDynamicStray() {
        RemoveComponent(ClientComponentsLookup.WeaponDynamicStray);
    }

    /// <summary>
    /// A single uint cap value in its own slot; nothing in this file links it to clipSize or
    /// WeaponClip rounds.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent weaponMaxShotsCount { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent)GetComponent(ClientComponentsLookup.WeaponMaxShotsCount); } }
    public bool hasWeaponMaxShotsCount { get { return HasComponent(ClientComponentsLookup.WeaponMaxShotsCount); } }

    /// <summary>
    /// Stores the uint as given, with no lower or upper bound; 0 is accepted like any other value.
    /// </summary>
    public void AddWeaponMaxShotsCount(uint newValue) {
        var index = ClientComponentsLookup.WeaponMaxShotsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceWeaponMaxShotsCount(uint newValue) {
        var index = ClientComponentsLookup.WeaponMaxShotsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponMaxShotsCount() {
        RemoveComponent(ClientComponentsLookup.WeaponMaxShotsCount);
    }

    /// <summary>
    /// Meta definitions keep their own damage and target data, separate from the WeaponBalance
    /// values.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent weaponMetaDefinitions { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)GetComponent(ClientComponentsLookup.WeaponMetaDefinitions); } }
    public bool hasWeaponMetaDefinitions { get { return HasComponent(ClientComponentsLookup.WeaponMetaDefinitions); } }

    /// <summary>
    /// Stores a weapon BlueprintId, an int damage and an optional target count wrapped in Maybe.
    /// This damage is kept apart from WeaponBalance.damage, and nothing here keeps the two in step.
    /// </summary>
    public void AddWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, int newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets) {
        var index = ClientComponentsLookup.WeaponMetaDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent));
        component.weaponId = newWeaponId;
        component.damage = newDamage;
        component.multipleTargets = newMultipleTargets;
        AddComponent(index, component);
    }

    /// <summary>
    /// Rebuilds all three fields; an unchanged Maybe value has to be passed back in to keep it.
    /// </summary>
    public void ReplaceWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, int newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets) {
        var index = ClientComponentsLookup.WeaponMetaDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent));
        component.weaponId = newWeaponId;
        component.damage = newDamage;
        component.multipleTargets = newMultipleTargets;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponMetaDefinitions() {
        RemoveComponent(ClientComponentsLookup.WeaponMetaDefinitions);
    }

    /// <summary>
    /// Holds only a view-controller reference for the weapon mount; the getter casts without a
    /// presence check.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent weaponMountDevice { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent)GetComponent(ClientComponentsLookup.WeaponMountDevice); } }
    public bool hasWeaponMountDevice { get { return HasComponent(ClientComponentsLookup.WeaponMountDevice); } }

    /// <summary>
    /// The IMountDeviceViewController reference is stored as given, with no null check, so a null
    /// controller can be attached.
    /// </summary>
    public void AddWeaponMountDevice(Talvitec.Jas.Shared.CoreGameplay.Ecs.Views.IMountDeviceViewController newMountDeviceViewController) {
        var index = ClientComponentsLookup.WeaponMountDevice;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent));
        component.mountDeviceViewController = newMountDeviceViewController;
        AddComponent(index, component);
    }

    public void ReplaceWeaponMountDevice(Talvitec.Jas.Shared.CoreGameplay.Ecs.Views.IMountDeviceViewController newMountDeviceViewController) {
        var index = ClientComponentsLookup.WeaponMountDevice;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent));
        component.mountDeviceViewController = newMountDeviceViewController;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponMountDevice() {
        RemoveComponent(ClientComponentsLookup.WeaponMountDevice);
    }

    /// <summary>
    /// The multiple-target count sits in its own slot, independent of the Maybe&lt;int&gt; kept in
    /// WeaponMetaDefinitions.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent weaponMultipleTargets { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)GetComponent(ClientComponentsLookup.WeaponMultipleTargets); } }
    public bool hasWeaponMultipleTargets { get { return HasComponent(ClientComponentsLookup.WeaponMultipleTargets); } }

    /// <summary>
    /// targetsCount is an int, unlike the uint counts elsewhere in this class, so a negative number
    /// is stored here without wrapping and without complaint.
    /// </summary>
    public void AddWeaponMultipleTargets(int newTargetsCount) {
        var index = ClientComponentsLookup.WeaponMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent));
        component.targetsCount = newTargetsCount;
        AddComponent(index, component);
    }

    public void ReplaceWeaponMultipleTargets(int newTargetsCount) {
        var index = ClientComponentsLookup.WeaponMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent));
        component.targetsCount = newTargetsCount;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponMultipleTargets() {
        RemoveComponent(ClientComponentsLookup.WeaponMultipleTargets);
    }

    /// <summary>
    /// A single float timeout value; the getter, like the others, does not test for presence.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent weaponOutOfSyncTimeout { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent)GetComponent(ClientComponentsLookup.WeaponOutOfSyncTimeout); } }
    public bool hasWeaponOutOfSyncTimeout { get { return HasComponent(ClientComponentsLookup.WeaponOutOfSyncTimeout); } }

    /// <summary>
    /// Stores the float as passed and attaches it with AddComponent. No range check is made, so
    /// zero or negative timeouts are stored unchanged.
    /// </summary>
    public void AddWeaponOutOfSyncTimeout(float newValue) {
        var index = ClientComponentsLookup.WeaponOutOfSyncTimeout;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent));
        component.value = newValue;
        AddComponent(index, component);
    }
}
