/*
 * Cached cooldown state holding a list of float expiry times plus a delay. Unlike the description
 * config, it carries no Replicate attribute.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(MultipleCooldownComponent.TimeToExpire), nameof(Delay))]
    public class MultipleCooldownComponent
    {
        public List<float> TimeToExpire;
        public float Delay;
    }
}
