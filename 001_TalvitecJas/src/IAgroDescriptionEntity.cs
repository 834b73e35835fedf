/// <summary>
/// Entity access to the agro description: a window length in seconds, the number of sections in
/// that window, and a distance, each wrapped in a replication field type. Add and Replace take
/// these three in that order, and Remove clears them together.
/// </summary>
public interface IAgroDescriptionEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent agroDescription { get; }
    bool hasAgroDescription { get; }

    void AddAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance);
    void ReplaceAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance);
    void RemoveAgroDescription();
}
