/// <summary>
/// Entity access to a name component that holds one string.
/// </summary>
public interface INameEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent name { get; }
    bool hasName { get; }

    void AddName(string newName);
    void ReplaceName(string newName);
    void RemoveName();
}
