/*
 * Gives the client ECS entity typed accessors for a run of gameplay components: drop-item wall
 * shield settings, drop teams, dynamic environments, edge falls, effects, identity, explosions,
 * factions, float fields and following. Each data component is looked up by a fixed slot number
 * from ClientComponentsLookup and offers a getter, a has-check, and Add, Replace and Remove calls
 * that go through the Entitas Entity base class. Add and Replace both get an instance from
 * CreateComponent, which reuses one from that slot's pool when it can, write every argument onto
 * it, then attach it. Tag components carry no data and are shown as bool properties that add or
 * remove the tag. Add needs the component to be absent and Remove needs it present, while Replace
 * works either way.
 */
using Entitas;

public sealed partial class ClientEntity : Entity {
    /// <summary>
    /// Replaces the settings buffer if the entity has the component, or adds it if not, so calling
    /// it twice with different lists is fine.
    /// </summary>
    public void ReplaceDropItemWallShieldAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ClientComponentsLookup.DropItemWallShieldAbilitySettings;
        // CreateComponent hands back a pooled instance for this slot when one is free, so the
        // buffer field may still hold the last owner's list until the next line overwrites it.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent));
        // The list is assigned, not copied, so later changes the caller makes to it show up in the
        // component without any replace event.
        component.settingsBuffer = newSettingsBuffer;
        // Entitas raises its replaced event here, and when a different instance was attached it
        // returns the old one to the pool for reuse.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws if the entity lacks the component, so callers not sure of its state should
    /// check it first.
    /// </summary>
    public void RemoveDropItemWallShieldAbilitySettings() {
        RemoveComponent(ClientComponentsLookup.DropItemWallShieldAbilitySettings);
    }

    /// <summary>
    /// A data-free tag: reading it checks whether the slot is filled, and writing true or false
    /// attaches or detaches the tag.
    /// </summary>
    public bool isDropTeam {
        get { return HasComponent(ClientComponentsLookup.DropTeam); }
        set {
            // Without this check, setting true twice would make AddComponent throw on a duplicate
            // and setting false on an untagged entity would make RemoveComponent throw; with it
            // both are no-ops.
            if (value != isDropTeam) {
                var index = ClientComponentsLookup.DropTeam;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // A recycled instance is taken from the slot's pool if there is one; otherwise
                    // the dropTeamComponent member is attached, which works because the tag
                    // carries no fields to keep apart.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dropTeamComponent;

                    AddComponent(index, component);
                } else {
                    // Removing hands the tag instance back to the slot's pool, where the next true
                    // assignment can pop it again.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Entitas throws if the component is absent, so check hasDropTeamMember before reading it.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent dropTeamMember { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)GetComponent(ClientComponentsLookup.DropTeamMember); } }
    public bool hasDropTeamMember { get { return HasComponent(ClientComponentsLookup.DropTeamMember); } }

    /// <summary>
    /// Builds the member record from a character and its weapon list; throws if the entity already
    /// has one, in which case ReplaceDropTeamMember is the call to use.
    /// </summary>
    public void AddDropTeamMember(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberCharacter newCharacter, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberWeapon> newWeapons) {
        var index = ClientComponentsLookup.DropTeamMember;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent));
        component.character = newCharacter;
        // The weapons list is stored by reference, so the entity shares it with whoever built it.
        component.weapons = newWeapons;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same build as AddDropTeamMember, but an existing member record is swapped out rather than
    /// rejected, and one is added if missing.
    /// </summary>
    public void ReplaceDropTeamMember(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberCharacter newCharacter, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberWeapon> newWeapons) {
        var index = ClientComponentsLookup.DropTeamMember;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent));
        component.character = newCharacter;
        component.weapons = newWeapons;
        ReplaceComponent(index, component);
    }

    public void RemoveDropTeamMember() {
        RemoveComponent(ClientComponentsLookup.DropTeamMember);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent dropTeamSlot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)GetComponent(ClientComponentsLookup.DropTeamSlot); } }
    public bool hasDropTeamSlot { get { return HasComponent(ClientComponentsLookup.DropTeamSlot); } }

    /// <summary>
    /// Slot is an unsigned value, so negative numbers cannot be passed; AddDropTeamSlot(3) followed
    /// by AddDropTeamSlot(4) throws, while ReplaceDropTeamSlot(4) would move the entity to slot 4.
    /// </summary>
    public void AddDropTeamSlot(uint newValue) {
        var index = ClientComponentsLookup.DropTeamSlot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call attaches a fresh or pooled instance rather than editing the attached one, so
    /// groups and reactive systems see the change through the replaced event.
    /// </summary>
    public void ReplaceDropTeamSlot(uint newValue) {
        var index = ClientComponentsLookup.DropTeamSlot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDropTeamSlot() {
        RemoveComponent(ClientComponentsLookup.DropTeamSlot);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent dynamicEnvironment { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)GetComponent(ClientComponentsLookup.DynamicEnvironment); } }
    public bool hasDynamicEnvironment { get { return HasComponent(ClientComponentsLookup.DynamicEnvironment); } }

    /// <summary>
    /// Stores an id string, a time scale and whether it starts active, all three set before the
    /// component is attached so systems watching the add see complete data.
    /// </summary>
    public void AddDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = ClientComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        AddComponent(index, component);
    }

    /// <summary>
    /// All three fields are rewritten even if only one changed, because the instance may come from
    /// the pool with another entity's values.
    /// </summary>
    public void ReplaceDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = ClientComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        ReplaceComponent(index, component);
    }

    public void RemoveDynamicEnvironment() {
        RemoveComponent(ClientComponentsLookup.DynamicEnvironment);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent dynamicEnvironmentLink { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)GetComponent(ClientComponentsLookup.DynamicEnvironmentLink); } }
    public bool hasDynamicEnvironmentLink { get { return HasComponent(ClientComponentsLookup.DynamicEnvironmentLink); } }

    /// <summary>
    /// Links this entity to another entity by its CcgEntityId plus a Vector3 offset; the link holds
    /// an id, not a reference, so the target must be looked up by that id.
    /// </summary>
    public void AddDynamicEnvironmentLink(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDynamicObjectId, UnityEngine.Vector3 newOffset) {
        var index = ClientComponentsLookup.DynamicEnvironmentLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent));
        component.dynamicObjectId = newDynamicObjectId;
        component.offset = newOffset;
        AddComponent(index, component);
    }

    /// <summary>
    /// Vector3 is a struct, so the offset is copied in and later edits to the caller's vector do
    /// not reach the component.
    /// </summary>
    public void ReplaceDynamicEnvironmentLink(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDynamicObjectId, UnityEngine.Vector3 newOffset) {
        var index = ClientComponentsLookup.DynamicEnvironmentLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent));
        component.dynamicObjectId = newDynamicObjectId;
        component.offset = newOffset;
        ReplaceComponent(index, component);
    }

    public void RemoveDynamicEnvironmentLink() {
        RemoveComponent(ClientComponentsLookup.DynamicEnvironmentLink);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent dynamicEnvironmentObjectTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)GetComponent(ClientComponentsLookup.DynamicEnvironmentObjectTime); } }
    public bool hasDynamicEnvironmentObjectTime { get { return HasComponent(ClientComponentsLookup.DynamicEnvironmentObjectTime); } }

    /// <summary>
    /// Holds a single float time for a dynamic environment object; Replace is the call for updating
    /// it on each tick once it is present.
    /// </summary>
    public void AddDynamicEnvironmentObjectTime(float newTime) {
        var index = ClientComponentsLookup.DynamicEnvironmentObjectTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent));
        component.time = newTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Calling this with the same time value still raises a replaced event, as nothing here
    /// compares old and new values.
    /// </summary>
    public void ReplaceDynamicEnvironmentObjectTime(float newTime) {
        var index = ClientComponentsLookup.DynamicEnvironmentObjectTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent));
        component.time = newTime;
        ReplaceComponent(index, component);
    }

    public void RemoveDynamicEnvironmentObjectTime() {
        RemoveComponent(ClientComponentsLookup.DynamicEnvironmentObjectTime);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent dynamicEnvironmentViewLink { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent)GetComponent(ClientComponentsLookup.DynamicEnvironmentViewLink); } }
    public bool hasDynamicEnvironmentViewLink { get { return HasComponent(ClientComponentsLookup.DynamicEnvironmentViewLink); } }

    /// <summary>
    /// Unlike DynamicEnvironmentLink, which stores an id, this keeps a direct reference to an
    /// object implementing IDynamicEnvironment.
    /// </summary>
    public void AddDynamicEnvironmentViewLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.IDynamicEnvironment newDynamicObject) {
        var index = ClientComponentsLookup.DynamicEnvironmentViewLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent));
        component.dynamicObject = newDynamicObject;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps the referenced environment object, adding the component if the entity has none.
    /// </summary>
    public void ReplaceDynamicEnvironmentViewLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.IDynamicEnvironment newDynamicObject) {
        var index = ClientComponentsLookup.DynamicEnvironmentViewLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent));
        component.dynamicObject = newDynamicObject;
        ReplaceComponent(index, component);
    }

    public void RemoveDynamicEnvironmentViewLink() {
        RemoveComponent(ClientComponentsLookup.DynamicEnvironmentViewLink);
    }

    /// <summary>
    /// Entitas throws on access when the component is absent, so hasEdgeFall should guard reads.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent edgeFall { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent)GetComponent(ClientComponentsLookup.EdgeFall); } }
    public bool hasEdgeFall { get { return HasComponent(ClientComponentsLookup.EdgeFall); } }

    /// <summary>
    /// Holds one Vector3 value; Add throws if an edge fall is already attached, so ReplaceEdgeFall
    /// is the safe call when the state is unknown.
    /// </summary>
    public void AddEdgeFall(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.EdgeFall;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceEdgeFall(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.EdgeFall;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveEdgeFall() {
        RemoveComponent(ClientComponentsLookup.EdgeFall);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent effectAsParticleSpawnRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent)GetComponent(ClientComponentsLookup.EffectAsParticleSpawnRequest); } }
    public bool hasEffectAsParticleSpawnRequest { get { return HasComponent(ClientComponentsLookup.EffectAsParticleSpawnRequest); } }

    /// <summary>
    /// The asset reference is typed as object, so any value is accepted here and its real type is
    /// only checked by whatever reads it; the bool sets whether the spawned system is rotated.
    /// </summary>
    public void AddEffectAsParticleSpawnRequest(object newSystemAssetReference, bool newRotateSystem) {
        var index = ClientComponentsLookup.EffectAsParticleSpawnRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent));
        component.systemAssetReference = newSystemAssetReference;
        component.rotateSystem = newRotateSystem;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both fields are overwritten on the pooled or new instance, so no asset reference from an
    /// earlier owner survives.
    /// </summary>
    public void ReplaceEffectAsParticleSpawnRequest(object newSystemAssetReference, bool newRotateSystem) {
        var index = ClientComponentsLookup.EffectAsParticleSpawnRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent));
        component.systemAssetReference = newSystemAssetReference;
        component.rotateSystem = newRotateSystem;
        ReplaceComponent(index, component);
    }

    public void RemoveEffectAsParticleSpawnRequest() {
        RemoveComponent(ClientComponentsLookup.EffectAsParticleSpawnRequest);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent effectId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent)GetComponent(ClientComponentsLookup.EffectId); } }
    public bool hasEffectId { get { return HasComponent(ClientComponentsLookup.EffectId); } }

    /// <summary>
    /// The id is an unsigned integer, stored as given with no range or duplicate check across
    /// entities.
    /// </summary>
    public void AddEffectId(uint newId) {
        var index = ClientComponentsLookup.EffectId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    public void ReplaceEffectId(uint newId) {
        var index = ClientComponentsLookup.EffectId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    public void RemoveEffectId() {
        RemoveComponent(ClientComponentsLookup.EffectId);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent effectState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent)GetComponent(ClientComponentsLookup.EffectState); } }
    public bool hasEffectState { get { return HasComponent(ClientComponentsLookup.EffectState); } }

    /// <summary>
    /// Carries six fields naming the victim entity, the damage kind, two float timers, and unsigned
    /// damage and stack amounts; all six are written before attaching.
    /// </summary>
    public void AddEffectState(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageKind, float newDuration, float newTimeToDestroy, uint newDamageAmount, uint newStackAmount) {
        var index = ClientComponentsLookup.EffectState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent));
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.duration = newDuration;
        component.timeToDestroy = newTimeToDestroy;
        component.damageAmount = newDamageAmount;
        component.stackAmount = newStackAmount;
        AddComponent(index, component);
    }

    /// <summary>
    /// Used to update any one field, such as the stack amount, by passing the current values for
    /// the others; for example, taking stackAmount from 2 to 3 means resending all six values with
    /// only that one changed.
    /// </summary>
    public void ReplaceEffectState(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageKind, float newDuration, float newTimeToDestroy, uint newDamageAmount, uint newStackAmount) {
        var index = ClientComponentsLookup.EffectState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent));
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.duration = newDuration;
        component.timeToDestroy = newTimeToDestroy;
        component.damageAmount = newDamageAmount;
        component.stackAmount = newStackAmount;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws through Entitas if no effect state is attached.
    /// </summary>
    public void RemoveEffectState() {
        RemoveComponent(ClientComponentsLookup.EffectState);
    }

    /// <summary>
    /// Tag toggle with the same guard as isDropTeam: assigning the current value does nothing,
    /// which avoids Entitas throwing on a duplicate add or a missing remove.
    /// </summary>
    public bool isEndAbilityWatcher {
        get { return HasComponent(ClientComponentsLookup.EndAbilityWatcher); }
        set {
            if (value != isEndAbilityWatcher) {
                var index = ClientComponentsLookup.EndAbilityWatcher;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Falls back to the endAbilityWatcherComponent member when the pool for this
                    // slot is empty.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : endAbilityWatcherComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds the entity's CcgEntityId, the same id type other components here such as EffectState
    /// and DynamicEnvironmentLink use to point at entities.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent entityIdentity { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent)GetComponent(ClientComponentsLookup.EntityIdentity); } }
    public bool hasEntityIdentity { get { return HasComponent(ClientComponentsLookup.EntityIdentity); } }

    /// <summary>
    /// Throws if an identity is already set; nothing here checks that the id is unique among
    /// entities.
    /// </summary>
    public void AddEntityIdentity(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue) {
        var index = ClientComponentsLookup.EntityIdentity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps the identity value; any lookup kept elsewhere and keyed by the old id is not touched
    /// here.
    /// </summary>
    public void ReplaceEntityIdentity(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue) {
        var index = ClientComponentsLookup.EntityIdentity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveEntityIdentity() {
        RemoveComponent(ClientComponentsLookup.EntityIdentity);
    }

    /// <summary>
    /// Tag toggle: isExplosion = true on an untagged entity attaches the tag, a second true is
    /// ignored, and false removes it.
    /// </summary>
    public bool isExplosion {
        get { return HasComponent(ClientComponentsLookup.Explosion); }
        set {
            if (value != isExplosion) {
                var index = ClientComponentsLookup.Explosion;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : explosionComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent faction { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent)GetComponent(ClientComponentsLookup.Faction); } }
    public bool hasFaction { get { return HasComponent(ClientComponentsLookup.Faction); } }

    /// <summary>
    /// Stores a FactionType value from the shared model; Add throws if a faction is already
    /// attached.
    /// </summary>
    public void AddFaction(Talvitec.Jas.Shared.Model.FactionType newFaction) {
        var index = ClientComponentsLookup.Faction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent));
        component.faction = newFaction;
        AddComponent(index, component);
    }

    public void ReplaceFaction(Talvitec.Jas.Shared.Model.FactionType newFaction) {
        var index = ClientComponentsLookup.Faction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent));
        component.faction = newFaction;
        ReplaceComponent(index, component);
    }

    public void RemoveFaction() {
        RemoveComponent(ClientComponentsLookup.Faction);
    }

    /// <summary>
    /// The component type here is FloatField itself, cast from the slot's stored instance like
    /// every other getter.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField floatField { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField)GetComponent(ClientComponentsLookup.FloatField); } }
    public bool hasFloatField { get { return HasComponent(ClientComponentsLookup.FloatField); } }

    /// <summary>
    /// Stores one float; Add throws if the entity already has a float field.
    /// </summary>
    public void AddFloatField(float newValue) {
        var index = ClientComponentsLookup.FloatField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Reattaches with the new float, raising a replaced event even when the value is unchanged.
    /// </summary>
    public void ReplaceFloatField(float newValue) {
        var index = ClientComponentsLookup.FloatField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveFloatField() {
        RemoveComponent(ClientComponentsLookup.FloatField);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent following { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent)GetComponent(ClientComponentsLookup.Following); } }
    public bool hasFollowing { get { return HasComponent(ClientComponentsLookup.Following); } }

    /// <summary>
    /// Holds a direct reference to a UnityEngine.GameObject; Add throws if a following component is
    /// already present.
    /// </summary>
    public void AddFollowing(UnityEngine.GameObject newFollowingObject) {
        var index = ClientComponentsLookup.Following;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent));
        component.followingObject = newFollowingObject;
        // Attaching raises the added event, so any group matching this component gets the entity
        // only after followingObject has been set.
        AddComponent(index, component);
    }
}
