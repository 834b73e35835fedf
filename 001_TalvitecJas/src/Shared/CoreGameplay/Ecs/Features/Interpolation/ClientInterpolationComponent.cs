/*
 * Client-only component that maps component types to the interpolation kind used for each; the map
 * stays null until Add first runs.
 */
using System;
using System.Collections.Generic;

using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    [Client]
    public class ClientInterpolationComponent : IComponent
    {
        /// <summary>
        /// Components tracked by interpolation system.
        /// <br/>
        /// Reserved as non-serializable.
        /// </summary>
        public Dictionary<Type, ClientInterpolationKind> components;

        public void Add(Type componentType, ClientInterpolationKind interpolationKind)
        {
            if (components == null)
            {
                components = new Dictionary<Type, ClientInterpolationKind>();
            }

            // This uses indexer assignment, so adding the same type twice keeps the last kind
            // instead of throwing.
            components[componentType] = interpolationKind;
        }
    }
}
