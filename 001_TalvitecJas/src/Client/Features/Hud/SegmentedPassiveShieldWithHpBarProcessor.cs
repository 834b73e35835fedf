/*
 * Shows a combined energy-shield and HP bar for an aimed-at character that references its own
 * energy shield entity. HP values come from the character, and shield values come from the shield
 * entity found through selfEnergyShieldRef. NeedShowHpBar must pass before TryShowHpBar reads the
 * ref, because the reads in TryShowHpBar have no checks of their own. Both steps resolve the
 * shield id the same way, so each show resolves it twice.
 */
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class SegmentedPassiveShieldWithHpBarProcessor : CommonHpBarProcessor
    {
        private readonly ClientEntity _clientEntity;
        private readonly ServerEntity _serverEntity;
        private readonly ClientEntity _myCharacter;

        public SegmentedPassiveShieldWithHpBarProcessor(Contexts contexts, ClientEntity clientEntity,
            ServerEntity serverEntity, ClientEntity myCharacter) : base(contexts)
        {
            _myCharacter = myCharacter;
            _clientEntity = clientEntity;
            _serverEntity = serverEntity;
        }

        protected override void CloseHpBar()
        {
            Controller.EnergyShieldAndHpBar.ChangeActive(false);
        }

        protected override bool TryShowHpBar()
        {
            if (NeedShowHpBar(_clientEntity))
            {
                // NeedShowHpBar has already confirmed that the ref exists and that this lookup
                // finds an entity, so shieldEntity is not null here.
                CcgEntityId shieldId =
                    CcgEntityId.ValueOf(_serverEntity.selfEnergyShieldRef.id.value);
                ServerEntity shieldEntity =
                    Contexts.server.GetEntityWithEntityIdentity(shieldId);

                Controller.EnergyShieldAndHpBar.ChangeActive(true);
                HpBarUiData character = HpBarUiData.BuildFromEntity(Contexts, _serverEntity);
                HpBarUiData shield = HpBarUiData.BuildFromEntity(Contexts, shieldEntity);
                Controller.EnergyShieldAndHpBar.SetProgressHp(character.Progress);
                Controller.EnergyShieldAndHpBar.SetHp(character.Hp);
                Controller.EnergyShieldAndHpBar.SetHpSegments(character.TotalSegments);
                // The shield goes through the same HpBarUiData builder as the character, so its
                // progress, value and segments are derived the same way. Only Progress is used
                // here, not DeferredProgress.
                Controller.EnergyShieldAndHpBar.SetProgressShield(shield.Progress);
                Controller.EnergyShieldAndHpBar.SetShield(shield.Hp);
                Controller.EnergyShieldAndHpBar.SetShieldSegments(shield.TotalSegments);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The checks run in order: null references, then the aim target match, then the HUD flag
        /// and the shield ref, then the shield lookup. Any failure hides the bar.
        /// </summary>
        private bool NeedShowHpBar(ClientEntity clientCharacterEntity)
        {
            if (_myCharacter == null || clientCharacterEntity == null)
            {
                return false;
            }

            if (!_myCharacter.hasAimTarget ||
                _myCharacter.aimTarget.id != clientCharacterEntity.entityIdentity.value)
            {
                return false;
            }

            if (!clientCharacterEntity.isHudHpWithShieldBar ||
                !_serverEntity.hasSelfEnergyShieldRef)
            {
                return false;
            }

            // The ref holds a raw id value, which is wrapped into CcgEntityId before the server
            // lookup. An id with no matching server entity returns false.
            CcgEntityId shieldId =
                CcgEntityId.ValueOf(_serverEntity.selfEnergyShieldRef.id.value);
            ServerEntity shieldEntity =
                Contexts.server.GetEntityWithEntityIdentity(shieldId);

            return shieldEntity != null;
        }
    }
}
