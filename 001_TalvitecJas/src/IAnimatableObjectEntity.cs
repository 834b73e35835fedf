/// <summary>
/// Entity access to an animatable object, identified by a single string id.
/// </summary>
public interface IAnimatableObjectEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent animatableObject { get; }
    bool hasAnimatableObject { get; }

    void AddAnimatableObject(string newId);
    void ReplaceAnimatableObject(string newId);
    void RemoveAnimatableObject();
}
