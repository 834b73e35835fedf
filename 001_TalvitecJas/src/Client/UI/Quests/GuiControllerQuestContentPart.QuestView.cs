using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Quests;

namespace Talvitec.Jas.Client.UI.Quests
{
    public sealed partial class GuiControllerQuestContentPart
    {
        /// <summary>
        /// Fills one quest's view: text, counter and progress, faction colour, reward icon, state
        /// flags and highlight flags, and the claim, reroll and go-to buttons, which re-raise the
        /// part's events with this quest.
        /// </summary>
        private void InitQuestView(ModelsComponentContainer container, PlayerQuest quest, bool hasRerolls)
        {
            var description = quest.Description;

            container.Text("description").Text.Value = _localization.GetQuestDescription(quest);
            container.Text("counter").Text.Value = $"{quest.CounterValue}/{description.CounterTarget}";
            // Registered here because FillNewProgressForQuests later reads it with Get.
            container.Float("progress").Value.Value = quest.Progress;
            container.Color("color").Value.Value = description.Faction
                .Map(GetFactionColor)
                .GetOrElse(_settings.GeneralQuestsColor);
            container.Image("rewardIcon").Img.Value = _progressionViewDescription
                .GetViewDescriptionParamForContainer<ViewImageComponent>("image", description.Rewards).Image;

            container.Bool("canClaim").Value.Value = quest.State == QuestState.CanCollect;
            container.Bool("isCollected").Value.Value = quest.State == QuestState.Collected;
            // A quest can be rerolled only while active and while the part still has rerolls.
            container.Bool("canReroll").Value.Value = hasRerolls && quest.State == QuestState.Active;
            container.Bool("hasNewProgress").Value.Value = false;

            _highlights[quest.Id] = new QuestHighlights(
                container.Bool("newHighlight"),
                container.Bool("completedHighlight"),
                container.Bool("claimHighlight"));

            SubscribeAggregator.RedispatchWithArg(container.Clicked("claimButton"), OnClaimRewardClicked, quest);
            SubscribeAggregator.RedispatchWithArg(container.Clicked("rerollButton"), OnRerollClicked, quest);
            SubscribeAggregator.RedispatchWithArg(container.Clicked("goToButton"), OnGoToClicked, quest);

            _questsCount.Value.Value++;
            _hasQuests.Value.Value = true;
        }
    }
}
