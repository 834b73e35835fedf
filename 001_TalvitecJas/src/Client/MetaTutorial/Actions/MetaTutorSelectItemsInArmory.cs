/*
 * Tutorial action that presets the armory selection service with a faction and an item id on start
 * and succeeds on its first update. MetaTutorResetArmoryItems clears both values again.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("SelectItemsInArmory")]
    public sealed class MetaTutorSelectItemsInArmory : BaseMetaTutorialAction
    {
        [SerializeField]
        private FactionType tab;
        [SerializeField]
        private BehaviorDesigner.Runtime.SharedString itemId;

        public override void OnStart()
        {
            base.OnStart();
            // The faction type chosen in the inspector is converted to a Faction through
            // FactionUtils before it is wrapped.
            locator.ArmorySelectionService.PredefinedFaction =  Maybe<Faction>.Some(FactionUtils.ToFaction(tab));
            // The shared item id is read once here, so a later change to the shared variable does
            // not reach the service.
            locator.ArmorySelectionService.PredefinedItemId = Maybe<string>.Some(itemId.Value);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
