/*
 * Single shared ISerializer that turns objects into UTF-8 JSON and back, leaving null members out
 * of the output.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Talvitec.Meta.Engine.Commons.Serialization;

namespace Talvitec.Meta.Engine.Api.Commons.Serialization.Json
{
    /// <summary>
    /// JSON (UTF-8) over Newtonsoft.Json. An object is written as its runtime type, so a command
    /// passed as ICommand keeps all its fields.
    /// </summary>
    public sealed class JsonSerializer : ISerializer
    {
        public static readonly JsonSerializer Instance = new JsonSerializer();

        /// <summary>
        /// Passing false turns off the byte-order mark, so the output bytes begin directly with the
        /// JSON text.
        /// </summary>
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        /// <summary>
        /// Shared by every call; since nulls are left out, a member missing on read keeps its
        /// default.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        private JsonSerializer()
        {
        }

        public SerializationFormat SerializationFormat => SerializationFormat.Json;

        public string SerializeToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);

        public byte[] SerializeToByteArray<T>(T obj) => Utf8.GetBytes(SerializeToJson(obj));

        public byte[] SerializeToByteArray(Type type, object obj) =>
            Utf8.GetBytes(JsonConvert.SerializeObject(obj, type, Settings));

        /// <summary>
        /// Decodes only the segment's Offset and Count window, so a slice of a larger buffer can be
        /// passed without copying it first.
        /// </summary>
        public object Deserialize(Type type, ArraySegment<byte> source) =>
            JsonConvert.DeserializeObject(Utf8.GetString(source.Array, source.Offset, source.Count), type, Settings);

        /// <summary>
        /// Decodes the whole array.
        /// </summary>
        public T Deserialize<T>(byte[] bytes) => JsonConvert.DeserializeObject<T>(Utf8.GetString(bytes), Settings);
    }
}
