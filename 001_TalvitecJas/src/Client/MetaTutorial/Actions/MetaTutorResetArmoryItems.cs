/*
 * Tutorial action that clears the armory selection service's predefined faction and item id on
 * start, then succeeds on its first update. It undoes both values that
 * MetaTutorSelectItemsInArmory sets.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ResetArmoryItems")]
    public sealed class MetaTutorResetArmoryItems : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.ArmorySelectionService.PredefinedFaction =  Maybe<Faction>.None;
            locator.ArmorySelectionService.PredefinedItemId = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
