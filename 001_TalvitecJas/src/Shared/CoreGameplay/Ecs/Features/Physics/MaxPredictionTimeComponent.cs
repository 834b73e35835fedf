/*
 * Client component holding a maximum prediction time as a float.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class MaxPredictionTimeComponent : IComponent
    {
        public float value;
    }
}
