/*
 * Tree node counting the player's quests that pass a faction filter, are in the configured state
 * and can be claimed under the player's subscription.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Quests;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class QuestAttentionMarkerLogicNode : BaseAttentionMarkerLogicNode
    {
        [SerializeField] private bool includeBastion;
        [SerializeField] private bool includeHermit;
        [SerializeField] private bool includeEmpyreal;
        [SerializeField] private bool includeWithoutFaction;
        [SerializeField] private QuestState questState;

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        public override int GetAttentionsCount()
        {
            var count = 0;

            foreach (var quest in _playerManager.PlayerState.QuestsManager.Quests.All())
            {
                // Bastion, Hermit and Empyreal quests are skipped when their flag is off; a quest
                // with any other faction is not filtered, and one with no faction needs
                // includeWithoutFaction.
                if (quest.Description.Faction.TryGet(out var faction))
                {
                    if (faction == Faction.Bastion)
                        if (!includeBastion)
                            continue;

                    if (faction == Faction.Hermit)
                        if (!includeHermit)
                            continue;

                    if (faction == Faction.Empyreal)
                        if (!includeEmpyreal)
                            continue;
                }
                else
                {
                    if (!includeWithoutFaction)
                        continue;
                }

                // Example: only includeBastion on; two Bastion quests in questState, one of them
                // claimable, plus one Hermit quest give a count of 1.
                if (quest.State == questState && _playerManager.CanClaimQuestBySubscription(quest))
                {
                    count++;
                }
            }

            return count;
        }
    }
}
