/*
 * Drives the energy-shield bar for a targeted character from that character's shield child entity.
 * TryShowHpBar first requires that the character is flagged for a shield bar and is the local
 * character's aim target. It also requires that its first child with a shield is active, has no
 * activate-border flag and has health. If all hold, it activates the bar, fills it from that first
 * shield child and returns true; otherwise it returns false.
 */
namespace Talvitec.Jas.Client.Features.Hud
{
  public class SegmentedActiveShieldBarProcessor : CommonHpBarProcessor
  {
    private readonly ClientEntity _clientEntity;
    private readonly ClientEntity _myCharacter;
    private readonly ServerEntity _serverEntity;

    public SegmentedActiveShieldBarProcessor(Contexts contexts, ClientEntity clientEntity, ServerEntity serverEntity,
      ClientEntity myCharacter) : base(contexts)
    {
      _clientEntity = clientEntity;
      _serverEntity = serverEntity;
      _myCharacter = myCharacter;
    }

    protected override void CloseHpBar()
    {
      Controller.EnergyShieldHpBar.ChangeActive(false);
    }

    protected override bool TryShowHpBar()
    {
      var needShow = NeedShowHpBar(_clientEntity);
      if (needShow)
      {
        var entitiesWithParent = Contexts.server.GetEntitiesWithParent(_serverEntity.entityIdentity.value);
        Controller.EnergyShieldHpBar.ChangeActive(true);
        // Only the first child with a shield component fills the bar; the break skips any others.
        foreach (var entity in entitiesWithParent)
        {
          if (entity.hasShield)
          {
            var hp = entity.health.value;
            var maxHp = entity.maxHealth.value;
            var isUnactiveSegmented =
              entity.isUseHealthRegenerationActivateBorder || !entity.isActive;
            // Zero total segments with one available, so the bar is drawn without segment
            // divisions.
            Controller.EnergyShieldHpBar.SetSegments(0);
            Controller.EnergyShieldHpBar.SetAvailableSegments(1);
            Controller.EnergyShieldHpBar.SetHp((int) hp);
            Controller.EnergyShieldHpBar.ChangeDisable(isUnactiveSegmented || hp == 0);
            // The fill is current over maximum shield health. 30 of 120 gives 0.25.
            Controller.EnergyShieldHpBar.SetProgress(hp / (float) maxHp);
            break;
          }
        }

        return true;
      }

      return false;
    }

    private bool NeedShowHpBar(ClientEntity clientCharacterEntity)
    {
      if (!clientCharacterEntity.isHudShieldHpBar) return false;

      if (!_myCharacter.hasAimTarget || _myCharacter.aimTarget.id != clientCharacterEntity.entityIdentity.value)
        return false;

      var entitiesWithParent =
        Contexts.server.GetEntitiesWithParent(_serverEntity.entityIdentity.value);
      foreach (var entity in entitiesWithParent)
      {
        if (entity.hasShield)
        {
          var hp = entity.health.value;
          // The first shield child found decides the result; later shield children are not
          // checked.
          if (entity.isUseHealthRegenerationActivateBorder || !entity.isActive || hp == 0)
            return false;

          return true;
        }
      }

      // No child with a shield means no bar.
      return false;
    }
  }
}
