/*
 * Action that, on start, sets the highlight controller's ArmoryBuyForItem to Some(itemId) and
 * succeeds on its first update. The value stays set after the task ends, until
 * MetaTutorResetArmoryBuyHighlight writes None.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("HighlightArmoryBuyFor")]
    public sealed class MetaTutorHighlightArmoryBuyFor : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString itemId;

        public override void OnStart()
        {
            base.OnStart();
            // Assigning Value replaces any item highlighted earlier, so the value holds one buy
            // target at a time.
            locator.HighlightController.ArmoryBuyForItem.Value = Maybe<string>.Some(itemId.Value);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
