/*
 * Gives ServerEntity typed accessors for a block of server-side components, each kept at a fixed
 * slot index from ServerComponentsLookup. For a value component, the getter casts the slot's
 * contents and the has-property tests the slot. Add and Replace fill an instance from
 * CreateComponent with their arguments, then pass it to AddComponent or ReplaceComponent, and
 * Remove clears the slot. ManualCooldown is a flag component with no data, exposed as a bool
 * property that attaches or detaches it. The LeaperAbility pair shares one private builder, so its
 * seventeen fields are copied in a single place.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Meta.Engine.Core.Engine.Model;

public sealed partial class ServerEntity : Entitas.Entity,
    ILastKnownServerStateEntity,
    ILastSpawnedCharacterEntity,
    ILeaperAbilityEntity,
    ILifeTimeEntity,
    IMaxHealthEntity,
    IMetaPartOfEntity,
    IMetaSourceLinkEntity,
    IMultipleCooldownEntity,
    IMultipleCooldownDescriptionEntity
{
    /// <summary>
    /// Entitas' AddComponent rejects a second add to a slot that is already filled, so use
    /// ReplaceLastKnownServerState whenever the component may already be present.
    /// </summary>
    public void AddLastKnownServerState(uint newValue)
    {
        var index = ServerComponentsLookup.LastKnownServerState;
        // CreateComponent reuses an instance from this slot's pool when one is free, so every
        // field has to be assigned before the component is attached; otherwise a recycled instance
        // would keep the value from its last use.
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceComponent also fills an empty slot, so this works whether or not the state is already
    /// set. Each call builds a new instance instead of editing the current one in place.
    /// </summary>
    public void ReplaceLastKnownServerState(uint newValue)
    {
        var index = ServerComponentsLookup.LastKnownServerState;
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas treats removing a component the entity lacks as an error, so call this only when the
    /// component is known to be present.
    /// </summary>
    public void RemoveLastKnownServerState()
    {
        RemoveComponent(ServerComponentsLookup.LastKnownServerState);
    }

    /// <summary>
    /// GetComponent fails on an empty slot, so read this only after hasLastSpawnedCharacter returns
    /// true. The cast relies on this slot holding only LastSpawnedCharacterComponent instances.
    /// </summary>
    public LastSpawnedCharacterComponent lastSpawnedCharacter
    {
        get { return (LastSpawnedCharacterComponent)GetComponent(ServerComponentsLookup.LastSpawnedCharacter); }
    }

    public bool hasLastSpawnedCharacter
    {
        get { return HasComponent(ServerComponentsLookup.LastSpawnedCharacter); }
    }

    /// <summary>
    /// The character's entity id and its blueprint id are always written together, so the component
    /// never pairs an id from one spawn with a blueprint from another.
    /// </summary>
    public void AddLastSpawnedCharacter(CcgEntityId newCharacterEntityId, BlueprintId newCharacterMetaId)
    {
        var index = ServerComponentsLookup.LastSpawnedCharacter;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Takes the same pair as AddLastSpawnedCharacter, so a later spawn can overwrite both ids in
    /// one step without a separate remove.
    /// </summary>
    public void ReplaceLastSpawnedCharacter(CcgEntityId newCharacterEntityId, BlueprintId newCharacterMetaId)
    {
        var index = ServerComponentsLookup.LastSpawnedCharacter;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveLastSpawnedCharacter()
    {
        RemoveComponent(ServerComponentsLookup.LastSpawnedCharacter);
    }

    public LeaperAbilityComponent leaperAbility
    {
        get { return (LeaperAbilityComponent)GetComponent(ServerComponentsLookup.LeaperAbility); }
    }

    public bool hasLeaperAbility
    {
        get { return HasComponent(ServerComponentsLookup.LeaperAbility); }
    }

    /// <summary>
    /// The seventeen tuning values pass straight through to CreateLeaperAbility. Argument order
    /// must match that method exactly, because many neighbouring parameters share a type
    /// (FloatField, UintField), and a swapped pair would still compile.
    /// </summary>
    public void AddLeaperAbility(FloatField newDelayBeforeJump, FloatField newTurnSpeedBeforeJump, BoolField newDisableAimToTarget, UintField newCollisionDamage, FloatField newCollisionRadius, FloatField newMinJumpHeight, FloatField newMaxJumpHeight, FloatField newJumpDistance, FloatField newMinJumpDistance, FloatField newJumpLateralSpeed, UintField newAoeDamage, FloatField newAoeRadius, BoolField newAoeIgnoreObstacles, StringField newAoeVfx, FloatField newBlockInputTimeAfterJump, UintField newCollisionDamageSourceId, UintField newAoeDamageSourceId)
    {
        var index = ServerComponentsLookup.LeaperAbility;
        var component = CreateLeaperAbility(index, newDelayBeforeJump, newTurnSpeedBeforeJump, newDisableAimToTarget, newCollisionDamage, newCollisionRadius, newMinJumpHeight, newMaxJumpHeight, newJumpDistance, newMinJumpDistance, newJumpLateralSpeed, newAoeDamage, newAoeRadius, newAoeIgnoreObstacles, newAoeVfx, newBlockInputTimeAfterJump, newCollisionDamageSourceId, newAoeDamageSourceId);
        AddComponent(index, component);
    }

    /// <summary>
    /// Same argument list as AddLeaperAbility. Only the final call differs, so the component can be
    /// swapped out whether or not one is already attached.
    /// </summary>
    public void ReplaceLeaperAbility(FloatField newDelayBeforeJump, FloatField newTurnSpeedBeforeJump, BoolField newDisableAimToTarget, UintField newCollisionDamage, FloatField newCollisionRadius, FloatField newMinJumpHeight, FloatField newMaxJumpHeight, FloatField newJumpDistance, FloatField newMinJumpDistance, FloatField newJumpLateralSpeed, UintField newAoeDamage, FloatField newAoeRadius, BoolField newAoeIgnoreObstacles, StringField newAoeVfx, FloatField newBlockInputTimeAfterJump, UintField newCollisionDamageSourceId, UintField newAoeDamageSourceId)
    {
        var index = ServerComponentsLookup.LeaperAbility;
        var component = CreateLeaperAbility(index, newDelayBeforeJump, newTurnSpeedBeforeJump, newDisableAimToTarget, newCollisionDamage, newCollisionRadius, newMinJumpHeight, newMaxJumpHeight, newJumpDistance, newMinJumpDistance, newJumpLateralSpeed, newAoeDamage, newAoeRadius, newAoeIgnoreObstacles, newAoeVfx, newBlockInputTimeAfterJump, newCollisionDamageSourceId, newAoeDamageSourceId);
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Builds and fills the component but does not attach it, which leaves the choice between add
    /// and replace to the two callers above. Any field added to LeaperAbilityComponent must also be
    /// assigned here, or a pooled instance would carry its previous value into the new ability.
    /// </summary>
    private LeaperAbilityComponent CreateLeaperAbility(int index, FloatField delayBeforeJump, FloatField turnSpeedBeforeJump, BoolField disableAimToTarget, UintField collisionDamage, FloatField collisionRadius, FloatField minJumpHeight, FloatField maxJumpHeight, FloatField jumpDistance, FloatField minJumpDistance, FloatField jumpLateralSpeed, UintField aoeDamage, FloatField aoeRadius, BoolField aoeIgnoreObstacles, StringField aoeVfx, FloatField blockInputTimeAfterJump, UintField collisionDamageSourceId, UintField aoeDamageSourceId)
    {
        var component = (LeaperAbilityComponent)CreateComponent(index, typeof(LeaperAbilityComponent));
        component.delayBeforeJump = delayBeforeJump;
        component.turnSpeedBeforeJump = turnSpeedBeforeJump;
        component.disableAimToTarget = disableAimToTarget;
        component.collisionDamage = collisionDamage;
        component.collisionRadius = collisionRadius;
        component.minJumpHeight = minJumpHeight;
        component.maxJumpHeight = maxJumpHeight;
        component.jumpDistance = jumpDistance;
        component.minJumpDistance = minJumpDistance;
        component.jumpLateralSpeed = jumpLateralSpeed;
        component.aoeDamage = aoeDamage;
        component.aoeRadius = aoeRadius;
        component.aoeIgnoreObstacles = aoeIgnoreObstacles;
        component.aoeVfx = aoeVfx;
        component.blockInputTimeAfterJump = blockInputTimeAfterJump;
        component.collisionDamageSourceId = collisionDamageSourceId;
        component.aoeDamageSourceId = aoeDamageSourceId;
        return component;
    }

    public void RemoveLeaperAbility()
    {
        RemoveComponent(ServerComponentsLookup.LeaperAbility);
    }

    /// <summary>
    /// Reading this when hasLifeTime is false fails inside GetComponent, so check first.
    /// </summary>
    public LifeTimeComponent lifeTime
    {
        get { return (LifeTimeComponent)GetComponent(ServerComponentsLookup.LifeTime); }
    }

    public bool hasLifeTime
    {
        get { return HasComponent(ServerComponentsLookup.LifeTime); }
    }

    /// <summary>
    /// The float is stored as given, with no range check, so zero or a negative value reaches the
    /// component unchanged.
    /// </summary>
    public void AddLifeTime(float newValue)
    {
        var index = ServerComponentsLookup.LifeTime;
        var component = (LifeTimeComponent)CreateComponent(index, typeof(LifeTimeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceLifeTime(float newValue)
    {
        var index = ServerComponentsLookup.LifeTime;
        var component = (LifeTimeComponent)CreateComponent(index, typeof(LifeTimeComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLifeTime()
    {
        RemoveComponent(ServerComponentsLookup.LifeTime);
    }

    /// <summary>
    /// A flag component: its presence alone carries the meaning. Reading the property is just a
    /// slot test, and setting it attaches or detaches the component.
    /// </summary>
    public bool isManualCooldown
    {
        get { return HasComponent(ServerComponentsLookup.ManualCooldown); }
        set
        {
            // Skipping when the state already matches keeps AddComponent away from a filled slot
            // and RemoveComponent away from an empty one, both of which Entitas treats as errors.
            // Assigning true twice is therefore harmless.
            if (value != isManualCooldown)
            {
                var index = ServerComponentsLookup.ManualCooldown;
                if (value)
                {
                    // A flag has no fields to reset, so a pooled instance is reused as it is. With
                    // an empty pool (Count of 0), the manualCooldownComponent instance is attached
                    // instead.
                    var componentPool = GetComponentPool(index);
                    Entitas.IComponent component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : manualCooldownComponent;
                    AddComponent(index, component);
                }
                else
                {
                    // Removal returns the instance to the slot's pool, where the next assignment
                    // of true can pop it again.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the other getters: the cast assumes the MaxHealth slot holds a
    /// MaxHealthComponent, and reading an empty slot fails.
    /// </summary>
    public MaxHealthComponent maxHealth
    {
        get { return (MaxHealthComponent)GetComponent(ServerComponentsLookup.MaxHealth); }
    }

    public bool hasMaxHealth
    {
        get { return HasComponent(ServerComponentsLookup.MaxHealth); }
    }

    /// <summary>
    /// uint rules out negative values. 0 is accepted and stored as is.
    /// </summary>
    public void AddMaxHealth(uint newValue)
    {
        var index = ServerComponentsLookup.MaxHealth;
        var component = (MaxHealthComponent)CreateComponent(index, typeof(MaxHealthComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace both adds and overwrites, so one call sets max health whether or not it was set
    /// before.
    /// </summary>
    public void ReplaceMaxHealth(uint newValue)
    {
        var index = ServerComponentsLookup.MaxHealth;
        var component = (MaxHealthComponent)CreateComponent(index, typeof(MaxHealthComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMaxHealth()
    {
        RemoveComponent(ServerComponentsLookup.MaxHealth);
    }

    public MechCountComponent mechCount
    {
        get { return (MechCountComponent)GetComponent(ServerComponentsLookup.MechCount); }
    }

    public bool hasMechCount
    {
        get { return HasComponent(ServerComponentsLookup.MechCount); }
    }

    /// <summary>
    /// byte limits the count to 0..255. A caller holding an int must narrow it, and an unchecked
    /// cast would wrap, e.g. 256 becomes 0.
    /// </summary>
    public void AddMechCount(byte newValue)
    {
        var index = ServerComponentsLookup.MechCount;
        var component = (MechCountComponent)CreateComponent(index, typeof(MechCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMechCount(byte newValue)
    {
        var index = ServerComponentsLookup.MechCount;
        var component = (MechCountComponent)CreateComponent(index, typeof(MechCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMechCount()
    {
        RemoveComponent(ServerComponentsLookup.MechCount);
    }

    /// <summary>
    /// Check hasMetaPartOf first, since reading an empty slot fails.
    /// </summary>
    public MetaPartOfComponent metaPartOf
    {
        get { return (MetaPartOfComponent)GetComponent(ServerComponentsLookup.MetaPartOf); }
    }

    public bool hasMetaPartOf
    {
        get { return HasComponent(ServerComponentsLookup.MetaPartOf); }
    }

    /// <summary>
    /// The parent id string is stored without any check, so null or empty text reaches the
    /// component unchanged.
    /// </summary>
    public void AddMetaPartOf(string newParentMetaId)
    {
        var index = ServerComponentsLookup.MetaPartOf;
        var component = (MetaPartOfComponent)CreateComponent(index, typeof(MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        AddComponent(index, component);
    }

    public void ReplaceMetaPartOf(string newParentMetaId)
    {
        var index = ServerComponentsLookup.MetaPartOf;
        var component = (MetaPartOfComponent)CreateComponent(index, typeof(MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaPartOf()
    {
        RemoveComponent(ServerComponentsLookup.MetaPartOf);
    }

    /// <summary>
    /// Here the component type is MetaRef itself rather than a class ending in Component, and the
    /// cast and both builders below use that type.
    /// </summary>
    public MetaRef metaRef
    {
        get { return (MetaRef)GetComponent(ServerComponentsLookup.MetaRef); }
    }

    public bool hasMetaRef
    {
        get { return HasComponent(ServerComponentsLookup.MetaRef); }
    }

    /// <summary>
    /// The MetaId is assigned directly to value, with no validation at this point.
    /// </summary>
    public void AddMetaRef(MetaId newValue)
    {
        var index = ServerComponentsLookup.MetaRef;
        var component = (MetaRef)CreateComponent(index, typeof(MetaRef));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMetaRef(MetaId newValue)
    {
        var index = ServerComponentsLookup.MetaRef;
        var component = (MetaRef)CreateComponent(index, typeof(MetaRef));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaRef()
    {
        RemoveComponent(ServerComponentsLookup.MetaRef);
    }

    /// <summary>
    /// Check hasMetaSourceLink first; the cast assumes the slot holds a MetaSourceLinkComponent.
    /// </summary>
    public MetaSourceLinkComponent metaSourceLink
    {
        get { return (MetaSourceLinkComponent)GetComponent(ServerComponentsLookup.MetaSourceLink); }
    }

    public bool hasMetaSourceLink
    {
        get { return HasComponent(ServerComponentsLookup.MetaSourceLink); }
    }

    /// <summary>
    /// The MetaSourceLink is assigned as passed, in the same way as the other single-value
    /// components.
    /// </summary>
    public void AddMetaSourceLink(MetaSourceLink newLink)
    {
        var index = ServerComponentsLookup.MetaSourceLink;
        var component = (MetaSourceLinkComponent)CreateComponent(index, typeof(MetaSourceLinkComponent));
        component.link = newLink;
        AddComponent(index, component);
    }

    public void ReplaceMetaSourceLink(MetaSourceLink newLink)
    {
        var index = ServerComponentsLookup.MetaSourceLink;
        var component = (MetaSourceLinkComponent)CreateComponent(index, typeof(MetaSourceLinkComponent));
        component.link = newLink;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaSourceLink()
    {
        RemoveComponent(ServerComponentsLookup.MetaSourceLink);
    }

    /// <summary>
    /// Reading this without hasMobilityPerkDescription fails inside GetComponent.
    /// </summary>
    public MobilityPerkDescriptionComponent mobilityPerkDescription
    {
        get { return (MobilityPerkDescriptionComponent)GetComponent(ServerComponentsLookup.MobilityPerkDescription); }
    }

    public bool hasMobilityPerkDescription
    {
        get { return HasComponent(ServerComponentsLookup.MobilityPerkDescription); }
    }

    /// <summary>
    /// Speed boost and duration are written together and stored as given, with no check that either
    /// one is positive.
    /// </summary>
    public void AddMobilityPerkDescription(float newSpeedBoost, float newDuration)
    {
        var index = ServerComponentsLookup.MobilityPerkDescription;
        var component = (MobilityPerkDescriptionComponent)CreateComponent(index, typeof(MobilityPerkDescriptionComponent));
        component.speedBoost = newSpeedBoost;
        component.duration = newDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both values are replaced at once, so a partial update still needs the current value of the
    /// other field.
    /// </summary>
    public void ReplaceMobilityPerkDescription(float newSpeedBoost, float newDuration)
    {
        var index = ServerComponentsLookup.MobilityPerkDescription;
        var component = (MobilityPerkDescriptionComponent)CreateComponent(index, typeof(MobilityPerkDescriptionComponent));
        component.speedBoost = newSpeedBoost;
        component.duration = newDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveMobilityPerkDescription()
    {
        RemoveComponent(ServerComponentsLookup.MobilityPerkDescription);
    }

    /// <summary>
    /// The returned component holds the list the last Add or Replace received, not a copy of it.
    /// </summary>
    public MultipleCooldownComponent multipleCooldown
    {
        get { return (MultipleCooldownComponent)GetComponent(ServerComponentsLookup.MultipleCooldown); }
    }

    public bool hasMultipleCooldown
    {
        get { return HasComponent(ServerComponentsLookup.MultipleCooldown); }
    }

    /// <summary>
    /// The list is stored by reference, so later changes to the caller's list show through this
    /// component, and two entities given the same list share it. Pass a new list when the entity
    /// needs its own. An empty list is stored as is.
    /// </summary>
    public void AddMultipleCooldown(List<float> newTimeToExpire, float newDelay)
    {
        var index = ServerComponentsLookup.MultipleCooldown;
        var component = (MultipleCooldownComponent)CreateComponent(index, typeof(MultipleCooldownComponent));
        component.timeToExpire = newTimeToExpire;
        component.delay = newDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Like Add, this keeps the caller's list reference. Replacing with a different list leaves the
    /// earlier list untouched and no longer reachable from this entity.
    /// </summary>
    public void ReplaceMultipleCooldown(List<float> newTimeToExpire, float newDelay)
    {
        var index = ServerComponentsLookup.MultipleCooldown;
        var component = (MultipleCooldownComponent)CreateComponent(index, typeof(MultipleCooldownComponent));
        component.timeToExpire = newTimeToExpire;
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveMultipleCooldown()
    {
        RemoveComponent(ServerComponentsLookup.MultipleCooldown);
    }

    /// <summary>
    /// Check hasMultipleCooldownDescription first, as with the other getters.
    /// </summary>
    public MultipleCooldownDescriptionComponent multipleCooldownDescription
    {
        get { return (MultipleCooldownDescriptionComponent)GetComponent(ServerComponentsLookup.MultipleCooldownDescription); }
    }

    public bool hasMultipleCooldownDescription
    {
        get { return HasComponent(ServerComponentsLookup.MultipleCooldownDescription); }
    }

    /// <summary>
    /// Each argument is a field wrapper (FloatField, IntField, BoolField), stored by plain
    /// assignment. Whatever those wrappers hold is kept exactly as passed.
    /// </summary>
    public void AddMultipleCooldownDescription(FloatField newCooldownTime, IntField newStackSize, FloatField newDelay, BoolField newIsSequential)
    {
        var index = ServerComponentsLookup.MultipleCooldownDescription;
        var component = (MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites all four description fields in one step, so a partial change still needs the
    /// current values of the others.
    /// </summary>
    public void ReplaceMultipleCooldownDescription(FloatField newCooldownTime, IntField newStackSize, FloatField newDelay, BoolField newIsSequential)
    {
        var index = ServerComponentsLookup.MultipleCooldownDescription;
        var component = (MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        ReplaceComponent(index, component);
    }

    public void RemoveMultipleCooldownDescription()
    {
        RemoveComponent(ServerComponentsLookup.MultipleCooldownDescription);
    }
}
