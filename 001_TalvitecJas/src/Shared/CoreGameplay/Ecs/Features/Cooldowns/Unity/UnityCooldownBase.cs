/*
 * An abstract MonoBehaviour base whose subclasses each build one cooldown description.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity
{
    public abstract class UnityCooldownBase : MonoBehaviour
    {
        public abstract ICooldownDescription CreateCooldown();
    }
}
