/*
 * Client component holding the aim target's on-screen bounding rectangle.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class AimScreenRectComponent : IComponent
    {
        public Rect AimRect;
    }
}
