/*
 * An immutable record of a configured drop team: its name and faction, the faction-level and
 * battle-number intervals it is tied to, the member team itself, optional bot settings, and custom
 * data. It only stores what its constructor receives, and nothing here checks or applies the
 * conditions.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class PredefinedDropTeam
    {
        public readonly string Name;
        public readonly Faction Faction;
        public readonly bool UsedForBots;

        public readonly Interval<int> FactionLevelCondition;
        public readonly Interval<int> BattleNumberCondition;

        public readonly IReadOnlyList<string> BotBehaviours;
        /// <summary>
        /// The modifiers are Maybe, so a team can leave either one unset instead of giving a
        /// number.
        /// </summary>
        public readonly Maybe<float> BotHealthModifier;
        public readonly Maybe<float> BotDamageModifier;
        public readonly MatchedPlayerDropTeam DropTeam;
        
        /// <summary>
        /// Kept as a snapshot and not read here.
        /// </summary>
        public readonly BundleSnapshot CustomData;

        public PredefinedDropTeam(
            string name,
            Faction faction,
            bool usedForBots,
            Interval<int> factionLevelCondition,
            Interval<int> battleNumberCondition,
            MatchedPlayerDropTeam dropTeam,
            IReadOnlyList<string> botBehaviours,
            Maybe<float> botHealthModifier,
            Maybe<float> botDamageModifier,
            BundleSnapshot customData
        )
        {
            Name = name;
            Faction = faction;
            UsedForBots = usedForBots;
            FactionLevelCondition = factionLevelCondition;
            BattleNumberCondition = battleNumberCondition;
            DropTeam = dropTeam;
            BotBehaviours = botBehaviours;
            CustomData = customData;
            BotHealthModifier = botHealthModifier;
            BotDamageModifier = botDamageModifier;
        }
    }
}
