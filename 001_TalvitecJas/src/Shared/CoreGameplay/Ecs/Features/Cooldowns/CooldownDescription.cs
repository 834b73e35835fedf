/*
 * Turns cooldown descriptions into bytes and back, and declares the components that store them.
 * CooldownDescriptionBinaryReader and CooldownDescriptionBinaryWriteVisitor use tags 2, 4 and 6,
 * and write a multiple cooldown's StackSize before its time. CooldownDescriptionComponent instead
 * writes its own 1–3 enum tag, then hands the fields to the description's own Write, which puts
 * CooldownTime first. The two formats therefore cannot read each other's output. The three Meta
 * components keep each description kind's values as separate auto-replicated fields.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    public static class CooldownDescriptionBinaryReader
    {
        public static ICooldownDescription Read(IDataReader reader)
        {
            // The leading byte picks the kind. Only 2, 4 and 6, the tags the write visitor emits,
            // are accepted; any other value throws JasException.
            var type = reader.ReadByte();
            if (type == 2)
            {
                return ReadSimpleCooldown(reader);
            }
            if (type == 4)
            {
                return ReadMultipleCooldown(reader);
            }
            if (type == 6)
            {
                return ReadToggleCooldown(reader);
            }
            
            throw new JasException($"Unexpected cooldown tag: {type}");
        }

        private static ICooldownDescription ReadSimpleCooldown(IDataReader reader)
        {
            float cooldownTime = reader.ReadFloat();
            return new SimpleCooldownDescription(cooldownTime);
        }

        private static ICooldownDescription ReadMultipleCooldown(IDataReader reader)
        {
            // The read order must match the writer: int stack size, float cooldown time, float
            // delay, then bool.
            int stackSize = reader.ReadInt();
            float minCooldown = reader.ReadFloat();
            float delay = reader.ReadFloat();
            bool isSequential = reader.ReadBool();

            // The constructor takes the cooldown time first, so the argument order differs from
            // the read order above.
            return new MultipleCooldownDescription(minCooldown, stackSize, delay, isSequential);
        }

        private static ICooldownDescription ReadToggleCooldown(IDataReader reader)
        {
            // The enable time comes before the disable time, as in the writer.
            float cooldownTimeOnEnable = reader.ReadFloat();
            float cooldownTimeOnDisable = reader.ReadFloat();
            return new ToggleCooldownDescription(cooldownTimeOnEnable, cooldownTimeOnDisable);
        }

    }

    /// <summary>
    /// Accept picks the matching Visit method. Each one writes the kind tag and then that kind's
    /// fields into the supplied writer.
    /// </summary>
    public sealed class CooldownDescriptionBinaryWriteVisitor : ICooldownDescriptionVisitor<Unit>
    {
        private readonly IDataWriter _writer;

        public CooldownDescriptionBinaryWriteVisitor(IDataWriter writer)
        {
            _writer = writer;
        }

        public Unit Visit(SimpleCooldownDescription cooldown)
        {
            _writer.WriteByte(2);
            _writer.WriteFloat(cooldown.CooldownTime);
            return Unit.Instance;
        }

        public Unit Visit(MultipleCooldownDescription cooldown)
        {
            _writer.WriteByte(4);
            _writer.WriteInt(cooldown.StackSize);
            _writer.WriteFloat(cooldown.CooldownTime);
            _writer.WriteFloat(cooldown.Delay);
            _writer.WriteBool(cooldown.IsSequential);
            return Unit.Instance;
        }

        public Unit Visit(ToggleCooldownDescription cooldown)
        {
            _writer.WriteByte(6);
            _writer.WriteFloat(cooldown.CooldownTimeOnEnable);
            _writer.WriteFloat(cooldown.CooldownTimeOnDisable);
            return Unit.Instance;
        }
    }

    [Client]
    [Server]
    public class CooldownDescriptionComponent : ReplicationImmutableComponentBase<CooldownDescriptionComponent>
    {
        /// <summary>
        /// These tag values belong only to this component's ReadFrom/WriteTo format and are
        /// separate from the 2/4/6 tags above.
        /// </summary>
        private enum CooldownType : byte
        {
            Simple = 1,
            Multiple = 2,
            Toggle = 3
        }

        /// <summary>
        /// CopyTo copies this reference, so both components point to the same description object.
        /// </summary>
        public ICooldownDescription value;

        public override void ReadFrom(IDataReader reader)
        {
            // The byte is cast to the enum; a value outside 1–3 reaches the default case and
            // throws.
            var type = (CooldownType)reader.ReadByte();
            switch (type)
            {
                case CooldownType.Simple:
                    value = SimpleCooldownDescription.Read(reader);
                    break;
                case CooldownType.Multiple:
                    value = MultipleCooldownDescription.Read(reader);
                    break;
                case CooldownType.Toggle:
                    value = ToggleCooldownDescription.Read(reader);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void WriteTo(IDataWriter writer)
        {
            // The tag is written first; the description's Write then adds only its fields, and
            // ReadFrom reads them back in that order.
            writer.WriteByte((byte) GetCooldownType());
            value.Write(writer);
        }

        public override void CopyTo(CooldownDescriptionComponent component)
        {
            component.value = value;
        }


        /// <summary>
        /// Maps the runtime type to its tag. Any other ICooldownDescription implementation throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private CooldownType GetCooldownType()
        {
            switch (value)
            {
                case SimpleCooldownDescription _:
                    return CooldownType.Simple;
                case MultipleCooldownDescription _:
                    return CooldownType.Multiple;
                case ToggleCooldownDescription _:
                    return CooldownType.Toggle;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), $"Unknown cooldown type: {value.GetType()}");
            }
        }
    }

    [Client]
    [Server]
    [Meta]
    public class SimpleCooldownDescriptionComponent : AutoReplicationBase
    {
        /// <summary>
        /// Set from SimpleCooldownDescription.CooldownTime by CooldownReplicationVisitor.
        /// </summary>
        public FloatField cooldownTime;

        public SimpleCooldownDescriptionComponent()
        {
            cooldownTime = Float();
        }
    }

    [Client]
    [Server]
    [Meta]
    public class MultipleCooldownDescriptionComponent : AutoReplicationBase
    {
        /// <summary>
        /// Each field mirrors the MultipleCooldownDescription field of the same name and is created
        /// through the base-class factories in the constructor.
        /// </summary>
        public FloatField cooldownTime;
        public IntField stackSize;
        public FloatField delay;
        public BoolField isSequential;

        public MultipleCooldownDescriptionComponent()
        {
            cooldownTime = Float();
            stackSize = Int();
            delay = Float();
            isSequential = Bool();
        }
    }

    [Client]
    [Server]
    [Meta]
    public class ToggleCooldownDescriptionComponent : AutoReplicationBase
    {
        /// <summary>
        /// Filled from the toggle description's two times by CooldownReplicationVisitor.
        /// </summary>
        public FloatField cooldownTimeOnEnable;
        public FloatField cooldownTimeOnDisable;

        public ToggleCooldownDescriptionComponent()
        {
            cooldownTimeOnEnable = Float();
            cooldownTimeOnDisable = Float();
        }
    }
}
