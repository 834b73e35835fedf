/// <summary>
/// Entity access to AI network sync state: the last sync node id and the last controlling agent,
/// both int.
/// </summary>
public interface IAiNetworkSyncEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent aiNetworkSync { get; }
    bool hasAiNetworkSync { get; }

    void AddAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent);
    void ReplaceAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent);
    void RemoveAiNetworkSync();
}
