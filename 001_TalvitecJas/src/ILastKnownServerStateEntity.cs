/// <summary>
/// Entity access to the last known server state, stored as one uint value.
/// </summary>
public interface ILastKnownServerStateEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.LastKnownServerStateComponent lastKnownServerState { get; }
    bool hasLastKnownServerState { get; }

    void AddLastKnownServerState(uint newValue);
    void ReplaceLastKnownServerState(uint newValue);
    void RemoveLastKnownServerState();
}
