/*
 * A behavior-tree tutorial action that, on start, turns the tab chosen in the inspector into a
 * quests-screen tab and publishes it as the highlighted quest tab. It then succeeds on its first
 * update and leaves the highlight set until a later step clears it.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("QuestsNavigateTo")]
    public sealed class MetaTutorQuestsNavigateTo : BaseMetaTutorialAction
    {
        [SerializeField]
        private QuestTab tab;

        public override void OnStart()
        {
            base.OnStart();

            // General maps to the general tab, and each of the other three values maps to the
            // faction tab of the faction with the same name. Any other value, such as an
            // out-of-range serialized number, throws.
            UI.Quests.QuestTab questTab = tab switch
            {
                QuestTab.General => UI.Quests.QuestTab.General,
                QuestTab.Bastion => UI.Quests.QuestTab.Faction(Faction.Bastion),
                QuestTab.Hermit => UI.Quests.QuestTab.Faction(Faction.Hermit),
                QuestTab.Empyreal => UI.Quests.QuestTab.Faction(Faction.Empyreal),
                _ => throw new ArgumentOutOfRangeException()
            };

            locator.HighlightController.QuestTab.Value = Maybe<UI.Quests.QuestTab>.Some(questTab);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        private enum QuestTab
        {
            General,
            Bastion,
            Hermit,
            Empyreal,
        }
    }
}
