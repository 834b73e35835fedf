/*
 * Builds the QuestsConfig from an intermediate game config. Blueprints carrying the group tag are
 * transformed by GroupFromIntermediate. Blueprints carrying the quest tag are transformed by
 * QuestFromIntermediate, sharing one RewardsCollection.
 */
using System.Linq;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing;

public static class QuestsConfigFromIntermediate
{
    public static QuestsConfig Transform(
        GameConfig intermediateGameConfig,
        RewardsCollection rewardsCollection)
    {
        var groups = intermediateGameConfig.Blueprints
            .FindByTag(Keys.GroupDescriptionTag)
            .Select(GroupFromIntermediate.Transform)
            .ToList();

        // Every quest resolves its rewards through the same rewardsCollection, and ToList runs all
        // transforms before the config is built.
        var quests = intermediateGameConfig.Blueprints
            .FindByTag(Keys.QuestDescriptionTag)
            .Select(blueprint => QuestFromIntermediate.Transform(blueprint, rewardsCollection))
            .ToList();

        return new(
            groups: groups,
            quests: quests
        );
    }
}
