/*
 * Flattens a rewards container into the reward thing of each entry, group by group in order; it is
 * lazy, so nothing is read until enumerated.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Meta.Model.Extensions
{
    public static class RewardsContainerExtensions
    {
        public static IEnumerable<IRewardThing> GetAllThings(this RewardsContainer container)
        {
            foreach (var group in container.Groups)
            {
                foreach (var entry in group.Entries)
                {
                    yield return entry.Thing;
                }
            }
        }
    }
}
