/*
 * Tutorial action that removes the lobby menu tab highlight by setting it to None on start, then
 * reports success on its first update without waiting for anything.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ResetNavigationHighlight")]
    public sealed class MetaTutorResetNavigationHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.MenuTab.Value = Maybe<LobbyMenuTab>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
