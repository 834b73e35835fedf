/// <summary>
/// Entity access to the HermitDot settings held per character: one uint instant damage amount in a
/// replication field wrapper. The component type has no Component suffix, unlike most accessors
/// here.
/// </summary>
public interface IHermitDotCharacterSettingsEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings hermitDotCharacterSettings { get; }
    bool hasHermitDotCharacterSettings { get; }

    void AddHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount);
    void ReplaceHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount);
    void RemoveHermitDotCharacterSettings();
}
