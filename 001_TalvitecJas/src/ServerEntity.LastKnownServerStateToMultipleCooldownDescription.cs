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
    public void AddLastKnownServerState(uint newValue)
    {
        // This index is the component's slot in the context's component table. Add, Replace,
        // Remove and any getter must all use the same value, or the cast to
        // LastKnownServerStateComponent fails. AddComponent throws if the entity already has this
        // component.
        var index = 15;
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// This adds the component if it is absent and swaps it if present, so it works whatever the
    /// current state is. The previous instance goes back to the pool.
    /// </summary>
    public void ReplaceLastKnownServerState(uint newValue)
    {
        var index = 15;
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLastKnownServerState()
    {
        // Throws if the entity has no component at this index.
        RemoveComponent(15);
    }

    public LastSpawnedCharacterComponent lastSpawnedCharacter
    {
        // GetComponent throws if the component is absent, so check hasLastSpawnedCharacter first.
        get { return (LastSpawnedCharacterComponent)GetComponent(10); }
    }

    public bool hasLastSpawnedCharacter
    {
        get { return HasComponent(10); }
    }

    /// <summary>
    /// Both ids are written in one call, so the character entity and its blueprint always change
    /// together as a pair.
    /// </summary>
    public void AddLastSpawnedCharacter(CcgEntityId newCharacterEntityId, BlueprintId newCharacterMetaId)
    {
        var index = 10;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        AddComponent(index, component);
    }

    public void ReplaceLastSpawnedCharacter(CcgEntityId newCharacterEntityId, BlueprintId newCharacterMetaId)
    {
        var index = 10;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveLastSpawnedCharacter()
    {
        RemoveComponent(10);
    }

    public LeaperAbilityComponent leaperAbility
    {
        // This returns the live instance. After ReplaceLeaperAbility or RemoveLeaperAbility it
        // returns to the pool and a later Create may reuse it, so don't hold it across those
        // calls.
        get { return (LeaperAbilityComponent)GetComponent(45); }
    }

    public bool hasLeaperAbility
    {
        get { return HasComponent(45); }
    }

    public void AddLeaperAbility(FloatField newDelayBeforeJump, FloatField newTurnSpeedBeforeJump, BoolField newDisableAimToTarget, UintField newCollisionDamage, FloatField newCollisionRadius, FloatField newMinJumpHeight, FloatField newMaxJumpHeight, FloatField newJumpDistance, FloatField newMinJumpDistance, FloatField newJumpLateralSpeed, UintField newAoeDamage, FloatField newAoeRadius, BoolField newAoeIgnoreObstacles, StringField newAoeVfx, FloatField newBlockInputTimeAfterJump, UintField newCollisionDamageSourceId, UintField newAoeDamageSourceId)
    {
        var index = 45;
        // Add and Replace both build through CreateLeaperAbility, so the component is filled the
        // same way; only the final attach call differs.
        var component = CreateLeaperAbility(index, newDelayBeforeJump, newTurnSpeedBeforeJump, newDisableAimToTarget, newCollisionDamage, newCollisionRadius, newMinJumpHeight, newMaxJumpHeight, newJumpDistance, newMinJumpDistance, newJumpLateralSpeed, newAoeDamage, newAoeRadius, newAoeIgnoreObstacles, newAoeVfx, newBlockInputTimeAfterJump, newCollisionDamageSourceId, newAoeDamageSourceId);
        AddComponent(index, component);
    }

    public void ReplaceLeaperAbility(FloatField newDelayBeforeJump, FloatField newTurnSpeedBeforeJump, BoolField newDisableAimToTarget, UintField newCollisionDamage, FloatField newCollisionRadius, FloatField newMinJumpHeight, FloatField newMaxJumpHeight, FloatField newJumpDistance, FloatField newMinJumpDistance, FloatField newJumpLateralSpeed, UintField newAoeDamage, FloatField newAoeRadius, BoolField newAoeIgnoreObstacles, StringField newAoeVfx, FloatField newBlockInputTimeAfterJump, UintField newCollisionDamageSourceId, UintField newAoeDamageSourceId)
    {
        var index = 45;
        var component = CreateLeaperAbility(index, newDelayBeforeJump, newTurnSpeedBeforeJump, newDisableAimToTarget, newCollisionDamage, newCollisionRadius, newMinJumpHeight, newMaxJumpHeight, newJumpDistance, newMinJumpDistance, newJumpLateralSpeed, newAoeDamage, newAoeRadius, newAoeIgnoreObstacles, newAoeVfx, newBlockInputTimeAfterJump, newCollisionDamageSourceId, newAoeDamageSourceId);
        ReplaceComponent(index, component);
    }

    private LeaperAbilityComponent CreateLeaperAbility(int index, FloatField delayBeforeJump, FloatField turnSpeedBeforeJump, BoolField disableAimToTarget, UintField collisionDamage, FloatField collisionRadius, FloatField minJumpHeight, FloatField maxJumpHeight, FloatField jumpDistance, FloatField minJumpDistance, FloatField jumpLateralSpeed, UintField aoeDamage, FloatField aoeRadius, BoolField aoeIgnoreObstacles, StringField aoeVfx, FloatField blockInputTimeAfterJump, UintField collisionDamageSourceId, UintField aoeDamageSourceId)
    {
        // CreateComponent may return a pooled instance that still holds an earlier owner's values,
        // so all seventeen fields are set here. Any field added to LeaperAbilityComponent must
        // also be set in this list, or it will carry stale data.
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
        RemoveComponent(45);
    }

    public LifeTimeComponent lifeTime
    {
        get { return (LifeTimeComponent)GetComponent(205); }
    }

    public bool hasLifeTime
    {
        get { return HasComponent(205); }
    }

    public void AddLifeTime(float newValue)
    {
        var index = 205;
        var component = (LifeTimeComponent)CreateComponent(index, typeof(LifeTimeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceLifeTime(float newValue)
    {
        var index = 205;
        var component = (LifeTimeComponent)CreateComponent(index, typeof(LifeTimeComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLifeTime()
    {
        RemoveComponent(205);
    }

    public bool isManualCooldown
    {
        // The component's presence is the flag itself; it carries no data.
        get { return HasComponent(83); }
        set
        {
            // AddComponent throws if the component is already present, and RemoveComponent throws
            // if it is absent. This guard makes setting the flag to its current value a no-op
            // instead of an exception.
            if (value != isManualCooldown)
            {
                var index = 83;
                if (value)
                {
                    var componentPool = GetComponentPool(index);
                    // The component has no fields to reset, so either a pooled instance or
                    // manualCooldownComponent can be attached as is.
                    Entitas.IComponent component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : manualCooldownComponent;
                    AddComponent(index, component);
                }
                else
                {
                    RemoveComponent(index);
                }
            }
        }
    }

    public MaxHealthComponent maxHealth
    {
        get { return (MaxHealthComponent)GetComponent(11); }
    }

    public bool hasMaxHealth
    {
        get { return HasComponent(11); }
    }

    public void AddMaxHealth(uint newValue)
    {
        var index = 11;
        var component = (MaxHealthComponent)CreateComponent(index, typeof(MaxHealthComponent));
        // A uint holds 0 to 4294967295, so a negative maximum health cannot be stored. Convert
        // signed results before passing them in.
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMaxHealth(uint newValue)
    {
        var index = 11;
        var component = (MaxHealthComponent)CreateComponent(index, typeof(MaxHealthComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMaxHealth()
    {
        // The removed instance goes back to the pool, and a later AddMaxHealth or ReplaceMaxHealth
        // may receive that same object.
        RemoveComponent(11);
    }

    public MechCountComponent mechCount
    {
        get { return (MechCountComponent)GetComponent(199); }
    }

    public bool hasMechCount
    {
        get { return HasComponent(199); }
    }

    public void AddMechCount(byte newValue)
    {
        var index = 199;
        var component = (MechCountComponent)CreateComponent(index, typeof(MechCountComponent));
        // A byte holds 0 to 255. An unchecked cast from a larger integer wraps: a count of 256 is
        // stored as 0 and 300 as 44. Range-check before converting.
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMechCount(byte newValue)
    {
        var index = 199;
        var component = (MechCountComponent)CreateComponent(index, typeof(MechCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMechCount()
    {
        RemoveComponent(199);
    }

    public MetaPartOfComponent metaPartOf
    {
        get { return (MetaPartOfComponent)GetComponent(164); }
    }

    public bool hasMetaPartOf
    {
        get { return HasComponent(164); }
    }

    public void AddMetaPartOf(string newParentMetaId)
    {
        var index = 164;
        var component = (MetaPartOfComponent)CreateComponent(index, typeof(MetaPartOfComponent));
        // The id is stored as given, with no check here for null or emptiness.
        component.parentMetaId = newParentMetaId;
        AddComponent(index, component);
    }

    public void ReplaceMetaPartOf(string newParentMetaId)
    {
        var index = 164;
        var component = (MetaPartOfComponent)CreateComponent(index, typeof(MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaPartOf()
    {
        RemoveComponent(164);
    }

    public MetaRef metaRef
    {
        get { return (MetaRef)GetComponent(165); }
    }

    public bool hasMetaRef
    {
        get { return HasComponent(165); }
    }

    public void AddMetaRef(MetaId newValue)
    {
        var index = 165;
        var component = (MetaRef)CreateComponent(index, typeof(MetaRef));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMetaRef(MetaId newValue)
    {
        var index = 165;
        var component = (MetaRef)CreateComponent(index, typeof(MetaRef));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaRef()
    {
        RemoveComponent(165);
    }

    public MetaSourceLinkComponent metaSourceLink
    {
        get { return (MetaSourceLinkComponent)GetComponent(166); }
    }

    public bool hasMetaSourceLink
    {
        get { return HasComponent(166); }
    }

    public void AddMetaSourceLink(MetaSourceLink newLink)
    {
        var index = 166;
        var component = (MetaSourceLinkComponent)CreateComponent(index, typeof(MetaSourceLinkComponent));
        component.link = newLink;
        AddComponent(index, component);
    }

    public void ReplaceMetaSourceLink(MetaSourceLink newLink)
    {
        var index = 166;
        var component = (MetaSourceLinkComponent)CreateComponent(index, typeof(MetaSourceLinkComponent));
        component.link = newLink;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaSourceLink()
    {
        RemoveComponent(166);
    }

    public MobilityPerkDescriptionComponent mobilityPerkDescription
    {
        get { return (MobilityPerkDescriptionComponent)GetComponent(46); }
    }

    public bool hasMobilityPerkDescription
    {
        get { return HasComponent(46); }
    }

    public void AddMobilityPerkDescription(float newSpeedBoost, float newDuration)
    {
        var index = 46;
        var component = (MobilityPerkDescriptionComponent)CreateComponent(index, typeof(MobilityPerkDescriptionComponent));
        component.speedBoost = newSpeedBoost;
        component.duration = newDuration;
        AddComponent(index, component);
    }

    public void ReplaceMobilityPerkDescription(float newSpeedBoost, float newDuration)
    {
        var index = 46;
        var component = (MobilityPerkDescriptionComponent)CreateComponent(index, typeof(MobilityPerkDescriptionComponent));
        component.speedBoost = newSpeedBoost;
        component.duration = newDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveMobilityPerkDescription()
    {
        RemoveComponent(46);
    }

    public MultipleCooldownComponent multipleCooldown
    {
        get { return (MultipleCooldownComponent)GetComponent(113); }
    }

    public bool hasMultipleCooldown
    {
        get { return HasComponent(113); }
    }

    public void AddMultipleCooldown(List<float> newTimeToExpire, float newDelay)
    {
        var index = 113;
        var component = (MultipleCooldownComponent)CreateComponent(index, typeof(MultipleCooldownComponent));
        // The list is stored by reference, not copied. If the caller edits it in place afterwards,
        // this component changes without any replace event. Systems that react to changes only see
        // new values after ReplaceMultipleCooldown.
        component.timeToExpire = newTimeToExpire;
        // delay sits beside the shared list in the same component. Replacing only one of them
        // still needs both values passed in, since a fresh or pooled component is filled each
        // time.
        component.delay = newDelay;
        AddComponent(index, component);
    }

    public void ReplaceMultipleCooldown(List<float> newTimeToExpire, float newDelay)
    {
        var index = 113;
        var component = (MultipleCooldownComponent)CreateComponent(index, typeof(MultipleCooldownComponent));
        component.timeToExpire = newTimeToExpire;
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveMultipleCooldown()
    {
        RemoveComponent(113);
    }

    public MultipleCooldownDescriptionComponent multipleCooldownDescription
    {
        get { return (MultipleCooldownDescriptionComponent)GetComponent(114); }
    }

    public bool hasMultipleCooldownDescription
    {
        get { return HasComponent(114); }
    }

    public void AddMultipleCooldownDescription(FloatField newCooldownTime, IntField newStackSize, FloatField newDelay, BoolField newIsSequential)
    {
        var index = 114;
        var component = (MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(MultipleCooldownDescriptionComponent));
        // All four settings are written together, so a Replace never leaves a mix of old and new
        // description values.
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        AddComponent(index, component);
    }

    public void ReplaceMultipleCooldownDescription(FloatField newCooldownTime, IntField newStackSize, FloatField newDelay, BoolField newIsSequential)
    {
        var index = 114;
        var component = (MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        ReplaceComponent(index, component);
    }

    public void RemoveMultipleCooldownDescription()
    {
        RemoveComponent(114);
    }
}
