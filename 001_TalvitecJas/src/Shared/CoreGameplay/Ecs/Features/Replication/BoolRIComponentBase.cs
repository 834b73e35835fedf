/*
 * Base for replicated components that carry no payload. Nothing is written or read, copying and
 * interpolation do nothing, and any two instances compare equal, so the only state that can differ
 * is whether an entity has the component.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class BoolRIComponentBase<TComponent> : IInterpolationComponent
        where TComponent : BoolRIComponentBase<TComponent>
    {
        public void CopyTo(IReplicationComponent component)
        {
        }

        public void Interpolate(Entitas.IComponent start, Entitas.IComponent end, float progress)
        {
        }

        public void ReadFrom(IDataReader reader)
        {
        }

        public void WriteTo(IDataWriter writer)
        {
        }

        public bool EqualsTo(IReplicationComponent component) => true;
    }
}
