/*
 * Action that clears the armory buy highlight by writing None to ArmoryBuyForItem on start, which
 * undoes MetaTutorHighlightArmoryBuyFor. It succeeds on its first update, whether or not a
 * highlight was set.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("ResetArmoryBuyHighlight")]
    public sealed class MetaTutorResetArmoryBuyHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.ArmoryBuyForItem.Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
