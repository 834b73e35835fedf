/*
 * Extension helpers that build a new GameConfig whose blueprints are the original's followed by
 * the given ones; AddBlueprint wraps one blueprint in an array and delegates to AddBlueprints.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Engine.Model;


namespace Talvitec.Meta.Engine.TestKit
{
    public static class GameConfigKit
    {
        public static GameConfig AddBlueprint(this GameConfig original, Blueprint blueprint)
        {
            return original.AddBlueprints(new[] { blueprint });
        }

        public static GameConfig AddBlueprints(this GameConfig original, IEnumerable<Blueprint> blueprints)
        {
            return new GameConfig(new BlueprintsCollection(original.Blueprints.Concat(blueprints)));
        }
    }
}
