/*
 * Checks the player's wallet: it succeeds when the named currency holds at least targetAmount and
 * fails otherwise, without waiting.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("IsEnoughCurrency")]
    [System.Serializable]
    public sealed class MetaTutorIsEnoughCurrency : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString currencyName;
        [SerializeField] BehaviorDesigner.Runtime.SharedInt targetAmount;

        public override TaskStatus OnUpdate() {
            // The name goes through Currency.ValueOf on each update; with targetAmount 100, a
            // balance of 99 fails and a balance of 100 succeeds.
            return locator.PlayerManager.Wallet.Get(Currency.ValueOf(currencyName.Value)) < targetAmount.Value
                ? TaskStatus.Failure
                : TaskStatus.Success;
        }
    }
}
