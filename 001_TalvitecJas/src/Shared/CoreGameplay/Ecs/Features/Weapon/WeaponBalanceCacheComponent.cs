/*
 * Client-only cache of weapon balance components, keyed by string.
 */
using Entitas;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class WeaponBalanceCacheComponent : IComponent
    {
        public Dictionary<string, WeaponBalanceComponent> values;
    }
}
