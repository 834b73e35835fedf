/*
 * Client-only Entitas component that stores, as a float, the point at which extrapolation of an
 * entity began.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    [Client]
    public class ClientExtrapolationComponent : IComponent
    {
        /// <summary>
        /// Entity tick when extrapolation started
        /// </summary>
        public float startTime;
    }
}
