/*
 * Tutorial action that sets the highlighted quest tab to None on start, which undoes what
 * MetaTutorQuestsNavigateTo sets, and succeeds on its first update.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ResetQuestsNavigationHighlight")]
    public sealed class MetaTutorResetQuestsNavigationHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.QuestTab.Value = Maybe<QuestTab>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
