/*
 * Base for tweens that are either stepped per frame through Tween, which returns a bool, or set at
 * once through ApplyImmediately.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class BaseTweenBehaviour : MonoBehaviour
    {
        public abstract bool Tween(float speed, float dt);
        public abstract void ApplyImmediately();
    }
}
