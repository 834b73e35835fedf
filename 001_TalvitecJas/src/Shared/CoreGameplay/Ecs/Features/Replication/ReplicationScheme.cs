/*
 * Builds the replication rule set once, in the static constructor, from a text table. Each row
 * without the "|> " prefix names a selector component and starts a new entity rule, and the "|> "
 * rows that follow describe that entity's components: server channel, client-replication mark and
 * interpolation kind. Selector and component names are resolved by reflection over this assembly
 * and over static properties of ClientMatcher and ServerMatcher, and any unknown name throws.
 * Because this happens during type initialization, a bad table surfaces as a
 * TypeInitializationException on the first use of ReplicationScheme, such as when
 * ReplicationReflectSystemBase's constructor reads Rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.Exceptions;
using static DesperateDevs.Utils.InterfaceTypeExtension;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public static class ReplicationScheme
    {
        /// <summary>
        /// Holds one entry per selector row, in table order, and is read-only once built. A
        /// component type may appear under several selectors, such as PositionComponent under
        /// CharacterComponent, TurretComponent and BlockedMapAreaComponent, and each occurrence
        /// carries its own column values.
        /// </summary>
        public static readonly IReadOnlyCollection<ReplicationEntityRule> Rules;

        static ReplicationScheme()
        {
            // Cells are trimmed, so alignment inside a cell does not matter, but component rows
            // must keep all four cells. The Server cell is blank or a ReplicationKind member name.
            // Any text in the Client cell marks client replication. The Interpolation cell is
            // blank or one of "<", ">", "X" and "S". Selector names must end in "Component",
            // because the matcher property name is derived by cutting that suffix off.
            Rules = ParseRules(@"
            | Entity > Component                        | Server  | Client  | Interpolation |
            |-------------------------------------------------------------------------------|
            |GameComponent                    |         |         |               |
            |> GameComponent                  | Public  |         |               |
            |> GameTimeComponent              | Public  |         |               |
            |> CheatsAllowedComponent         | Public  |         |               |
            |> FfaGameFinishedComponent       | Public  |         |               |
            |> TeamsGameFinishComponent       | Public  |         |               |
            |> BeaconRushGameStateComponent   | Public  |         |               |
            |> GameStateComponent             | Public  |         |               |
            |-------------------------------------------------------------------------------|
            |ActorComponent                   |         |         |               |
            |> ActorComponent                 | Public  |         |               |
            |> SpawnedCharacterComponent      | Public  |         |               |
            |> LastSpawnedCharacterComponent  | Public  |         |               |
            |> ReplicationFpsComponent        | Public  |         |               |
            |> PlayerNameComponent            | Public  |         |               |
            |> OnlineComponent                | Public  |         |               |
            |> AiBrainComponent               | Public  |         |               |
            |> TimeComponent                  | Public  |    X    |               |
            |> ClientRemoteTimeComponent      | Public  |    X    |               |
            |> ShootFrameComponent            | Public  |    X    |       <       |
            |> HitsAccumulatorComponent       |         |    X    |               |
            |> LastKnownServerStateComponent  |         |    X    |       <       |
            |> KillsComponent                 | Public  |         |               |
            |> DeathsComponent                | Public  |         |               |
            |> InputComponent                 | Public  |    X    |       <       |
            |> TeamComponent                  | Public  |         |               |
            |> ZoneBeholderComponent          | Public  |    X    |               |
            |> AssistsStatisticComponent      | Public  |         |               |
            |> TotalDamageStatisticComponent  | Public  |         |               |
            |> TotalBlockedDamageStatisticComponent | Public  |   |               |
            |> TotalTakenDamageStatisticComponent | Public  |     |               |
            |> BeaconCapturedStatisticComponent| Public |         |               |
            |> BeaconNeutralizedStatisticComponent| Public |         |               |
            |> BeaconDefendedStatisticComponent| Public |         |               |
            |> MechCountComponent             | Public  |         |               |
            |> BotComponent                   | Public  |         |               |
            |> LeaveGameRequestComponent      |         |    X    |               |
            |> ShooterBeholderLastSeenFrame   | Private |         |               |
            |-------------------------------------------------------------------------------|
            |DropTeamComponent                |         |         |               |
            |> DropTeamComponent              | Private |         |               |
            |> SimpleCooldownComponent        | Private |         |               |
            |-------------------------------------------------------------------------------|
            |DropTeamSlotComponent            |         |         |               |
            |> DropTeamSlotComponent          | Private |         |               |
            |> DropTeamSlotBlockedComponent   | Private |         |               |
            |-------------------------------------------------------------------------------|
            |CharacterComponent               |         |         |               |
            |> OwnerIdComponent               | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> CharacterComponent             | Public  |         |               |
            |> HealthComponent                | Public  |         |               |
            |> MaxHealthComponent             | Public  |         |               |
            |> DeadComponent                  | Public  |         |               |
            |> VisibilityTrackAbility         | Public  |         |               |
            |> InvisibleComponent             | Public  |         |               |
            |> AiBrainComponent               | Public  |         |               |
            |> PositionComponent              | Public  |    X    |       X       |
            |> ViewDirectionComponent         | Public  |    X    |       X       |
            |> DirectionComponent             | Public  |    X    |       X       |
            |> BodyRotationComponent          | Public  |    X    |       X       |
            |> TowerRotationComponent         | Public  |    X    |       X       |
            |> VelocityComponent              | Public  |    X    |       X       |
            |> AimTargetComponent             | Public  |    X    |       <       |
            |> AimMultipleTargetsComponent    | Public  |    X    |       <       |
            |> AimPointComponent              | Public  |    X    |       X       |
            |> PhysicsMoveBehaviourComponent  | Public  |    X    |       X       |
            |> DynamicEnvironmentLinkComponent| Public  |    X    |       X       |
            |> TeamComponent                  | Public  |         |               |  
            |> InvulnerableComponent          | Public  |         |               |
            |> PhysicsUnderExternalForces     | Public  |    X    |       X       | 
            |> TargetedByBossComponent        | Public  |         |               |                
            |> InvaderComponent               | Public  |         |               |                
            |-------------------------------------------------------------------------------|
            |TurretComponent                  |         |         |               |
            |> OwnerIdComponent               | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> HealthComponent                | Public  |         |               |
            |> MaxHealthComponent             | Public  |         |               |            
            |> PositionComponent              | Public  |    X    |       X       |            
            |> DirectionComponent             | Public  |    X    |       X       |            
            |> TowerRotationComponent         | Public  |    X    |       X       |            
            |> AimTargetComponent             | Public  |    X    |       <       |
            |> AimMultipleTargetsComponent    | Public  |    X    |       <       |
            |> AimPointComponent              | Public  |    X    |       X       |
            |> TeamComponent                  | Public  |         |               |
            |> VisibilityTrackAbility         | Public  |         |               |
            |> DynamicEnvironmentLinkComponent| Public  |    X    |       X       |
            |-------------------------------------------------------------------------------|
            |BigTurretBossComponent           |         |         |               |
            |> OwnerIdComponent               | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> HealthComponent                | Public  |         |               |
            |> MaxHealthComponent             | Public  |         |               |            
            |> PositionComponent              | Public  |    X    |       X       |            
            |> DirectionComponent             | Public  |    X    |       X       |            
            |> TowerRotationComponent         | Public  |    X    |       X       |            
            |> AimTargetComponent             | Public  |    X    |       <       |
            |> AimMultipleTargetsComponent    | Public  |    X    |       <       |
            |> AimPointComponent              | Public  |    X    |       X       |
            |> TeamComponent                  | Public  |         |               |
            |> DynamicEnvironmentLinkComponent| Public  |    X    |       X       |
            |> BigTurretBossStateComponent    | Public  |    X    |       X       |
            |> BossActiveComponent            | Public  |         |               |
            |> AnimatorStateViewControllerComponent | Public  |   |               | 
            |> BossDeathStateServerComponent  | Public  |         |               |
            |> BossTargetingEnabledComponent  | Public  |    X    |       X       |
            |> DeadComponent                  | Public  |         |               |
            |> AiNetworkSyncComponent         | Public  |    X    |       <       |
            |> BossDamageRewardStateComponent | Public  |         |               |
            |> HealthRegenerationComponent    | Public  |         |               |
            |> HealthRegenerationSegmentsComponent | Public  |         |          |
            |> InvisibleComponent             | Public  |         |       <       |
            |-------------------------------------------------------------------------------|
            |WeaponComponent                  |         |         |               |
            |> ShootComponent                 | Public  |         |               |
            |> ShotsCountComponent            | Public  |    X    |       S       |
            |> ReloadsCountComponent          | Public  |    X    |       S       |
            |> WeaponTimeoutComponent         | Public  |    X    |       S       |
            |> WeaponClipComponent            | Public  |    X    |       S       |
            |> WeaponClipReloadingComponent   | Public  |    X    |       S       |
            |> WeaponBurstSizeComponent       | Public  |    X    |       S       |
            |> WeaponShootingTimePointsComponent |Public|    X    |       S       |
            |> ActivateByAbilityComponent     | Public  |         |               |
            |> RelatedToAbilityComponent      | Public  |         |               |
            |> AimTargetComponent             | Public  |    X    |       <       |
            |> AimPointComponent              | Public  |    X    |       X       |
            |> DisabledWeaponComponent        | Public  |    X    |       <       |
            |-------------------------------------------------------------------------------|
            |AbilityComponent                 |         |         |               |
            |> AbilityComponent               | Public  |         |               |
            |> OwnerIdComponent               | Public  |         |               |
            |> ParentComponent                | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> ActiveComponent                | Public  |         |               |
            |> CharacterSlotNumberComponent   | Public  |         |               |
            |> SimpleCooldownComponent        | Private |         |               |
            |> MultipleCooldownComponent      | Private |         |               |
            |> ActivationRequestComponent     |         |    X    |       X       |
            |> ActivationComponent            | Public  |         |               |
            |> LastDeactivationReason         | Public  |         |               |
            |> AutoDeactivateComponent        | Private |         |               |
            |-------------------------------------------------------------------------------|
            |ShieldComponent                  |         |         |               |
            |> ShieldComponent                | Public  |         |               |
            |> HealthComponent                | Public  |         |               |
            |> MaxHealthComponent             | Public  |         |               |
            |> UseHealthRegenerationActivateBorderComponent|Public|        |      |
            |-------------------------------------------------------------------------------|
            |DamageZoneDescriptionComponent   |         |         |               |
            |> DamageZoneDescriptionComponent | Public  |         |               |
            |> DamageZoneGeneratorComponent   | Public  |         |               |
            |-------------------------------------------------------------------------------|
            |DynamicEnvironmentComponent      |         |         |               |
            |> DynamicEnvironmentComponent    | Public  |         |               |
            |> DynamicEnvironmentObjectTimeComponent |Public|     |       X       |
            |> OwnerIdComponent               | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> ActiveComponent                | Public  |         |               |
            |-------------------------------------------------------------------------------|
            |EffectStateComponent             |         |         |               |
            |> EffectStateComponent           | Public  |         |       X       |
            |-------------------------------------------------------------------------------|
            |AnimatableObjectComponent        |         |         |               |
            |> AnimatableObjectComponent      | Public  |         |               |
            |> AnimatorStateViewControllerComponent| Public  |    |               |
            |> OwnerIdComponent               | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |-------------------------------------------------------------------------------|
            |ContestZoneStateComponent        |         |         |               |
            |> ContestZoneStateComponent      | Public  |         |               |
            |> EntityIdentityComponent        | Public  |         |               |
            |> ContestZoneScoreComponent      | Public  |         |               |
            |-------------------------------------------------------------------------------|
            |BlockedMapAreaComponent          |         |         |               |
            |> BlockedMapAreaComponent        | Public  |         |               |
            |> PositionComponent              | Public  |         |               |
            ");
        }
        
        /// <summary>
        /// Reads the table as a simple state machine over trimmed, non-blank lines. Component rows
        /// collect into the current list. A selector row closes the previous selector's rule with
        /// the collected components and then opens a new one. For example, the rows GameComponent,
        /// its seven "|&gt; " rows and then ActorComponent produce a rule for GameComponent with
        /// seven component rules, and the ActorComponent rows start collecting afresh.
        /// </summary>
        static IReadOnlyCollection<ReplicationEntityRule> ParseRules(string rulesDefinition)
        {
            var rules = new List<ReplicationEntityRule>();
            var components = new List<ReplicationComponentRule>();
            IMatcher<ClientEntity> clientMatcher = null;
            IMatcher<ClientEntity> interpolationMatcher = null;
            IMatcher<ServerEntity> serverMatcher = null;

            foreach (var line in rulesDefinition
                         .Split('\r', '\n')
                         .Select(a => a.Trim())
                         .Where(a => !string.IsNullOrWhiteSpace(a)))
            {
                // After trimming, the heading row starts with "| " and separator rows start with
                // "|--". Selector rows start with "|" followed directly by the name, so they fall
                // through to the checks below.
                if (line.StartsWith("| ") || line.StartsWith("|--"))
                {
                    continue;
                }

                if (line.StartsWith("|> "))
                {
                    components.Add(ParseComponentRule(line));
                    continue;
                }

                //new entity
                if (clientMatcher == null)
                {
                    EnsureThatAutoReplicationMarker(line);
                    clientMatcher = ParseClientMatcher(line);
                    interpolationMatcher = ParseInterpolationMatcher(line);
                    serverMatcher = ParseServerMatcher(line);
                }
                else
                {
                    rules.Add(new ReplicationEntityRule(
                        clientMatcher, serverMatcher, interpolationMatcher,
                        components.ToArray()));

                    EnsureThatAutoReplicationMarker(line);
                    clientMatcher = ParseClientMatcher(line);
                    interpolationMatcher = ParseInterpolationMatcher(line);
                    serverMatcher = ParseServerMatcher(line);
                    components = new List<ReplicationComponentRule>();
                }
            }

            // The last selector's rule is added here, but only if it had at least one component
            // row.
            if (components.Count > 0)
            {
                rules.Add(new ReplicationEntityRule(clientMatcher, serverMatcher, 
                    interpolationMatcher, components.ToArray()));
            }

            return rules;
        }

        /// <summary>
        /// Throws unless some type in this assembly has exactly the selector's simple name and
        /// implements IAutoReplicationMarker. The name is taken from the first non-empty cell;
        /// RemoveEmptyEntries drops the empty text before the leading pipe.
        /// </summary>
        static void EnsureThatAutoReplicationMarker(string line)
        {
            var splitAt = '|';
            var parts = line.Split(splitAt, StringSplitOptions.RemoveEmptyEntries);
            var componentName = parts[0].Trim();
            var hasMarker = typeof(ReplicationScheme).Assembly.GetTypes()
                .FirstOrDefault(component => component.Name == componentName 
                                             && component.ImplementsInterface<IAutoReplicationMarker>())
                            != null;

            if (hasMarker == false)
            {
                throw new JasException($"Auto replication selector should be marked with IAutoReplicationMarker (selector={componentName})");
            }
        }
        
        /// <summary>
        /// Finds the ClientMatcher static property named after the selector minus its "Component"
        /// suffix and wraps it. For example, "ActorComponent" becomes "Actor", and the result
        /// matches entities that have both Replication and Actor but not AutoReplicationApplied. A
        /// selector name shorter than the suffix makes Substring throw.
        /// </summary>
        static IMatcher<ClientEntity> ParseClientMatcher(string line)
        {
            var splitAt = '|';
            var parts = line.Split(splitAt, StringSplitOptions.RemoveEmptyEntries);
            var name = parts[0].Trim();
            var matcherName = name.Substring(0, name.Length - "Component".Length);

            var property = typeof(ClientMatcher)
                .GetProperty(matcherName, BindingFlags.Static | BindingFlags.Public);

            if (property == null)
            {
                throw new JasException($"Matcher not found (matcher_provider=ClientMatcher,matcher_name={matcherName}");
            }

            // The property is static, so its getter is invoked with no target and no arguments.
            var innerMatcher = property.GetMethod.Invoke(null, new object[0]) as IMatcher<ClientEntity>;

            var matcher = ClientMatcher.AllOf(
                ClientMatcher.Replication,
                innerMatcher)
                .NoneOf(ClientMatcher.AutoReplicationApplied);
            
            return matcher;
        }
        
        /// <summary>
        /// Uses the same property lookup as ParseClientMatcher but returns the bare matcher, with
        /// no Replication or AutoReplicationApplied conditions added.
        /// </summary>
        static IMatcher<ClientEntity> ParseInterpolationMatcher(string line)
        {
            var splitAt = '|';
            var parts = line.Split(splitAt, StringSplitOptions.RemoveEmptyEntries);
            var name = parts[0].Trim();
            var matcherName = name.Substring(0, name.Length - "Component".Length);

            var property = typeof(ClientMatcher)
                .GetProperty(matcherName, BindingFlags.Static | BindingFlags.Public);

            if (property == null)
            {
                throw new JasException($"Matcher not found (matcher_provider=ClientMatcher,matcher_name={matcherName}");
            }

            var matcher = property.GetMethod.Invoke(null, new object[0]) as IMatcher<ClientEntity>;

            return matcher;
        }
        
        /// <summary>
        /// Server-side counterpart of ParseClientMatcher: the ServerMatcher property named after
        /// the selector minus "Component", combined with ServerMatcher.Replication and excluding
        /// ServerMatcher.AutoReplicationApplied.
        /// </summary>
        static IMatcher<ServerEntity> ParseServerMatcher(string line)
        {
            var splitAt = '|';
            var parts = line.Split(splitAt, StringSplitOptions.RemoveEmptyEntries);
            var name = parts[0].Trim();
            var matcherName = name.Substring(0, name.Length - "Component".Length);

            var property = typeof(ServerMatcher)
                .GetProperty(matcherName, BindingFlags.Static | BindingFlags.Public);

            if (property == null)
            {
                throw new JasException($"Matcher not found (matcher_provider=ServerMatchermatcher_name={matcherName}");
            }

            var innerMatcher = property.GetMethod.Invoke(null, new object[0]) as IMatcher<ServerEntity>;

            var matcher = ServerMatcher.AllOf(
                    ServerMatcher.Replication,
                    innerMatcher)
                .NoneOf(ServerMatcher.AutoReplicationApplied);

            return matcher;
        }

        /// <summary>
        /// Splits on every pipe, so parts[0] is the empty text before the leading pipe and the
        /// cells follow at indexes 1 to 4. For example, "|&gt; HealthComponent | Public | | |"
        /// gives the name "HealthComponent", server kind Public, no client replication and no
        /// interpolation. A row with fewer than four pipes makes the indexing throw.
        /// </summary>
        static ReplicationComponentRule ParseComponentRule(string line)
        {
            var parts = line.Split('|');
            // Strips the surrounding spaces and the leading ">" marker, leaving only the component
            // type name.
            var componentName = parts[1].Trim().Trim('>').Trim();
            
            // Matches only the simple type name, ignoring namespace, and takes the first type in
            // the assembly that has that name and implements IComponent.
            var component = typeof(ReplicationScheme).Assembly.GetTypes()
                .FirstOrDefault(a => a.Name == componentName && a.ImplementsInterface<IComponent>());

            if (component == null)
            {
                throw new JasException($"Component not found (component_name={componentName})");
            }
            
            var serverReplicationString = parts[2].Trim();

            ReplicationKind? serverReplicationKind = null;

            if (!string.IsNullOrWhiteSpace(serverReplicationString))
            {
                // Enum.Parse is case-sensitive here and throws for text that does not name a
                // ReplicationKind member.
                serverReplicationKind = (ReplicationKind) Enum.Parse(typeof(ReplicationKind), serverReplicationString);
            }
            
            // Any non-blank text in the Client cell counts, not only "X".
            var clientReplication = !string.IsNullOrWhiteSpace(parts[3].Trim());

            var clientInterpolation = GetInterpolationKind(parts[4].Trim());
            
            return new ReplicationComponentRule(ComponentTypeShortcut.Create(component), serverReplicationKind, clientReplication, clientInterpolation);
        }

        /// <summary>
        /// Maps an Interpolation cell to its kind: blank gives null, "&lt;" gives Start, "&gt;"
        /// gives End, "X" gives StartToEnd and "S" gives Shadow. Any other text throws, so an
        /// unrecognised mark stops the whole table from loading.
        /// </summary>
        static ClientInterpolationKind? GetInterpolationKind(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            if (str == "<")
            {
                return ClientInterpolationKind.Start;
            }
            
            if (str == ">")
            {
                return ClientInterpolationKind.End;
            }
            
            if (str == "X")
            {
                return ClientInterpolationKind.StartToEnd;
            }
            
            if (str == "S")
            {
                return ClientInterpolationKind.Shadow;
            }

            throw new JasException($"Unexpected client interpolation kind: '{str}'");
        }
    }

    /// <summary>
    /// Holds one selector row: the client and server matchers carry the Replication requirement and
    /// the AutoReplicationApplied exclusion, and the interpolation matcher is the selector's bare
    /// client matcher. Components holds the component rows in table order.
    /// </summary>
    public class ReplicationEntityRule
    {
        public readonly IMatcher<ClientEntity> ClientMatcher;
        public readonly IMatcher<ServerEntity> ServerMatcher;
        public readonly IMatcher<ClientEntity> InterpolationMatcher;
        public readonly ReplicationComponentRule[] Components;

        public ReplicationEntityRule(
            IMatcher<ClientEntity> clientMatcher, 
            IMatcher<ServerEntity> serverMatcher, 
            IMatcher<ClientEntity> interpolationMatcher,
            ReplicationComponentRule[] components)
        {
            ClientMatcher = clientMatcher;
            ServerMatcher = serverMatcher;
            InterpolationMatcher = interpolationMatcher;
            Components = components;
        }
    }

    /// <summary>
    /// Holds one component row of the table, tied to the selector rule it appeared under.
    /// </summary>
    public class ReplicationComponentRule
    {
        public readonly ComponentTypeShortcut Component;
        
        /// <summary>
        /// Null when the Server cell is blank; otherwise the parsed ReplicationKind, such as Public
        /// or Private.
        /// </summary>
        public readonly ReplicationKind? ServerReplicationKind;

        /// <summary>
        /// True when the Client cell holds any text; ReplicationReflectSystemBase builds its set of
        /// types a player may send from this flag.
        /// </summary>
        public readonly bool ClientReplication;

        /// <summary>
        /// Null when the Interpolation cell is blank; otherwise the kind given by
        /// GetInterpolationKind.
        /// </summary>
        public readonly ClientInterpolationKind? ClientInterpolation;

        public ReplicationComponentRule(ComponentTypeShortcut component, ReplicationKind? serverReplicationKind, 
            bool clientReplication, ClientInterpolationKind? clientInterpolation)
        {
            Component = component;
            ServerReplicationKind = serverReplicationKind;
            ClientReplication = clientReplication;
            ClientInterpolation = clientInterpolation;
        }
    }
}
