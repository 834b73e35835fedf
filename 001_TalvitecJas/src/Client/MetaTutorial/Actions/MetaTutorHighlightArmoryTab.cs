/*
 * Action that, on start, sets the highlight controller's ArmoryTab to Some(tab) and succeeds on
 * its first update. The highlight stays after the task ends, until
 * MetaTutorResetArmoryTabHighlight writes None.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("HighlightArmoryTab")]
    public sealed class MetaTutorHighlightArmoryTab : BaseMetaTutorialAction
    {
        [SerializeField] private ArmoryTab tab;

        public override void OnStart()
        {
            base.OnStart();
            // The tab comes from the serialized field, not a shared variable, so it is fixed per
            // task instance.
            locator.HighlightController.ArmoryTab.Value = Maybe<ArmoryTab>.Some(tab);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
