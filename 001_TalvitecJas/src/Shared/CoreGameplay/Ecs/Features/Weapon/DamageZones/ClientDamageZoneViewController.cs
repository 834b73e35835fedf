/*
 * Tracks which damage acceptors stand inside a damage zone's collider and reports them to the
 * local player's zone beholder. EmbedToEntity binds this view to its zone entity, caches the
 * zone's team, resolves the beholder and the zone instance id, and registers itself as a process
 * so Handle runs every tick. OnTriggerStay refreshes a countdown for each acceptor that passes the
 * shield and team filters, and registers newcomers with the beholder. UpdateZone lowers those
 * countdowns and unregisters entities whose count runs out or whose view is gone. DetachFromEntity
 * removes the process, unregisters everything still tracked and drops all references.
 */
using Entitas;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientDamageZoneViewController : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.ClientDamageZoneViewController");
        
        /// <summary>
        /// The number of process ticks an acceptor stays registered after its last trigger contact.
        /// With 5, an acceptor that leaves the collider is unregistered on the fifth Handle call
        /// after its last OnTriggerStay.
        /// </summary>
        [SerializeField] private int frameCount = 5;
        /// <summary>
        /// When false, acceptors that have a shield component are ignored.
        /// </summary>
        [SerializeField] private bool damageShields = false;
        
        /// <summary>
        /// Maps each tracked entity id to its remaining ticks. The keys are exactly the ids
        /// currently registered with the beholder.
        /// </summary>
        private readonly Dictionary<CcgEntityId, int> _entitiesInsideZone = new Dictionary<CcgEntityId, int>();
        /// <summary>
        /// A reused buffer holding a copy of the keys, so UpdateZone can change the dictionary
        /// while it iterates, without allocating every tick.
        /// </summary>
        private readonly List<CcgEntityId> _reusableIdsToRemove = new List<CcgEntityId>();
        
        private Contexts _contexts;
        private ClientEntity _localPlayer;
        private ClientEntity _entity;
        /// <summary>
        /// The team of the zone's owning actor. It is None when the actor has no server entity or
        /// no team.
        /// </summary>
        private Maybe<Team> _team;
        
        private ZoneBeholderComponent _beholder;
        private ZoneInstanceId _zoneId;
        
        void OnTriggerStay(Collider other)
        {
            // Physics callbacks can arrive before EmbedToEntity or after DetachFromEntity, when
            // _contexts is null.
            if (_contexts == null)
                return;
            
            Transform damageAcceptorCollider = other.transform;
            ClientEntity damageAcceptor = _contexts.FindDamageAcceptor(damageAcceptorCollider);
            if (damageAcceptor == null)
                return;

            if (!Filter(damageAcceptor))
                return;
            
            AddEntityToBeholder(damageAcceptor);
        }

        private void ClearBeholderEntities()
        {
            var ids = _entitiesInsideZone.Keys;
            foreach (CcgEntityId id in ids)
            {
                _beholder.RemoveEntityInZone(_zoneId, id);
            }
            
            _entitiesInsideZone.Clear();
        }

        private bool Filter(ClientEntity entity)
        {
            if (!damageShields && entity.hasShield)
                return false;

            // A zone without a team affects every acceptor that passes the shield check.
            if (!_team.HasValue) 
                return true;
            
            Maybe<Team> entityTeam = GetTeam(entity);
            // An acceptor is excluded when its team equals the zone's team.
            return !_team.Equals(entityTeam);
        }

        private Maybe<Team> GetTeam(ClientEntity entity)
        {
            // The team is read from the server-context actor entity found by the acceptor's owner
            // id.
            ServerEntity serverEntity = _contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (serverEntity == null)
                return Maybe<Team>.None;
            return !serverEntity.hasTeam ? 
                    Maybe<Team>.None 
                    : Maybe.Some(serverEntity.team.value);
        }
        
        private void AddEntityToBeholder(ClientEntity entity)
        {
            // Without a beholder nothing is tracked. The dictionary stays empty, so UpdateZone and
            // ClearBeholderEntities never reach _beholder.
            if (_beholder == null)
                return;
            CcgEntityId id = entity.entityIdentity.value;
            // An acceptor is registered only on first contact. Later stays just reset its
            // countdown to frameCount.
            if (!_entitiesInsideZone.ContainsKey(id))
            {
                _beholder.RegisterEntityInZone(_zoneId, id);
            }
            _entitiesInsideZone[id] = frameCount;
        }

        private void InitZone()
        {
            _localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (_localPlayer == null)
                return;
            
            if (!_localPlayer.hasZoneBeholder)
                return;

            _beholder = _localPlayer.zoneBeholder;
            // A zone with its own identity gets a Specific instance id. Otherwise the id is a
            // Group one built from the parent weapon and the group reference. If the zone has
            // neither, _zoneId keeps its default value.
            if (_entity.hasEntityIdentity)
            {
                _zoneId = ZoneInstanceId.Specific(_entity.entityIdentity.value);
                return;
            }

            if (_entity.hasDamageZoneGroupRef)
            {
                _zoneId = ZoneInstanceId.Group(_entity.parent.Value, _entity.damageZoneGroupRef.groupId);
            }
        }
        
        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            UpdateZone();
            // The process always continues. It only stops when DetachFromEntity removes it.
            return ProcessState.Continue;
        }

        private void UpdateZone()
        {
            if (_entitiesInsideZone.Count == 0)
                return;
            
            _reusableIdsToRemove.Clear();
            _reusableIdsToRemove.AddRange(_entitiesInsideZone.Keys);

            foreach (CcgEntityId id in _reusableIdsToRemove)
            {
                _entitiesInsideZone[id]--;
                // The entity is kept while its countdown is above zero and it still exists with a
                // view. Otherwise it is unregistered, whether its count ran out, it was destroyed,
                // or it lost its view.
                if (_entitiesInsideZone[id] > 0)
                {
                    ClientEntity entity = _contexts.client.GetEntityWithEntityIdentity(id);
                    if (entity is {hasView: true})
                        continue;
                }
                _beholder.RemoveEntityInZone(_zoneId, id);
                _entitiesInsideZone.Remove(id);
            }
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
            // The team is read once here, so later team changes of the owner are not seen.
            _team = GetTeam(entity);
            InitZone();
            entity.AddProcess(ProcessName, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // The cached _entity is used, not the parameter.
            _entity.RemoveProcess();
            ClearBeholderEntities();
            _beholder = null;
            _localPlayer = null;
            _entity = null;
            _contexts = null;
        }
    }
}
