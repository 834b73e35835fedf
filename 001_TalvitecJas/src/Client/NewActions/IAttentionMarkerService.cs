/*
 * Counts attention markers for an id using a resolver that the caller supplies, and exposes an
 * event for attention changes and an Activate call.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.NewActions
{
    public interface IAttentionMarkerService
    {
        GameEvent<GameEventArgs> OnChangeAttentions { get; }
        void Activate();
        int GetAttentionsCount(IAttentionMarkerResolver resolver, string id);
    }
}
