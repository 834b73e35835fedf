/*
 * Action that clears the armory tab highlight by writing None to ArmoryTab on start, which undoes
 * MetaTutorHighlightArmoryTab. It succeeds on its first update, whether or not a tab was
 * highlighted.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("ResetArmoryTabHighlight")]
    public sealed class MetaTutorResetArmoryTabHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.ArmoryTab.Value = Maybe<ArmoryTab>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
