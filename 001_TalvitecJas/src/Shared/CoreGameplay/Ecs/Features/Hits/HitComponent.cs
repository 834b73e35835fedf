/*
 * Describes one client-side hit. The visualize system reads it to show effects, and the process
 * system reads it to register damage against the optional target before the entity is destroyed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    [Client]
    public class HitComponent : IComponent
    {
        public uint serverShootFrame; 
        public CcgEntityId sourceId;
        
        public Maybe<ClientEntity> trigger;
        public Maybe<CcgEntityId> targetId;

        public uint damage;
        
        public Vector3 position;
        public Vector3 normal;
        public Maybe<HitVisual> visual;
    }
}
