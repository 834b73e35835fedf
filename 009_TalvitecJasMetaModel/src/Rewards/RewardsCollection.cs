/*
 * Builds a lookup of reward containers from every config blueprint tagged as a reward. Each
 * blueprint is converted to a model and keyed by its container id.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardsCollection
    {
        public readonly IReadOnlyDictionary<string, RewardsContainer> Containers;
        
        private RewardsCollection(IReadOnlyDictionary<string, RewardsContainer> containers)
        {
            Containers = containers;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id rather than returning null.
        /// </summary>
        public RewardsContainer GetById(string id)
        {
            return Containers[id];
        }
        
        public static RewardsCollection From(GameConfig intermediateConfig)
        {
            // Ids compare case-insensitively, so "Daily" and "daily" share one slot and the later
            // blueprint overwrites the earlier one.
            var result = new Dictionary<string, RewardsContainer>(System.StringComparer.InvariantCultureIgnoreCase);
            
            foreach (var blueprint in intermediateConfig.Blueprints.FindByTag(Keys.Reward.Tag))
            {
                var container = ToModelConverter.ToModel(blueprint);
                result[container.Id] = container;
            }
            
            return new RewardsCollection(result);
        }
    }
}
