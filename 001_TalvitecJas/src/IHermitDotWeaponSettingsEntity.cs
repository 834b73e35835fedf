/// <summary>
/// Entity access to the HermitDot settings held per weapon: a single uint incoming damage
/// accumulation threshold inside a replication field wrapper, set through Add or Replace.
/// </summary>
public interface IHermitDotWeaponSettingsEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings hermitDotWeaponSettings { get; }
    bool hasHermitDotWeaponSettings { get; }

    void AddHermitDotWeaponSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newIncomingDamageAccumulationThreshold);
    void ReplaceHermitDotWeaponSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newIncomingDamageAccumulationThreshold);
    void RemoveHermitDotWeaponSettings();
}
