/*
 * Returns the transform of an aim point by its index.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public interface IAimPointProvider {
        Transform GetAimPoint(int index);
    }
}
