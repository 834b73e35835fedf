/*
 * Counts loot box shop slots that still have daily claims left. An id naming a slot gives that
 * slot's count, and any other id gives the total over all slots.
 */
using Talvitec.Jas.Client.Meta;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class ChestsAttentionMarkerResolver : BaseAttentionMarkerResolver
    {
        [Inject] private readonly IDateTimeProvider _dateTimeProvider;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        public override int Get(string id)
        {
            if (TryGetCountById(id, out var value))
                return value;

            return GetAllAvailableCount();
        }

        private bool TryGetCountById(string id, out int value)
        {
            if (_playerManager.PlayerState.LootBoxShop.Slots.TryGetValue(id, out var slot))
            {
                // A slot without a daily limit counts 0. Example: slots A with 2 left, B
                // unlimited, C with 1 left: Get("B") is 0, Get("none") is 3.
                value = slot.HasDailyLimit(_dateTimeProvider.Now, out var state) ? state.AvailableCount : 0;

                return true;
            }

            value = 0;
            return false;
        }

        private int GetAllAvailableCount()
        {
            var count = 0;

            foreach (var slot in _playerManager.PlayerState.LootBoxShop.Slots)
            {
                count += slot.Value.HasDailyLimit(_dateTimeProvider.Now, out var state) ? state.AvailableCount : 0;
            }

            return count;
        }
    }
}
