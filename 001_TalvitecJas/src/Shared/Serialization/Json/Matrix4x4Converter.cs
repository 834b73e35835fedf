/*
 * Writes a Unity Matrix4x4 as {"m": [16 numbers]} using the matrix's sequential indexer, and reads
 * it back in the same index order, so a round trip keeps each element in place.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Talvitec.Jas.Shared.Serialization.Json
{
    public class Matrix4x4Converter : JsonConverter<Matrix4x4>
    {
        public override void WriteJson(JsonWriter writer, Matrix4x4 value, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            writer.WritePropertyName("m");

            writer.WriteStartArray();

            for (var i = 0; i < 16; ++i)
            {
                writer.WriteValue(value[i]);
            }

            writer.WriteEndArray();

            writer.WriteEndObject();
        }

        public override Matrix4x4 ReadJson(JsonReader reader, System.Type objectType, Matrix4x4 existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // {
            reader.Read();
            
            // "m":
            reader.Read();

            var result = new Matrix4x4();

            for (int i = 0; i < 16; ++i)
            {
                // Reading is positional: it expects the property "m" followed by exactly 16
                // numbers, and a JSON null element becomes 0. The two closing reads leave the
                // reader on the object's end token, as Json.NET expects of a converter.
                result[i] = (float) (reader.ReadAsDouble() ?? 0f);
            }

            // ]
            reader.Read();
            
            // }
            reader.Read();

            return result;
        }

    }
}
