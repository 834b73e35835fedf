/*
 * Turns objects into bytes and back in one SerializationFormat, by generic type or by runtime
 * Type; the Type-based Deserialize reads an ArraySegment.
 */
using System;

namespace Talvitec.Meta.Engine.Commons.Serialization
{
    public interface ISerializer
    {
        SerializationFormat SerializationFormat { get; }
        byte[] SerializeToByteArray<T>(T obj);
        byte[] SerializeToByteArray(Type type, object obj);
        object Deserialize(Type type, ArraySegment<byte> source);
        T Deserialize<T>(byte[] bytes);
    }
}
