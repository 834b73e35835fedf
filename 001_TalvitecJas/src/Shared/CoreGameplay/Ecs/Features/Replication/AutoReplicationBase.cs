/*
 * Base class for replication components whose state is an ordered list of typed fields that
 * subclasses create through the protected factory methods. Each factory call appends a new field
 * to a private list. Reading, writing, copying, comparing and resetting all walk that list by
 * position, so the wire layout and the pairing of fields between two instances both follow
 * registration order. CopyTo with a client or server entity finds or creates the component of the
 * same runtime type on that entity, then copies the field values into it. Each field holds a
 * public value plus the reader and writer delegates that serialize it.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class AutoReplicationBase : IReplicationComponent
    {
        /// <summary>
        /// Registration order is the layout: ReadFrom, WriteTo, CopyTo and EqualsTo all pair fields
        /// by index, so every instance of a subclass must register the same fields in the same
        /// order.
        /// </summary>
        private readonly List<IAutoReplicationField> _fields = new List<IAutoReplicationField>();
        /// <summary>
        /// When set, EqualsTo reports equality without comparing any field.
        /// </summary>
        private readonly bool _isImmutable;

        protected AutoReplicationBase() : this(false)
        {
        }

        protected AutoReplicationBase(bool isImmutable)
        {
            _isImmutable = isImmutable;
        }

        /// <summary>
        /// The component index comes from the runtime type, so the target gets a component of the
        /// concrete subclass. An existing component is reused; otherwise one is created and added.
        /// The values are then copied field by field.
        /// </summary>
        public void CopyTo(ClientEntity entity)
        {
            var type = GetType();
            var index = ClientComponentsIndex.GetIndexOf(type);
            IReplicationComponent copy;
            if (entity.HasComponent(index))
            {
                copy = (IReplicationComponent) entity.GetComponent(index);
            }
            else
            {
                copy = (IReplicationComponent) entity.CreateComponent(index, type);
                entity.AddComponent(index, copy);
            }

            CopyTo(copy);
        }

        /// <summary>
        /// Same find-or-create-then-copy sequence as the client overload, but using the server
        /// component index.
        /// </summary>
        public void CopyTo(ServerEntity entity)
        {
            var type = GetType();
            var index = ServerComponentsIndex.GetIndexOf(type);
            IReplicationComponent copy;
            if (entity.HasComponent(index))
            {
                copy = (IReplicationComponent) entity.GetComponent(index);
            }
            else
            {
                copy = (IReplicationComponent) entity.CreateComponent(index, type);
                entity.AddComponent(index, copy);
            }

            CopyTo(copy);
        }

        /// <summary>
        /// The factories register a field and return it in one step, so a subclass can keep a typed
        /// reference, such as a field initializer, while the base class tracks the field for
        /// serialization.
        /// </summary>
        protected UintField Uint()
        {
            return Register(new UintField());
        }

        protected BoolField Bool()
        {
            return Register(new BoolField());
        }

        protected IntField Int()
        {
            return Register(new IntField());
        }

        protected FloatField Float()
        {
            return Register(new FloatField());
        }

        protected Vector3Field Vector3()
        {
            return Register(new Vector3Field());
        }
        
        protected StringField String()
        {
            return Register(new StringField());
        }
        
        protected ListOfUint ListOfUint()
        {
            return Register(new ListOfUint());
        }
        
        protected ListOfInt ListOfInt()
        {
            return Register(new ListOfInt());
        }
        
        protected ListOfFloat ListOfFloat()
        {
            return Register(new ListOfFloat());
        }
        
        protected ListOfStrings ListOfString()
        {
            return Register(new ListOfStrings());
        }

        /// <summary>
        /// Returns the same instance it stored, so the caller and the list share one field object.
        /// </summary>
        private T Register<T>(T field) where T : IAutoReplicationField
        {
            _fields.Add(field);
            return field;
        }

        /// <summary>
        /// Reads fields in registration order, which must match the order the sender's WriteTo
        /// used.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            foreach (var field in _fields)
            {
                field.ReadFrom(reader);
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            foreach (var field in _fields)
            {
                field.WriteTo(writer);
            }
        }

        /// <summary>
        /// The target is cast to AutoReplicationBase and its fields are indexed by this instance's
        /// count, so it must be the same subclass with the same field layout. Each pair then copies
        /// its value with the field's own CopyTo.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            var targetFields = ((AutoReplicationBase) component)._fields;
            for (var i = 0; i < _fields.Count; i++)
            {
                var source = _fields[i];
                var target = targetFields[i];
                source.CopyTo(target);
            }
        }

        /// <summary>
        /// Returns false at the first field pair that differs. With no fields, or when immutable,
        /// it returns true.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            if (_isImmutable)
            {
                return true;
            }
            
            var targetFields = ((AutoReplicationBase) component)._fields;
            for (var i = 0; i < _fields.Count; i++)
            {
                var left = _fields[i];
                var right = targetFields[i];
                if (!left.EqualsTo(right))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each field goes back to its Reset value, which is default(T) unless a field overrides
        /// it.
        /// </summary>
        public void Reset()
        {
            foreach (var field in _fields)
            {
                field.Reset();
            }
        }
    }

    /// <summary>
    /// Binds one replicated value to its read and write delegates. Equality uses
    /// EqualityComparer&lt;T&gt;.Default, and the IEquatable&lt;T&gt; constraint lets that comparer
    /// use the type's own Equals.
    /// </summary>
    public abstract class AutoReplicationField<T> : IAutoReplicationField where T : IEquatable<T>
    {
        private readonly Func<IDataReader, T> _read;
        private readonly Action<IDataWriter, T> _write;
        /// <summary>
        /// Public so that owning components read and write the value directly. Only ReadFrom,
        /// CopyTo and Reset change it from inside the class.
        /// </summary>
        public T value;

        protected AutoReplicationField(Func<IDataReader, T> read, Action<IDataWriter, T> write)
        {
            _read = read;
            _write = write;
        }

        public void ReadFrom(IDataReader reader)
        {
            value = _read(reader);
        }

        public void WriteTo(IDataWriter writer)
        {
            _write(writer, value);
        }

        /// <summary>
        /// The target must be a field of the same T, or the cast throws.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((AutoReplicationField<T>) component).value = value;
        }

        /// <summary>
        /// Sets the value to default: 0, false, null for the string field, and a zero vector for
        /// Vector3Field.
        /// </summary>
        public virtual void Reset()
        {
            value = default;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return EqualityComparer<T>.Default.Equals(((AutoReplicationField<T>) component).value, value);
        }

        /// <summary>
        /// Prints "(null)" for a null value, which is the case for a StringField after Reset.
        /// </summary>
        public override string ToString()
        {
            return value?.ToString() ?? "(null)";
        }
    }
    
    /// <summary>
    /// Each concrete field pairs its value type with the matching IDataReader and IDataWriter
    /// methods.
    /// </summary>
    public class BoolField : AutoReplicationField<bool>
    {
        public BoolField() : base(read => read.ReadBool(), (writer, v)=> writer.WriteBool(v))
        {
        }
    }

    public class UintField : AutoReplicationField<uint>
    {
        public UintField() : base(read => read.ReadUInt(), (writer, v)=> writer.WriteUInt(v))
        {
        }
    }

    public class IntField : AutoReplicationField<int>
    {
        public IntField() : base(read => read.ReadInt(), (writer, v)=> writer.WriteInt(v))
        {
        }
    }

    public class FloatField : AutoReplicationField<float>
    {
        public FloatField() : base(read => read.ReadFloat(), (writer, v)=> writer.WriteFloat(v))
        {
        }
    }

    public class StringField : AutoReplicationField<string>
    {
        public StringField() : base(read => read.ReadString(), (writer, v)=> writer.WriteString(v))
        {
        }
    }
    
    public class Vector3Field : AutoReplicationField<UnityEngine.Vector3>
    {
        public Vector3Field() : base(read => read.ReadVector3(), (writer, v) => writer.WriteVector3(v))
        {
        }
    }
}
