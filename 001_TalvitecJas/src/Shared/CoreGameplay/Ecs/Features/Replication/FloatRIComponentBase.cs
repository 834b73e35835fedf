/*
 * Base for components replicated as one float. The value is written and read as a float,
 * interpolated linearly, and compared with a tolerance that subclasses can change through
 * Precision. All members are virtual so subclasses can override them.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class FloatRIComponentBase<TComponent> : IInterpolationComponent
        where TComponent : FloatRIComponentBase<TComponent>
    {
        private const float DefaultPrecision = 0.00001f;
        public float value;

        protected virtual float Precision => DefaultPrecision; // Can be overridden by child classes for precision changes

        public virtual void Interpolate(Entitas.IComponent start, Entitas.IComponent end, float progress)
        {
            value = Mathf.Lerp(((TComponent) start).value, ((TComponent) end).value, progress);
        }

        public virtual void ReadFrom(IDataReader reader)
        {
            value = reader.ReadFloat();
        }

        public virtual void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(value);
        }

        public virtual void CopyTo(IReplicationComponent component)
        {
            ((TComponent) component).value = value;
        }

        public virtual bool EqualsTo(IReplicationComponent component)
        {
            // Values within Precision count as equal, so with the default of 0.00001, 1.0 and
            // 1.000005 compare equal while 1.0 and 1.0001 do not.
            return Mathf.Abs(((TComponent) component).value - value) <= Precision;
        }
    }
}
