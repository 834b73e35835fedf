/*
 * Returns an attention count for a string id and accepts a Zenject DiContainer through Inject.
 */
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public interface IAttentionMarkerResolver
    {
        int Get(string id);
        void Inject(DiContainer container);
    }
}
