/*
 * Base for components replicated as one int: the value is sent as an int, compared exactly and
 * interpolated linearly.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class IntRIComponentBase<TComponent> : IInterpolationComponent
        where TComponent : IntRIComponentBase<TComponent>
    {
        public int value;

        public void Interpolate(Entitas.IComponent start, Entitas.IComponent end, float progress)
        {
            // The cast truncates toward zero instead of rounding, so 0 to 10 at progress 0.57
            // gives 5.7 and yields 5; Lerp clamps progress to 0..1.
            value = (int) Mathf.Lerp(((TComponent) start).value, ((TComponent) end).value, progress);
        }

        public void ReadFrom(IDataReader reader)
        {
            value = reader.ReadInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(value);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent) component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((TComponent) component).value == value;
        }
    }
}
