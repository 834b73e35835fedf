/*
 * Drives the energy-shield bar for the local player's own character. NeedShowHpBar requires the
 * HUD shield flag and any child entity with a shield. ShowHpBar then activates the bar and fills
 * it from the first such child through HpBarUiData, so damage pending in effects is reflected.
 */
using System.Linq;

namespace Talvitec.Jas.Client.Features.Hud
{
  public class SegmentedActiveShieldSelfBarProcessor : CommonSelfHpBarProcessor
  {
    public SegmentedActiveShieldSelfBarProcessor(Contexts contexts, Shared.CoreGameplay.CcgActorId playerActorId) :
      base(contexts, playerActorId)
    {
    }

    protected override void ShowHpBar(ClientEntity clientPlayerCharacterEntity, ServerEntity serverPlayerCharacterEntity)
    {
      var entitiesWithParent = Contexts.server.GetEntitiesWithParent(serverPlayerCharacterEntity.entityIdentity.value);
      Controller.EnergyShieldHpBar.ChangeActive(true);
      foreach (var entity in entitiesWithParent)
      {
        if (entity.hasShield)
        {
          var data = HpBarUiData.BuildFromEntity(Contexts, entity);
          var isUnactiveSegmented =
            entity.isUseHealthRegenerationActivateBorder || !entity.isActive;

          Controller.EnergyShieldHpBar.SetSegments(0);
          Controller.EnergyShieldHpBar.SetAvailableSegments(1);
          Controller.EnergyShieldHpBar.SetHp(data.Hp);
          // Unlike the targeted version, the bar stays shown for inactive, border-flagged or empty
          // shields and is only marked disabled.
          Controller.EnergyShieldHpBar.ChangeDisable(isUnactiveSegmented || data.Hp == 0);
          // The main fill gets the fraction after pending damage and the deferred fill gets the
          // current fraction. For 80 of 100 with 30 pending, that is 0.5 and 0.8.
          Controller.EnergyShieldHpBar.SetProgress(data.DeferredProgress);
          Controller.EnergyShieldHpBar.SetDeferredProgress(data.Progress);
          break;
        }
      }
    }

    protected override void CloseHpBar()
    {
      Controller.EnergyShieldHpBar.ChangeActive(false);
    }

    protected override bool NeedShowHpBar(ClientEntity clientCharacterEntity,
      ServerEntity serverCharacterEntity)
    {
      if (!clientCharacterEntity.isHudShieldHpBar) return false;

      var entitiesWithParent = Contexts.server.GetEntitiesWithParent(serverCharacterEntity.entityIdentity.value);
      return entitiesWithParent.Any(entity => entity.hasShield);
    }
  }
}
