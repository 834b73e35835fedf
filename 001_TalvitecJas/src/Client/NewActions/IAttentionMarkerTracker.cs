/*
 * Reports a single attention count and takes no id.
 */
namespace Talvitec.Jas.Client.NewActions
{
    public interface IAttentionMarkerTracker
    {
        int GetAttentionsCount();
    }
}
