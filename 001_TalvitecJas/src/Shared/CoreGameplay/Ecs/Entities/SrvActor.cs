/*
 * Wraps a player's server entity in SrvActor and adds extension methods that read and change that
 * player's state. An actor is found by player identity and holds an optional network peer and a
 * last-message time, which together decide whether it is stale. It points to its spawned character
 * by entity identity. Drop team members are separate entities tied to the actor only by an OwnerId
 * equal to the actor id, so every drop team query scans the DropTeamMember group and filters on
 * that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Engine.Model;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities
{
    /// <summary>
    /// Pairs an entity with the Contexts it lives in, so extension methods can reach other contexts
    /// without passing them again.
    /// </summary>
    public readonly struct SrvActor
    {
        public readonly ServerEntity Entity;
        public readonly Contexts Contexts;

        public SrvActor(ServerEntity entity, Contexts contexts)
        {
            Ensure.NotNull(entity, nameof(entity));
            Ensure.NotNull(contexts, nameof(contexts));

            Entity = entity;
            Contexts = contexts;
        }
    }

    [UsedImplicitly]
    public static class SrvActorCompanion
    {
        /// <summary>
        /// Component index used both to create and later to replace the drop team member component,
        /// so the two calls must agree.
        /// </summary>
        private const int DropTeamMemberComponentIndex = 134;

        public static SrvActor GetPlayerActor(this Contexts contexts, PlayerId playerId) =>
            new(contexts.server.GetEntityWithSrvPlayerIdentity(playerId), contexts);

        public static SrvActor AsSrvActor(this ServerEntity entity, Contexts contexts) =>
            new(entity, contexts);

        public static CcgActorId GetActorId(this SrvActor actor) => actor.Entity.actor.ActorId;

        public static bool TryGetPeer(this SrvActor actor, out INetworkPeer peer)
        {
            var entity = actor.Entity;
            if (!entity.hasSrvClientPeer)
            {
                peer = null;
                return false;
            }

            peer = entity.srvClientPeer.value;
            return true;
        }

        /// <summary>
        /// The new character's owner is this actor and its id comes from identityFactory.Next().
        /// characterHitPoints is passed as both current and maximum health, so the character starts
        /// at full health.
        /// </summary>
        public static SrvCharacter CreateCharacter(
            this SrvActor actor,
            JasGameConfig gameConfig,
            IEntityIdentityFactory identityFactory,
            BlueprintId characterMetaId, int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            uint characterHitPoints)
        {
            var ownerId = actor.GetActorId();

            return actor.Contexts.CreateCharacter(gameConfig, ownerId, identityFactory.Next(), characterMetaId,
                characterLevel, characterPerksLevels, characterHitPoints, characterHitPoints);
        }

        /// <summary>
        /// An actor without a MechCount component counts as having 0 mechs.
        /// </summary>
        public static int AvailableMechCount(this SrvActor actor)
        {
            var entity = actor.Entity;
            return !entity.hasMechCount ? 0 : entity.mechCount.value;
        }

        public static bool TryGetSpawnedCharacter(this SrvActor actor, out SrvCharacter character)
        {
            if (!actor.Entity.hasSpawnedCharacter)
            {
                character = default;
                return false;
            }

            character = actor.GetSpawnedCharacter();
            return true;
        }

        /// <summary>
        /// Assumes SpawnedCharacter is present and resolves the stored character id through the
        /// entity identity index; use TryGetSpawnedCharacter when the component may be missing.
        /// </summary>
        public static SrvCharacter GetSpawnedCharacter(this SrvActor actor)
        {
            var context = actor.Contexts.server;
            var entity = actor.Entity;
            return context.GetEntityWithEntityIdentity(entity.spawnedCharacter.CharacterId).AsCharacter();
        }

        /// <summary>
        /// Three cases: a different peer already attached is disconnected and replaced; the same
        /// peer leaves everything unchanged; no peer means one is added.
        /// </summary>
        public static void AttachPeer(this SrvActor actor, INetworkPeer peer)
        {
            var serverEntity = actor.Entity;

            if (serverEntity.hasSrvClientPeer && !serverEntity.srvClientPeer.value.Equals(peer))
            {
                serverEntity.srvClientPeer.value.Disconnect("New join requested.");
                serverEntity.srvClientPeer.value = peer;
            }
            else if (!serverEntity.hasSrvClientPeer)
            {
                serverEntity.AddSrvClientPeer(peer);
            }
        }

        public static bool HasDropTeamMembers(this SrvActor actor, ServerContext context)
        {
            var actorId = actor.GetActorId();
            return context
                .GetGroup(ServerMatcher.DropTeamMember).AsEnumerable()
                .Any(a => a.hasOwnerId && a.ownerId.Value == actorId);
        }

        /// <summary>
        /// Appends matches to the caller's list without clearing it first.
        /// </summary>
        public static void GetDropTeamMembers(this SrvActor actor, ServerContext context, List<ServerEntity> outDropTeamMembers)
        {
            var actorId = actor.GetActorId();
            foreach (var member in context.GetGroup(ServerMatcher.DropTeamMember))
            {
                if (member.hasOwnerId && member.ownerId.Value == actorId)
                {
                    outDropTeamMembers.Add(member);
                }
            }
        }

        /// <summary>
        /// Returns null when the actor has no member in that slot; the slot is read only on
        /// entities that pass the owner check.
        /// </summary>
        public static ServerEntity GetDropTeamMember(this SrvActor actor, ServerContext context, uint slotNumber)
        {
            var actorId = actor.GetActorId();
            return context
                .GetGroup(ServerMatcher.DropTeamMember).AsEnumerable()
                .FirstOrDefault(a => a.hasOwnerId && a.ownerId.Value == actorId && a.dropTeamSlot.value == slotNumber);
        }

        /// <summary>
        /// Rebuilds the actor's drop team. All members owned by this actor are destroyed first,
        /// then one entity per slot is created with owner id, slot number and a privately
        /// replicated member component.
        /// </summary>
        public static void SetDropTeamMembers(this SrvActor actor, ServerContext context, MatchedPlayerDropTeam dropTeam)
        {
            var actorId = actor.GetActorId();

            // GetEntities yields an array, so destroying entities inside the loop does not alter
            // what is being iterated.
            foreach (var member in context.GetEntities(ServerMatcher.DropTeamMember).Where(a => a.hasOwnerId && a.ownerId.Value == actorId))
            {
                member.Destroy();
            }

            foreach (var (slot, dropTeamMember) in dropTeam.Members)
            {
                var member = context.CreateEntity();

                member.AddOwnerId(actorId);
                member.AddDropTeamSlot((uint)slot.Number);
                member.AddReplication();

                var dropTeamMemberComponent = member.CreateComponent<DropTeamMemberComponent>(DropTeamMemberComponentIndex);
                member.AddReplication<DropTeamMemberComponent>(ReplicationKind.Private);

                dropTeamMemberComponent.character = new DropTeamMemberCharacter
                {
                    id = dropTeamMember.Character.Id,
                    itemId = dropTeamMember.Character.ItemId,

                    level = dropTeamMember.Character.GetProgressLevel(),
                    perksLevels = dropTeamMember.Character.GetProgressPerksLevels(),
                };

                // CreateComponent can return a pooled component whose weapons list still holds old
                // entries, so an existing list is cleared instead of appended to.
                var weapons = dropTeamMemberComponent.weapons;
                if (weapons == null!)
                {
                    weapons = new List<DropTeamMemberWeapon>();
                    dropTeamMemberComponent.weapons = weapons;
                }
                else
                {
                    weapons.Clear();
                }

                foreach (var (weaponSlot, weapon) in dropTeamMember.Weapons)
                {
                    weapons.Add(new DropTeamMemberWeapon
                    {
                        id = weapon.Id,
                        slot = weaponSlot,

                        level = weapon.GetProgressLevel(),
                        perksLevels = weapon.GetProgressPerksLevels(),
                    });
                }

                // Attaches the filled component under the same index it was created with.
                member.ReplaceComponent(DropTeamMemberComponentIndex, dropTeamMemberComponent);
            }
        }

        public static void TrackActivity(this SrvActor actor, TimeSpan now) =>
            actor.Entity.ReplaceSrvLastReceivedMessageTime(now);

        /// <summary>
        /// The actor is stale when there is no peer, the peer is not connected, no message time was
        /// ever recorded, or the last message is at least stalePlayerTimeout seconds old.
        /// </summary>
        public static bool IsStale(this SrvActor actor, float now, float stalePlayerTimeout = 3.0f)
        {
            var entity = actor.Entity;

            if (!TryGetPeer(actor, out var peer))
            {
                return true;
            }

            if (!peer.Connected)
            {
                return true;
            }

            if (!entity.hasSrvLastReceivedMessageTime)
            {
                return true;
            }

            // now is in seconds and is compared with the TimeSpan stored by TrackActivity. For
            // example, now 10.0 with a last message at 6.5 gives 3.5, which is at least the
            // default 3.0, so the actor is stale.
            return now - entity.srvLastReceivedMessageTime.Value.TotalSeconds >= stalePlayerTimeout;
        }
    }
}
