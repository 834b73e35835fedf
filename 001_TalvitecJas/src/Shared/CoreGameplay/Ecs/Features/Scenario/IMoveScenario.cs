/*
 * Scenario step that exposes a destination transform.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario {
    public interface IMoveScenario {
        Transform Destination { get; }
    }
}
