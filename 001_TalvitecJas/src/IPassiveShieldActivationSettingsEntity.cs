/// <summary>
/// Entity access to passive shield activation settings. Initial and maximum hit points are uint,
/// and a time without move and a speed threshold are float. All four are plain values rather than
/// replication wrappers.
/// </summary>
public interface IPassiveShieldActivationSettingsEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent passiveShieldActivationSettings { get; }
    bool hasPassiveShieldActivationSettings { get; }

    void AddPassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold);
    void ReplacePassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold);
    void RemovePassiveShieldActivationSettings();
}
