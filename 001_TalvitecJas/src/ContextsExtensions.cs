/*
 * Adds extension methods that find entities by a component value on the client, server and meta
 * contexts, so systems can look them up without scanning a group. Each method asks its context for
 * an entity index by name, casts it to the concrete Entitas index type for that entity and key,
 * and queries it. GetEntityWith methods use a PrimaryEntityIndex and return a single entity for a
 * key. GetEntitiesWith methods use an EntityIndex and return a set, because many entities may
 * carry the same key. An index must be registered on the context under the exact name used here
 * before any lookup can succeed.
 */
using System.Collections.Generic;
using Entitas;

public static class ContextsExtensions {
    /// <summary>
    /// The Actor index is primary, so it holds at most one client entity per CcgActorId. The method
    /// returns null when no entity has the id.
    /// </summary>
    public static ClientEntity GetEntityWithActor(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgActorId ActorId) {
        // The cast goes through object because GetEntityIndex returns an untyped index. If "Actor"
        // was registered with a different entity or key type, the cast throws InvalidCastException
        // at run time; the compiler cannot catch the mismatch.
        return ((Entitas.PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>)(object)context.GetEntityIndex("Actor")).GetEntity(ActorId);
    }
    /// <summary>
    /// This is the server counterpart of the client lookup above. Each context keeps its own index,
    /// so one CcgActorId can resolve to different entities on client and server.
    /// </summary>
    public static ServerEntity GetEntityWithActor(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgActorId ActorId) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>)(object)context.GetEntityIndex("Actor")).GetEntity(ActorId);
    }
    /// <summary>
    /// AgroId is a primary key on the server: each AgroId identifies one entity, and the result is
    /// null if none has it.
    /// </summary>
    public static ServerEntity GetEntityWithAgroId(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroId id) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroId>)(object)context.GetEntityIndex("AgroId")).GetEntity(id);
    }
    /// <summary>
    /// This index is keyed by the owner's CcgEntityId, not by AgroId, and it is not primary. For
    /// example, if two agro entities name the same owner, both are in the returned set, while
    /// GetEntityWithAgroId still finds each of them alone.
    /// </summary>
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithAgroOwnerId(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId ownerId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("AgroOwnerId")).GetEntities(ownerId);
    }
    /// <summary>
    /// AnimatableObject is indexed by a string on all three contexts. Each overload reads only its
    /// own context, so a match on the server says nothing about client or meta entities.
    /// </summary>
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithAnimatableObject(this ServerContext context, string id) {
        return ((Entitas.EntityIndex<ServerEntity, string>)(object)context.GetEntityIndex("AnimatableObject")).GetEntities(id);
    }
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithAnimatableObject(this ClientContext context, string id) {
        return ((Entitas.EntityIndex<ClientEntity, string>)(object)context.GetEntityIndex("AnimatableObject")).GetEntities(id);
    }
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithAnimatableObject(this MetaContext context, string id) {
        return ((Entitas.EntityIndex<MetaEntity, string>)(object)context.GetEntityIndex("AnimatableObject")).GetEntities(id);
    }
    /// <summary>
    /// Beacon uses uint keys and exists only on the meta and server contexts; no client overload is
    /// defined.
    /// </summary>
    public static MetaEntity GetEntityWithBeacon(this MetaContext context, uint id) {
        return ((Entitas.PrimaryEntityIndex<MetaEntity, uint>)(object)context.GetEntityIndex("Beacon")).GetEntity(id);
    }
    public static ServerEntity GetEntityWithBeacon(this ServerContext context, uint id) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, uint>)(object)context.GetEntityIndex("Beacon")).GetEntity(id);
    }
    /// <summary>
    /// The four Block...InputOf indexes exist only on the client and are keyed by the id of the
    /// blocked entity. Each one returns the entities whose component points at that id.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithBlockAbilityInputOf(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId blockedEntityId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("BlockAbilityInputOf")).GetEntities(blockedEntityId);
    }
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithBlockLookInputOf(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId blockedEntityId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("BlockLookInputOf")).GetEntities(blockedEntityId);
    }
    /// <summary>
    /// Example: if two entities each hold BlockMovementInputOf with the same target id X, asking
    /// for X returns a set holding both, and movement input for X is still blocked after either one
    /// is removed.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithBlockMovementInputOf(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId blockedEntityId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("BlockMovementInputOf")).GetEntities(blockedEntityId);
    }
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithBlockWeaponInputOf(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId blockedEntityId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("BlockWeaponInputOf")).GetEntities(blockedEntityId);
    }
    /// <summary>
    /// BossDeathSequenceSettings is indexed only on the meta context, by a string id.
    /// </summary>
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithBossDeathSequenceSettings(this MetaContext context, string id) {
        return ((Entitas.EntityIndex<MetaEntity, string>)(object)context.GetEntityIndex("BossDeathSequenceSettings")).GetEntities(id);
    }
    /// <summary>
    /// Character is keyed by a BlueprintId from the meta engine model, not by a CcgEntityId. The
    /// index is not primary, so several characters built from one blueprint all appear in the
    /// result.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithCharacter(this ClientContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId id) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("Character")).GetEntities(id);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithCharacter(this ServerContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId id) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("Character")).GetEntities(id);
    }
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithCharacter(this MetaContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId id) {
        return ((Entitas.EntityIndex<MetaEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("Character")).GetEntities(id);
    }
    /// <summary>
    /// ClientGhost and ReplicationId both take uint replication ids, but they are separate indexes.
    /// A ghost found here need not be the entity that GetEntityWithReplicationId returns for the
    /// same number.
    /// </summary>
    public static ClientEntity GetEntityWithClientGhost(this ClientContext context, uint replicationId) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, uint>)(object)context.GetEntityIndex("ClientGhost")).GetEntity(replicationId);
    }
    /// <summary>
    /// DamageAbsorber is keyed by the id of the defended entity, so the set holds every absorber
    /// attached to that defender.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithDamageAbsorber(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId defendId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("DamageAbsorber")).GetEntities(defendId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithDamageAbsorber(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId defendId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("DamageAbsorber")).GetEntities(defendId);
    }
    /// <summary>
    /// DamageFactorOf exists only on the server and is keyed by the modified entity's id. A caller
    /// that combines factors has to handle any number of matches, including none.
    /// </summary>
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithDamageFactorOf(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId modEntityId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("DamageFactorOf")).GetEntities(modEntityId);
    }
    /// <summary>
    /// DamageZoneGroupId is a primary key, so at most one server entity stands for a given group.
    /// </summary>
    public static ServerEntity GetEntityWithDamageZoneGroup(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId id) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId>)(object)context.GetEntityIndex("DamageZoneGroup")).GetEntity(id);
    }
    /// <summary>
    /// DeathZone is indexed only on the meta context.
    /// </summary>
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithDeathZone(this MetaContext context, string id) {
        return ((Entitas.EntityIndex<MetaEntity, string>)(object)context.GetEntityIndex("DeathZone")).GetEntities(id);
    }
    /// <summary>
    /// DynamicEnvironment is a primary string index on every context: one entity per environment
    /// id. Links to an environment are kept in the separate DynamicEnvironmentLink index.
    /// </summary>
    public static ClientEntity GetEntityWithDynamicEnvironment(this ClientContext context, string id) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, string>)(object)context.GetEntityIndex("DynamicEnvironment")).GetEntity(id);
    }
    public static ServerEntity GetEntityWithDynamicEnvironment(this ServerContext context, string id) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, string>)(object)context.GetEntityIndex("DynamicEnvironment")).GetEntity(id);
    }
    public static MetaEntity GetEntityWithDynamicEnvironment(this MetaContext context, string id) {
        return ((Entitas.PrimaryEntityIndex<MetaEntity, string>)(object)context.GetEntityIndex("DynamicEnvironment")).GetEntity(id);
    }
    /// <summary>
    /// This index is keyed by the CcgEntityId of the dynamic object, not its string id. For
    /// example, every entity linked to the object whose id is D is returned together when querying
    /// D.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithDynamicEnvironmentLink(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId dynamicObjectId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("DynamicEnvironmentLink")).GetEntities(dynamicObjectId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithDynamicEnvironmentLink(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId dynamicObjectId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("DynamicEnvironmentLink")).GetEntities(dynamicObjectId);
    }
    /// <summary>
    /// EffectId is a primary uint index that exists only on the client.
    /// </summary>
    public static ClientEntity GetEntityWithEffectId(this ClientContext context, uint id) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, uint>)(object)context.GetEntityIndex("EffectId")).GetEntity(id);
    }
    /// <summary>
    /// EffectState is keyed by the victim's id, so the set gathers every effect currently held
    /// against one victim.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithEffectState(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId victimId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("EffectState")).GetEntities(victimId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithEffectState(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId victimId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("EffectState")).GetEntities(victimId);
    }
    /// <summary>
    /// EntityIdentity maps a CcgEntityId to one entity, and most other CcgEntityId keys in this
    /// class refer to ids resolved here. The result is null when the id has no entity in this
    /// context.
    /// </summary>
    public static ClientEntity GetEntityWithEntityIdentity(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId value) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("EntityIdentity")).GetEntity(value);
    }
    public static ServerEntity GetEntityWithEntityIdentity(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId value) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("EntityIdentity")).GetEntity(value);
    }
    /// <summary>
    /// HermitDotAccumulatorKey is a composite key with one accumulator per key.
    /// GetEntitiesWithHermitDotAccumulatorVictimId below lists every accumulator for a victim,
    /// whatever the other parts of their keys are.
    /// </summary>
    public static ServerEntity GetEntityWithHermitDotAccumulatorKey(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulatorKey key) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulatorKey>)(object)context.GetEntityIndex("HermitDotAccumulatorKey")).GetEntity(key);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithHermitDotAccumulatorVictimId(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId victimId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("HermitDotAccumulatorVictimId")).GetEntities(victimId);
    }
    /// <summary>
    /// This index is primary and keyed by victim id, so each victim has at most one delayed instant
    /// damage entity. The HermitDotEffect index below, keyed the same way, allows many entities per
    /// victim.
    /// </summary>
    public static ServerEntity GetEntityWithHermitDotDelayedInstantDamage(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId victimId) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("HermitDotDelayedInstantDamage")).GetEntity(victimId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithHermitDotEffect(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId victimId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("HermitDotEffect")).GetEntities(victimId);
    }
    /// <summary>
    /// MetaId is a primary key on the meta context. MetaParentId below uses the same key type
    /// without being primary, so one MetaId finds an entity here and its children there.
    /// </summary>
    public static MetaEntity GetEntityWithMetaId(this MetaContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId value) {
        return ((Entitas.PrimaryEntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>)(object)context.GetEntityIndex("MetaId")).GetEntity(value);
    }
    /// <summary>
    /// Example: if meta entities B and C both have MetaParentId equal to A, querying A returns {B,
    /// C}, while GetEntityWithMetaId(A) returns A itself.
    /// </summary>
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithMetaParentId(this MetaContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId value) {
        return ((Entitas.EntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>)(object)context.GetEntityIndex("MetaParentId")).GetEntities(value);
    }
    /// <summary>
    /// MetaPartOf takes the parent's meta id as a string, not as a MetaId, so callers holding a
    /// MetaId must pass its string form to match.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithMetaPartOf(this ClientContext context, string parentMetaId) {
        return ((Entitas.EntityIndex<ClientEntity, string>)(object)context.GetEntityIndex("MetaPartOf")).GetEntities(parentMetaId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithMetaPartOf(this ServerContext context, string parentMetaId) {
        return ((Entitas.EntityIndex<ServerEntity, string>)(object)context.GetEntityIndex("MetaPartOf")).GetEntities(parentMetaId);
    }
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithMetaPartOf(this MetaContext context, string parentMetaId) {
        return ((Entitas.EntityIndex<MetaEntity, string>)(object)context.GetEntityIndex("MetaPartOf")).GetEntities(parentMetaId);
    }
    /// <summary>
    /// MetaRef exists only on the server and returns every server entity that refers to the given
    /// MetaId.
    /// </summary>
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithMetaRef(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId value) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>)(object)context.GetEntityIndex("MetaRef")).GetEntities(value);
    }
    /// <summary>
    /// MetaSourceLink is used as the key itself, so matches depend on how that type defines
    /// equality and hash codes.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithMetaSourceLink(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink link) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>)(object)context.GetEntityIndex("MetaSourceLink")).GetEntities(link);
    }
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithMetaSourceLink(this MetaContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink link) {
        return ((Entitas.EntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>)(object)context.GetEntityIndex("MetaSourceLink")).GetEntities(link);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithMetaSourceLink(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink link) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>)(object)context.GetEntityIndex("MetaSourceLink")).GetEntities(link);
    }
    /// <summary>
    /// OwnerId is keyed by CcgActorId, not CcgEntityId, so all entities owned by one actor come
    /// back together.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithOwnerId(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgActorId Value) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>)(object)context.GetEntityIndex("OwnerId")).GetEntities(Value);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithOwnerId(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgActorId Value) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>)(object)context.GetEntityIndex("OwnerId")).GetEntities(Value);
    }
    /// <summary>
    /// Parent returns the children of an entity, keyed by the parent's CcgEntityId; an entity with
    /// no children yields no members.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithParent(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId Value) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("Parent")).GetEntities(Value);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithParent(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId Value) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("Parent")).GetEntities(Value);
    }
    /// <summary>
    /// Move speed factors are indexed twice, by the entity that provides them and by the entity
    /// they affect. A factor can therefore be found from either side.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithPhysicsMoveSpeedFactorParent(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId parent) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("PhysicsMoveSpeedFactorParent")).GetEntities(parent);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithPhysicsMoveSpeedFactorParent(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId parent) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("PhysicsMoveSpeedFactorParent")).GetEntities(parent);
    }
    /// <summary>
    /// The target index returns every factor acting on one entity, which is the set a caller
    /// combines to get the final speed.
    /// </summary>
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithPhysicsMoveSpeedFactorTarget(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId target) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("PhysicsMoveSpeedFactorTarget")).GetEntities(target);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithPhysicsMoveSpeedFactorTarget(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId target) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("PhysicsMoveSpeedFactorTarget")).GetEntities(target);
    }
    /// <summary>
    /// Projectile is a primary uint index that exists only on the client.
    /// </summary>
    public static ClientEntity GetEntityWithProjectile(this ClientContext context, uint id) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, uint>)(object)context.GetEntityIndex("Projectile")).GetEntity(id);
    }
    /// <summary>
    /// RepairPerkBoost is primary and keyed by the parent's id, so each parent has at most one
    /// boost entity on the server.
    /// </summary>
    public static ServerEntity GetEntityWithRepairPerkBoost(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId parentId) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("RepairPerkBoost")).GetEntity(parentId);
    }
    /// <summary>
    /// ReplicationId is a primary uint index on all three contexts. Each context resolves the
    /// number against its own entities only.
    /// </summary>
    public static ClientEntity GetEntityWithReplicationId(this ClientContext context, uint Value) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, uint>)(object)context.GetEntityIndex("ReplicationId")).GetEntity(Value);
    }
    public static ServerEntity GetEntityWithReplicationId(this ServerContext context, uint Value) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, uint>)(object)context.GetEntityIndex("ReplicationId")).GetEntity(Value);
    }
    public static MetaEntity GetEntityWithReplicationId(this MetaContext context, uint Value) {
        return ((Entitas.PrimaryEntityIndex<MetaEntity, uint>)(object)context.GetEntityIndex("ReplicationId")).GetEntity(Value);
    }
    /// <summary>
    /// Scenario is keyed by an actor id, with one scenario entity per actor on the client.
    /// </summary>
    public static ClientEntity GetEntityWithScenario(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgActorId actorId) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>)(object)context.GetEntityIndex("Scenario")).GetEntity(actorId);
    }
    /// <summary>
    /// SrvPlayerIdentity exists only on the server and maps a PlayerId to one entity, or null if no
    /// entity has it.
    /// </summary>
    public static ServerEntity GetEntityWithSrvPlayerIdentity(this ServerContext context, Talvitec.Jas.Shared.Model.PlayerId Value) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.Model.PlayerId>)(object)context.GetEntityIndex("SrvPlayerIdentity")).GetEntity(Value);
    }
    /// <summary>
    /// SwarmClientState holds one client entity per swarm id.
    /// </summary>
    public static ClientEntity GetEntityWithSwarmClientState(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId swarmId) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("SwarmClientState")).GetEntity(swarmId);
    }
    /// <summary>
    /// UniqueSourceDotEffectKey is a primary key, so a second dot effect with an equal key cannot
    /// be held in this index alongside the first.
    /// </summary>
    public static ServerEntity GetEntityWithUniqueSourceDotEffect(this ServerContext context, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect.UniqueSourceDotEffectKey key) {
        return ((Entitas.PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect.UniqueSourceDotEffectKey>)(object)context.GetEntityIndex("UniqueSourceDotEffect")).GetEntity(key);
    }
    /// <summary>
    /// ViewControllerLoadingRequest allows at most one pending request entity per entity id on the
    /// client.
    /// </summary>
    public static ClientEntity GetEntityWithViewControllerLoadingRequest(this ClientContext context, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId entityId) {
        return ((Entitas.PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>)(object)context.GetEntityIndex("ViewControllerLoadingRequest")).GetEntity(entityId);
    }
    /// <summary>
    /// WeaponMetaDefinitions is keyed by the weapon's BlueprintId on all three contexts. It is not
    /// primary, so several definition entities can share one weapon blueprint.
    /// </summary>
    public static System.Collections.Generic.HashSet<MetaEntity> GetEntitiesWithWeaponMetaDefinitions(this MetaContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId weaponId) {
        return ((Entitas.EntityIndex<MetaEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("WeaponMetaDefinitions")).GetEntities(weaponId);
    }
    public static System.Collections.Generic.HashSet<ServerEntity> GetEntitiesWithWeaponMetaDefinitions(this ServerContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId weaponId) {
        return ((Entitas.EntityIndex<ServerEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("WeaponMetaDefinitions")).GetEntities(weaponId);
    }
    public static System.Collections.Generic.HashSet<ClientEntity> GetEntitiesWithWeaponMetaDefinitions(this ClientContext context, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId weaponId) {
        return ((Entitas.EntityIndex<ClientEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>)(object)context.GetEntityIndex("WeaponMetaDefinitions")).GetEntities(weaponId);
    }
}
