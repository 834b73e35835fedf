/*
 * Action that clears the claim-quest highlight by writing None to ClaimQuest on start, which
 * undoes MetaTutorHighlightClaimQuest. It succeeds on its first update, whether or not a quest was
 * highlighted.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("ResetClaimQuestHighlight")]
    public sealed class MetaTutorResetClaimQuestHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.ClaimQuest.Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
