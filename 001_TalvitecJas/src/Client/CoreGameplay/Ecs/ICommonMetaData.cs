/*
 * Shared meta data that exposes a NextMetaId and can copy itself into given ECS Contexts.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs
{
    public interface ICommonMetaData
    {
        MetaId NextMetaId { get; }

        void CopyTo(Contexts contexts);
    }
}
