/*
 * Shared MessagePack serializer, created on first use of Instance. Its options resolve formatters
 * through the process-wide StaticCompositeResolver, consulting the two generated resolvers before
 * the standard one, and the compressed variants add LZ4 block-array compression over the same
 * resolvers.
 */
using System;

using Talvitec.Meta.Engine.Commons.Serialization;

using MessagePack;
using MessagePack.Resolvers;

using GeneratedResolver = Talvitec.Meta.Engine.Core.MessagePack.Resolvers.GeneratedResolver;
using ProtocolGeneratedResolver = Talvitec.Meta.Engine.Api.Protocol.MessagePack.Resolvers.GeneratedResolver;

namespace Talvitec.Meta.Engine.Transport
{
    public class MsgPackSerializer : ISerializer
    {
        private static readonly Lazy<MsgPackSerializer> LazyInstance = new Lazy<MsgPackSerializer>(() => new MsgPackSerializer());
        private readonly        MessagePackSerializerOptions _serializerOptions;

        public static MsgPackSerializer Instance => LazyInstance.Value;

        private MsgPackSerializer()
        {
            // StaticCompositeResolver is a global singleton; the Lazy wrapper runs this
            // registration once per process for this class.
            StaticCompositeResolver.Instance.Register(GeneratedResolver.Instance, ProtocolGeneratedResolver.Instance, StandardResolver.Instance);

            _serializerOptions = MessagePackSerializerOptions.Standard.WithResolver(StaticCompositeResolver.Instance);
        }

        public SerializationFormat SerializationFormat => SerializationFormat.Msgpack;
        public byte[]              SerializeToByteArray<T>(T obj) => MessagePackSerializer.Serialize(obj, _serializerOptions);
        public byte[]              SerializeToByteArray(Type type, object obj) => MessagePackSerializer.Serialize(type, obj, _serializerOptions);
        /// <summary>
        /// Decodes only the segment's range, so a payload slice of a larger frame buffer can be
        /// passed directly.
        /// </summary>
        public object              Deserialize(Type type, ArraySegment<byte> source) => MessagePackSerializer.Deserialize(type, source, _serializerOptions);
        public T                   Deserialize<T>(byte[] bytes) => MessagePackSerializer.Deserialize<T>(bytes, _serializerOptions);
        /// <summary>
        /// Each compressed call builds a new options object with Lz4BlockArray compression over the
        /// same resolver.
        /// </summary>
        public byte[]              SerializeToByteArrayWithCompression<T>(T obj) => MessagePackSerializer.Serialize(obj, _serializerOptions.WithCompression(MessagePackCompression.Lz4BlockArray));
        public T                   DeserializeWithCompression<T>(byte[] bytes) => MessagePackSerializer.Deserialize<T>(bytes, _serializerOptions.WithCompression(MessagePackCompression.Lz4BlockArray));
    }
}
