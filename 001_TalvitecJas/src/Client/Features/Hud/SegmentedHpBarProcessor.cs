/*
 * Shows the common segmented HP bar for a character while the local character is aiming at it,
 * filling it from the character's server entity. TryShowHpBar returns whether the bar was filled,
 * and CloseHpBar hides the same widget. HP progress, value and segment counts all come from
 * HpBarUiData built from the server entity.
 */
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class SegmentedHpBarProcessor : CommonHpBarProcessor
    {
        private readonly ClientEntity _clientEntity;
        private readonly ServerEntity _serverEntity;
        private readonly ClientEntity _myCharacter;

        public SegmentedHpBarProcessor(Contexts contexts, ClientEntity clientEntity,
            ServerEntity serverEntity, ClientEntity myCharacter) : base(contexts)
        {
            _clientEntity = clientEntity;
            _serverEntity = serverEntity;
            _myCharacter = myCharacter;
        }

        protected override bool TryShowHpBar()
        {
            if (NeedShowHpBar(_clientEntity))
            {
                Controller.CommonHpBar.ChangeActive(true);
                HpBarUiData data = HpBarUiData.BuildFromEntity(Contexts, _serverEntity);
                Controller.CommonHpBar.SetProgress(data.Progress);
                Controller.CommonHpBar.SetHp(data.Hp);
                Controller.CommonHpBar.SetSegments(data.TotalSegments);
                // A total of zero segments still sets one available segment, so the widget is
                // never given zero available segments. Otherwise the data's own count is used, for
                // example 3 of 5.
                if (data.TotalSegments == 0)
                {
                    Controller.CommonHpBar.SetAvailableSegments(1);
                }
                else
                {
                    Controller.CommonHpBar.SetAvailableSegments(data.AvailableSegments);
                }

                return true;
            }

            return false;
        }

        protected override void CloseHpBar()
        {
            Controller.CommonHpBar.ChangeActive(false);
        }

        /// <summary>
        /// True only when the entity carries the common bar flag and the local character's aim
        /// target id equals this entity's identity. No aim target, or aiming at another entity,
        /// hides the bar.
        /// </summary>
        private bool NeedShowHpBar(ClientEntity clientCharacterEntity)
        {
            return clientCharacterEntity.isHudCommonHpBar && _myCharacter.hasAimTarget &&
                   _myCharacter.aimTarget.id ==
                   clientCharacterEntity.entityIdentity.value;
        }
    }
}
