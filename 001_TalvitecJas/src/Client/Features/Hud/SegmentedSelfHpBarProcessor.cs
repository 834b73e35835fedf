/*
 * Fills the common segmented HP bar with the local player's character, using data built from its
 * server entity. Progress and DeferredProgress are swapped between the main fill and the deferred
 * fill.
 */
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class SegmentedSelfHpBarProcessor : CommonSelfHpBarProcessor
    {
        public SegmentedSelfHpBarProcessor(Contexts contexts, CcgActorId playerActorId) : base(contexts, playerActorId)
        {
        }

        protected override void ShowHpBar(ClientEntity clientPlayerCharacterEntity, ServerEntity serverPlayerCharacterEntity)
        {
            Controller.CommonHpBar.ChangeActive(true);
            HpBarUiData data = HpBarUiData.BuildFromEntity(Contexts, serverPlayerCharacterEntity);
            Controller.CommonHpBar.SetProgress(data.DeferredProgress);
            Controller.CommonHpBar.SetDeferredProgress(data.Progress);
            Controller.CommonHpBar.SetHp(data.Hp);
            Controller.CommonHpBar.SetSegments(data.TotalSegments);

            // Zero total segments still sets one available segment, as in SegmentedHpBarProcessor,
            // so the widget never gets zero.
            if (data.TotalSegments == 0)
            {
                Controller.CommonHpBar.SetAvailableSegments(1);
            }
            else
            {
                Controller.CommonHpBar.SetAvailableSegments(data.AvailableSegments);
            }
        }

        protected override void CloseHpBar()
        {
            Controller.CommonHpBar.ChangeActive(false);
        }

        protected override bool NeedShowHpBar(ClientEntity clientCharacterEntity,
            ServerEntity serverCharacterEntity)
        {
            // Only the HUD flag is checked; unlike the shield variant, no other component or
            // entity is required.
            return clientCharacterEntity.isHudCommonHpBar;
        }
    }
}
