/*
 * Client-side component that stores one IActivationLogicCameraInfluenceForAbility instance on an
 * entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    public class ActivationLogicCameraInfluenceForAbilityComponent : IComponent
    {
        public IActivationLogicCameraInfluenceForAbility ActivationLogic;
    }
}
