/*
 * Asset wrapping one shake data value, referenced by the shake and impulse components.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class DoTweenPositionShakeConfig : ScriptableObject
    {
        public DoTweenPositionShakeData data;
    }
}
