/*
 * Singleton activation restriction that reports the Puskar ability as restricted while its entity
 * is already active.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Vector3 = UnityEngine.Vector3;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class PuskarServerActivationRestriction : IActivationRestriction
    {
        public static readonly PuskarServerActivationRestriction Instance = new();
        
        /// <summary>
        /// The private constructor leaves Instance as the only way to obtain this restriction.
        /// </summary>
        private PuskarServerActivationRestriction() 
        {
        }

        public bool IsRestricted(Contexts contexts, ServerEntity entity)
        {
            return entity.isActive;
        }
    }
}
