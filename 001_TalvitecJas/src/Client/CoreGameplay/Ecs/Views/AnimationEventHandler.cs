/*
 * Base for components that react to animation events named by string keys.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public abstract class AnimationEventHandler : MonoBehaviour
    {
        public abstract void Receive(string key);
    }
}
