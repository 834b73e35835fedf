/*
 * Shows the local player's own character in the combined shield and HP bar, with shield values
 * read from a separate entity that the character references. The CommonSelfHpBarProcessor base
 * passes the client and server character entities into both overrides. NeedShowHpBar requires the
 * HUD flag, the shield ref and an existing shield entity, and ShowHpBar reads them without checks.
 */
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class SegmentedPassiveShieldWithSelfHpBarProcessor : CommonSelfHpBarProcessor
    {
        public SegmentedPassiveShieldWithSelfHpBarProcessor(Contexts contexts, CcgActorId playerActorId) : base(contexts, playerActorId)
        {
        }

        protected override void ShowHpBar(ClientEntity clientPlayerCharacterEntity, ServerEntity serverPlayerCharacterEntity)
        {
            // This is not null-checked, because it relies on NeedShowHpBar having confirmed both
            // the ref and the shield entity.
            CcgEntityId shieldId =
                CcgEntityId.ValueOf(serverPlayerCharacterEntity.selfEnergyShieldRef.id.value);
            ServerEntity shieldEntity =
                Contexts.server.GetEntityWithEntityIdentity(shieldId);

            Controller.EnergyShieldAndHpBar.ChangeActive(true);
            HpBarUiData character = HpBarUiData.BuildFromEntity(Contexts, serverPlayerCharacterEntity);
            HpBarUiData shield = HpBarUiData.BuildFromEntity(Contexts, shieldEntity);
            // Progress values are passed crosswise: the main fill gets DeferredProgress and the
            // deferred fill gets Progress. This matches the segmented self bar and differs from
            // the aimed-target bars, which set only Progress.
            Controller.EnergyShieldAndHpBar.SetProgressHp(character.DeferredProgress);
            Controller.EnergyShieldAndHpBar.SetDeferredProgressHp(character.Progress);
            Controller.EnergyShieldAndHpBar.SetHp(character.Hp);
            Controller.EnergyShieldAndHpBar.SetHpSegments(character.TotalSegments);
            // The shield is wired crosswise the same way as the HP fills.
            Controller.EnergyShieldAndHpBar.SetProgressShield(shield.DeferredProgress);
            Controller.EnergyShieldAndHpBar.SetDeferredProgressShield(shield.Progress);
            Controller.EnergyShieldAndHpBar.SetShield(shield.Hp);
            Controller.EnergyShieldAndHpBar.SetShieldSegments(shield.TotalSegments);
        }

        protected override void CloseHpBar()
        {
            Controller.EnergyShieldAndHpBar.ChangeActive(false);
        }

        protected override bool NeedShowHpBar(ClientEntity clientCharacterEntity, ServerEntity serverCharacterEntity)
        {
            if (!clientCharacterEntity.isHudHpWithShieldBar ||
                !serverCharacterEntity.hasSelfEnergyShieldRef)
            {
                return false;
            }

            CcgEntityId shieldId =
                CcgEntityId.ValueOf(serverCharacterEntity.selfEnergyShieldRef.id.value);
            ServerEntity shieldEntity =
                Contexts.server.GetEntityWithEntityIdentity(shieldId);

            return shieldEntity != null;
        }
    }
}
