/*
 * Holds one instance of each of the eight Entitas contexts, creates them together, and then runs
 * every public method marked PostConstructor, which registers the entity indices. A lazily created
 * shared instance gives global access, and its setter lets callers replace it. GetContextsCheckSum
 * builds a text description of the replication components in each context and hashes it with MD5,
 * caching the hex result on the instance. Reset clears every context in the same fixed order that
 * allContexts uses. The string constants repeat, one for one, the names passed to AddEntityIndex,
 * so indices can be looked up by name.
 */
using System.Linq;
using Entitas;

public class Contexts : global::Entitas.IContexts {

    /// <summary>
    /// Cached checksum for this instance; it stays null until the first GetContextsCheckSum call
    /// and is never recomputed after that, even if a context property is later replaced.
    /// </summary>
    string _checkSum;
    public string GetContextsCheckSum() {
        // Later calls return the cached string at once and skip the reflection walk and the
        // hashing.
        if(_checkSum != null) return _checkSum;
        string contextsData = GetContextsData();
                // The UTF-8 bytes are wrapped in a MemoryStream so the Stream overload of
                // ComputeHash can read them; both the stream and the hasher are disposed by the
                // using blocks.
                using(System.IO.MemoryStream streamSource = new(System.Text.Encoding.UTF8.GetBytes(contextsData)))
                {
                                using(var md5 = System.Security.Cryptography.MD5.Create())
                                {
                                    // MD5 always yields 16 bytes, whatever the length of the
                                    // description.
                                    var checkSum = md5.ComputeHash(streamSource);
        // BitConverter.ToString writes each byte as two uppercase hex digits joined by hyphens, so
        // the 16 digest bytes become a 47-character string (32 digits plus 15 hyphens).
        _checkSum = System.BitConverter.ToString(checkSum);
        }
        }
                    return _checkSum;
                }
    /// <summary>
    /// Builds the text that gets hashed, walking contexts in allContexts order. Each context gives
    /// "C" plus its type name, then braces around one entry per replication component: "T", the
    /// component's index, ":", its type name, then braces around "F:FieldType:fieldName;" for each
    /// public field. For example, a ServerContext whose component at index 3 is a replication type
    /// X with one public Int32 field v yields CServerContext{T3:X{F:Int32:v;}}. A context with no
    /// replication components still contributes "C&lt;name&gt;{}".
    /// </summary>
    private string GetContextsData()
    {
    System.Text.StringBuilder s = new System.Text.StringBuilder();
        // allContexts builds a new array on every access; here it is read once, for the loop.
        foreach(var context in allContexts) {
                        s.Append("C");
                        s.Append(context.GetType().Name);
                        // The position i in componentTypes is written into the text, so moving a
                        // replication component to another index changes the checksum even when
                        // its fields stay the same. Skipped, non-replication components still use
                        // up indices.
                        s.Append("{");for(int i = 0; i < context.contextInfo.componentTypes.Length; i++) {
                        var componentType = context.contextInfo.componentTypes[i];
                        // IsAssignableFrom is true for any type implementing the replication
                        // interface, so only such components are described and all others are
                        // ignored.
                        if(typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IReplicationComponent).IsAssignableFrom(componentType)) {
                                                        
                        s.Append("T");
                        s.Append(i);
                        s.Append(":");
                        s.Append(componentType.Name);
                        s.Append("{");
                        // GetFields returns public fields in no guaranteed order, so they are
                        // sorted by name to keep the text, and with it the hash, stable between
                        // runs.
                        foreach(var fieldInfo in componentType.GetFields().OrderBy(a => a.Name))
                        {
                        s.Append("F");
                        s.Append(":");
                        // Only the short type name is written, without namespace, so a field keeps
                        // the same entry as long as its type name and field name are unchanged.
                        s.Append(fieldInfo.FieldType.Name);
                        s.Append(":");
                        s.Append(fieldInfo.Name);
                        s.Append(";");
                }
                // The first brace closes the component's field list; the one after the loops
                // closes the context's block.
                s.Append("}");}}s.Append("}");}
        return s.ToString();
    }
    /// <summary>
    /// Backing field of the shared instance; null until first read or until a null is assigned.
    /// </summary>
    static Contexts _sharedInstance;
    public static Contexts sharedInstance {
        get {
            // Created on first read; assigning null through the setter makes the next read build a
            // fresh Contexts with new contexts and indices.
            if(_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        set { _sharedInstance = value; }
    }
    /// <summary>
    /// Each constant is the exact name given to one or more AddEntityIndex calls below; the same
    /// name can be used in several contexts, because each context keeps its own indices.
    /// </summary>
    public const string Actor = "Actor";
    public const string AgroId = "AgroId";
    public const string AgroOwnerId = "AgroOwnerId";
    public const string AnimatableObject = "AnimatableObject";
    public const string Beacon = "Beacon";
    public const string BlockAbilityInputOf = "BlockAbilityInputOf";
    public const string BlockLookInputOf = "BlockLookInputOf";
    public const string BlockMovementInputOf = "BlockMovementInputOf";
    public const string BlockWeaponInputOf = "BlockWeaponInputOf";
    public const string BossDeathSequenceSettings = "BossDeathSequenceSettings";
    public const string Character = "Character";
    public const string ClientGhost = "ClientGhost";
    public const string DamageAbsorber = "DamageAbsorber";
    public const string DamageFactorOf = "DamageFactorOf";
    public const string DamageZoneGroup = "DamageZoneGroup";
    public const string DeathZone = "DeathZone";
    public const string DynamicEnvironment = "DynamicEnvironment";
    public const string DynamicEnvironmentLink = "DynamicEnvironmentLink";
    public const string EffectId = "EffectId";
    public const string EffectState = "EffectState";
    public const string EntityIdentity = "EntityIdentity";
    public const string HermitDotAccumulatorKey = "HermitDotAccumulatorKey";
    public const string HermitDotAccumulatorVictimId = "HermitDotAccumulatorVictimId";
    public const string HermitDotDelayedInstantDamage = "HermitDotDelayedInstantDamage";
    public const string HermitDotEffect = "HermitDotEffect";
    public const string MetaId = "MetaId";
    public const string MetaParentId = "MetaParentId";
    public const string MetaPartOf = "MetaPartOf";
    public const string MetaRef = "MetaRef";
    public const string MetaSourceLink = "MetaSourceLink";
    public const string OwnerId = "OwnerId";
    public const string Parent = "Parent";
    public const string PhysicsMoveSpeedFactorParent = "PhysicsMoveSpeedFactorParent";
    public const string PhysicsMoveSpeedFactorTarget = "PhysicsMoveSpeedFactorTarget";
    public const string Projectile = "Projectile";
    public const string RepairPerkBoost = "RepairPerkBoost";
    public const string ReplicationId = "ReplicationId";
    public const string Scenario = "Scenario";
    public const string SrvPlayerIdentity = "SrvPlayerIdentity";
    public const string SwarmClientState = "SwarmClientState";
    public const string UniqueSourceDotEffect = "UniqueSourceDotEffect";
    public const string ViewControllerLoadingRequest = "ViewControllerLoadingRequest";
    public const string WeaponMetaDefinitions = "WeaponMetaDefinitions";
    /// <summary>
    /// Settable context properties; allContexts reads them again on each access, so a replaced
    /// context is the one that Reset and the checksum walk will see.
    /// </summary>
    public ClientContext client { get; set; }
    public DebugContext debug { get; set; }
    public EventsContext events { get; set; }
    public InputContext input { get; set; }
    public MetaContext meta { get; set; }
    public NetworkContext network { get; set; }
    public ServerContext server { get; set; }
    public ServiceLocatorContext serviceLocator { get; set; }


    /// <summary>
    /// This fixed order decides the order of context entries in the checksum text and the order in
    /// which Reset clears the contexts.
    /// </summary>
    public IContext[] allContexts { get { return new IContext[] { client, debug, events, input, meta, network, server, serviceLocator }; } }

    /// <summary>
    /// Every context must exist before the post-constructor methods run, because
    /// InitializeEntityIndices calls GetGroup and AddEntityIndex on them.
    /// </summary>
    public Contexts() {
            client = new ClientContext();
        debug = new DebugContext();
        events = new EventsContext();
        input = new InputContext();
        meta = new MetaContext();
        network = new NetworkContext();
        server = new ServerContext();
        serviceLocator = new ServiceLocatorContext();

        // GetMethods on the runtime type returns only public methods, inherited ones included, so
        // a subclass's public methods marked PostConstructor run as well; the order in which they
        // run is not fixed.
        var postConstructors = System.Linq.Enumerable.Where(
        GetType().GetMethods(),
        method => System.Attribute.IsDefined(method, typeof(Entitas.CodeGeneration.Attributes.PostConstructorAttribute)));

        foreach (var method in postConstructors) {
            // Invoked with no arguments, so every method marked this way has to be parameterless.
            method.Invoke(this, null);
        }
    }

    /// <summary>
    /// Calls Reset on each context in allContexts order.
    /// </summary>
    public void Reset() {
        var contexts = allContexts;
        for (int i = 0; i < contexts.Length; i++) {
            contexts[i].Reset();
        }
    }

    [Entitas.CodeGeneration.Attributes.PostConstructor]
    public void InitializeEntityIndices() {
    {
        // The cast to ActorComponent relies on the group being built from the Actor matcher, so
        // every component handed to the lambda is of that type.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>("Actor", client.GetGroup(ClientMatcher.Actor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent)c).ActorId));
    }

    {
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>("Actor", server.GetGroup(ServerMatcher.Actor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent)c).ActorId));
    }

    {
        // The Agro group is indexed twice: here by its id as a primary key, and in the next block
        // by ownerId, where one owner can map to many entities.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroId>("AgroId", server.GetGroup(ServerMatcher.Agro), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroComponent)c).id));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("AgroOwnerId", server.GetGroup(ServerMatcher.Agro), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroComponent)c).ownerId));
    }

    {
        // String keys are used for animatable objects; the same index name is registered again for
        // the client and meta contexts.
        server.AddEntityIndex(new EntityIndex<ServerEntity, System.String>("AnimatableObject", server.GetGroup(ServerMatcher.AnimatableObject), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)c).id));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, System.String>("AnimatableObject", client.GetGroup(ClientMatcher.AnimatableObject), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)c).id));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, System.String>("AnimatableObject", meta.GetGroup(MetaMatcher.AnimatableObject), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)c).id));
    }

    {
        // Beacon ids are UInt32 primary keys, so each beacon id maps to at most one meta entity;
        // the server registers the same index.
        meta.AddEntityIndex(new PrimaryEntityIndex<MetaEntity, System.UInt32>("Beacon", meta.GetGroup(MetaMatcher.Beacon), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)c).id));
    }

    {
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, System.UInt32>("Beacon", server.GetGroup(ServerMatcher.Beacon), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)c).id));
    }

    {
        // The four block-input indices all key by blockedEntityId, so any number of blocking
        // entities can target the same entity.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("BlockAbilityInputOf", client.GetGroup(ClientMatcher.BlockAbilityInputOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent)c).blockedEntityId));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("BlockLookInputOf", client.GetGroup(ClientMatcher.BlockLookInputOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent)c).blockedEntityId));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("BlockMovementInputOf", client.GetGroup(ClientMatcher.BlockMovementInputOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent)c).blockedEntityId));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("BlockWeaponInputOf", client.GetGroup(ClientMatcher.BlockWeaponInputOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent)c).blockedEntityId));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, System.String>("BossDeathSequenceSettings", meta.GetGroup(MetaMatcher.BossDeathSequenceSettings), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent)c).id));
    }

    {
        // Character is indexed by BlueprintId without uniqueness, so many entities can share one
        // character id; the server and meta contexts repeat this index.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("Character", client.GetGroup(ClientMatcher.Character), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)c).id));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("Character", server.GetGroup(ServerMatcher.Character), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)c).id));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("Character", meta.GetGroup(MetaMatcher.Character), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)c).id));
    }

    {
        // ClientGhost is a client-only primary index keyed by replicationId, allowing one ghost
        // entity per replication id.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, System.UInt32>("ClientGhost", client.GetGroup(ClientMatcher.ClientGhost), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientGhostComponent)c).replicationId));
    }

    {
        // DamageAbsorber keys by defendId as a non-primary index, so several absorbers can point
        // at the same defended entity.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("DamageAbsorber", client.GetGroup(ClientMatcher.DamageAbsorber), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent)c).defendId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("DamageAbsorber", server.GetGroup(ServerMatcher.DamageAbsorber), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent)c).defendId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("DamageFactorOf", server.GetGroup(ServerMatcher.DamageFactorOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageFactorOfComponent)c).modEntityId));
    }

    {
        // DamageZoneGroup is a server-only primary index with its own id type as the key.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId>("DamageZoneGroup", server.GetGroup(ServerMatcher.DamageZoneGroup), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent)c).id));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, System.String>("DeathZone", meta.GetGroup(MetaMatcher.DeathZone), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent)c).id));
    }

    {
        // DynamicEnvironment is a primary string index in client, server and meta, so each id
        // belongs to at most one entity per context.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, System.String>("DynamicEnvironment", client.GetGroup(ClientMatcher.DynamicEnvironment), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)c).id));
    }

    {
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, System.String>("DynamicEnvironment", server.GetGroup(ServerMatcher.DynamicEnvironment), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)c).id));
    }

    {
        meta.AddEntityIndex(new PrimaryEntityIndex<MetaEntity, System.String>("DynamicEnvironment", meta.GetGroup(MetaMatcher.DynamicEnvironment), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)c).id));
    }

    {
        // DynamicEnvironmentLink groups linked entities by dynamicObjectId, the reverse lookup
        // from a dynamic object to the entities linked to it.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("DynamicEnvironmentLink", client.GetGroup(ClientMatcher.DynamicEnvironmentLink), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)c).dynamicObjectId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("DynamicEnvironmentLink", server.GetGroup(ServerMatcher.DynamicEnvironmentLink), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent)c).dynamicObjectId));
    }

    {
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, System.UInt32>("EffectId", client.GetGroup(ClientMatcher.EffectId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent)c).id));
    }

    {
        // EffectState keys by victimId without uniqueness, so one victim can carry many effect
        // states.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("EffectState", client.GetGroup(ClientMatcher.EffectState), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent)c).victimId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("EffectState", server.GetGroup(ServerMatcher.EffectState), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent)c).victimId));
    }

    {
        // EntityIdentity is a primary index on both client and server, so each CcgEntityId maps to
        // one entity per context.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("EntityIdentity", client.GetGroup(ClientMatcher.EntityIdentity), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent)c).value));
    }

    {
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("EntityIdentity", server.GetGroup(ServerMatcher.EntityIdentity), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent)c).value));
    }

    {
        // The HermitDotAccumulator group is indexed twice: a primary index on its composite key
        // and, in the next block, a non-primary index on victimId for listing all accumulators of
        // one victim.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulatorKey>("HermitDotAccumulatorKey", server.GetGroup(ServerMatcher.HermitDotAccumulator), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator)c).key));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("HermitDotAccumulatorVictimId", server.GetGroup(ServerMatcher.HermitDotAccumulator), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator)c).victimId));
    }

    {
        // A primary index keyed by victimId allows at most one delayed instant damage entity per
        // victim.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("HermitDotDelayedInstantDamage", server.GetGroup(ServerMatcher.HermitDotDelayedInstantDamage), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage)c).victimId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("HermitDotEffect", server.GetGroup(ServerMatcher.HermitDotEffect), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect)c).victimId));
    }

    {
        // MetaId is the primary key of meta entities, while MetaParentId below uses the same key
        // type without uniqueness, so many children can share one parent.
        meta.AddEntityIndex(new PrimaryEntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>("MetaId", meta.GetGroup(MetaMatcher.MetaId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent)c).value));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>("MetaParentId", meta.GetGroup(MetaMatcher.MetaParentId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent)c).value));
    }

    {
        // MetaPartOf keys by the string parentMetaId rather than by the MetaId type, in the
        // client, server and meta contexts.
        client.AddEntityIndex(new EntityIndex<ClientEntity, System.String>("MetaPartOf", client.GetGroup(ClientMatcher.MetaPartOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)c).parentMetaId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, System.String>("MetaPartOf", server.GetGroup(ServerMatcher.MetaPartOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)c).parentMetaId));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, System.String>("MetaPartOf", meta.GetGroup(MetaMatcher.MetaPartOf), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)c).parentMetaId));
    }

    {
        // MetaRef is server-only and non-primary, so many server entities can refer to the same
        // MetaId.
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId>("MetaRef", server.GetGroup(ServerMatcher.MetaRef), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRef)c).value));
    }

    {
        // MetaSourceLink uses the link value itself as the key, in the client, meta and server
        // contexts.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>("MetaSourceLink", client.GetGroup(ClientMatcher.MetaSourceLink), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)c).link));
    }

    {
        meta.AddEntityIndex(new EntityIndex<MetaEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>("MetaSourceLink", meta.GetGroup(MetaMatcher.MetaSourceLink), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)c).link));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink>("MetaSourceLink", server.GetGroup(ServerMatcher.MetaSourceLink), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)c).link));
    }

    {
        // OwnerId keys by CcgActorId, the same key type as the Actor primary index, while Parent
        // below keys by CcgEntityId.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>("OwnerId", client.GetGroup(ClientMatcher.OwnerId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent)c).Value));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>("OwnerId", server.GetGroup(ServerMatcher.OwnerId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent)c).Value));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("Parent", client.GetGroup(ClientMatcher.Parent), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent)c).Value));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("Parent", server.GetGroup(ServerMatcher.Parent), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent)c).Value));
    }

    {
        // The PhysicsMoveSpeedFactor group is indexed twice on each side, by parent here and by
        // target further down, so speed factors can be found from either end.
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("PhysicsMoveSpeedFactorParent", client.GetGroup(ClientMatcher.PhysicsMoveSpeedFactor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)c).parent));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("PhysicsMoveSpeedFactorParent", server.GetGroup(ServerMatcher.PhysicsMoveSpeedFactor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)c).parent));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("PhysicsMoveSpeedFactorTarget", client.GetGroup(ClientMatcher.PhysicsMoveSpeedFactor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)c).target));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("PhysicsMoveSpeedFactorTarget", server.GetGroup(ServerMatcher.PhysicsMoveSpeedFactor), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)c).target));
    }

    {
        // Projectile is a client-only primary index keyed by a UInt32 id.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, System.UInt32>("Projectile", client.GetGroup(ClientMatcher.Projectile), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent)c).id));
    }

    {
        // RepairPerkBoost is a primary index on parentId, so each parent entity has at most one
        // boost entity.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("RepairPerkBoost", server.GetGroup(ServerMatcher.RepairPerkBoost), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent)c).parentId));
    }

    {
        // ReplicationId is a primary UInt32 index in client, server and meta, so within each
        // context one replication id maps to one entity.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, System.UInt32>("ReplicationId", client.GetGroup(ClientMatcher.ReplicationId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)c).Value));
    }

    {
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, System.UInt32>("ReplicationId", server.GetGroup(ServerMatcher.ReplicationId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)c).Value));
    }

    {
        meta.AddEntityIndex(new PrimaryEntityIndex<MetaEntity, System.UInt32>("ReplicationId", meta.GetGroup(MetaMatcher.ReplicationId), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)c).Value));
    }

    {
        // Scenario is a client primary index keyed by actorId, allowing one scenario entity per
        // actor.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgActorId>("Scenario", client.GetGroup(ClientMatcher.Scenario), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.ScenarioComponent)c).actorId));
    }

    {
        // SrvPlayerIdentity is server-only and keyed by PlayerId, with at most one entity per
        // player.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.Model.PlayerId>("SrvPlayerIdentity", server.GetGroup(ServerMatcher.SrvPlayerIdentity), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent)c).Value));
    }

    {
        // SwarmClientState is a client primary index keyed by swarmId, with one client state per
        // swarm.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("SwarmClientState", client.GetGroup(ClientMatcher.SwarmClientState), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent)c).swarmId));
    }

    {
        // UniqueSourceDotEffect uses its own composite key type as a primary key, so each key
        // value maps to at most one effect entity.
        server.AddEntityIndex(new PrimaryEntityIndex<ServerEntity, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect.UniqueSourceDotEffectKey>("UniqueSourceDotEffect", server.GetGroup(ServerMatcher.UniqueSourceDotEffect), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect.UniqueSourceDotEffectComponent)c).key));
    }

    {
        // ViewControllerLoadingRequest is a client primary index keyed by entityId, with at most
        // one pending request per entity.
        client.AddEntityIndex(new PrimaryEntityIndex<ClientEntity, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId>("ViewControllerLoadingRequest", client.GetGroup(ClientMatcher.ViewControllerLoadingRequest), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ViewControllerLoadingRequestComponent)c).entityId));
    }

    {
        // WeaponMetaDefinitions is registered in meta, server and client as a non-primary index on
        // weaponId, so several definition entities can share one weapon id.
        meta.AddEntityIndex(new EntityIndex<MetaEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("WeaponMetaDefinitions", meta.GetGroup(MetaMatcher.WeaponMetaDefinitions), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)c).weaponId));
    }

    {
        server.AddEntityIndex(new EntityIndex<ServerEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("WeaponMetaDefinitions", server.GetGroup(ServerMatcher.WeaponMetaDefinitions), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)c).weaponId));
    }

    {
        client.AddEntityIndex(new EntityIndex<ClientEntity, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId>("WeaponMetaDefinitions", client.GetGroup(ClientMatcher.WeaponMetaDefinitions), (e, c) => ((Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)c).weaponId));
    }
    }
}
