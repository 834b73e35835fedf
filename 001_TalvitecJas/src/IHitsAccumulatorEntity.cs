/// <summary>
/// Entity access to accumulated hits, kept as a Dictionary from ClientHitKey to the nested
/// HitsHolder type. Add and Replace take the whole dictionary, and no method here adds a single
/// key.
/// </summary>
public interface IHitsAccumulatorEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent hitsAccumulator { get; }
    bool hasHitsAccumulator { get; }

    void AddHitsAccumulator(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ClientHitKey, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent.HitsHolder> newHits);
    void ReplaceHitsAccumulator(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ClientHitKey, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent.HitsHolder> newHits);
    void RemoveHitsAccumulator();
}
