/*
 * Tutorial action that shows a reward screen granting the weapon unlock set as the meta tutorial
 * weapon in the player's config, and stays Running until the player claims. The claim handler
 * closes the screen and sets _dialog to null, and OnUpdate reads a null _dialog as Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI.RewardPopUps;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShowRewards")]
    public sealed class MetaTutorShowRewards : BaseMetaTutorialAction
    {
        private GuiControllerRewardScreen _dialog;

        public override void OnStart()
        {
            base.OnStart();

            locator.PlayerManager.PlayerState.Config.Value.Tutorial.MetaTutorialWeapon.TryGet(out var weaponId);

            // The reward container is built in place with one group that holds a single
            // weapon-unlock entry for weaponId, and it is shown in the lobby resources context.
            _dialog = RewardsPopup.ShowRewardsPopup(locator.GUIManager, new RewardsContainer("core_tutorial_reward", new[]
                {
                    new RewardsGroup(1, new RewardsGroup.Entry[]
                    {
                        new RewardsGroup.Entry(1, 0, new RewardThingWeaponUnlock(weaponId))
                    })
                }),
                RewardScreenViewOptions.WithContext("lobbyResourcesContext"), null);

            _dialog.OnClaim.AddSubscription(OnClose);
        }

        public override TaskStatus OnUpdate()
        {
            if (_dialog != null)
                return TaskStatus.Running;

            return TaskStatus.Success;
        }

        private void OnClose(object sender, GameEventArgs args)
        {
            // Only this handler clears _dialog, so the task reaches Success only after a claim.
            _dialog.Close();
            _dialog = null;
        }
    }
}
