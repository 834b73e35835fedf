/*
 * Tower logic run with delta time on a client entity, plus a direct rotation setter.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public interface ITowerBehavior {
        void Execute(Contexts contexts, ClientEntity entity, float deltaTime);

        void SetRotation(Quaternion rotation);
    }
}
