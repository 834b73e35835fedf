/*
 * Writes a Unity Vector3 as {"v": [x, y, z]} and reads it back from the same layout.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Talvitec.Jas.Shared.Serialization.Json
{
    public class Vector3Converter : JsonConverter<Vector3>
    {
        public override void WriteJson(JsonWriter writer, Vector3 value, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            writer.WritePropertyName("v");
            writer.WriteStartArray();
            writer.WriteValue(value.x);
            writer.WriteValue(value.y);
            writer.WriteValue(value.z);
            writer.WriteEndArray();
            
            writer.WriteEndObject();
        }

        public override Vector3 ReadJson(JsonReader reader, System.Type objectType, Vector3 existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // {
            reader.Read();
            
            // "v":
            reader.Read();

            // Components are read by position, with no check of the property name or array length.
            // A JSON null component becomes 0. The two trailing reads leave the reader on the
            // object's closing token, where Json.NET expects a converter to stop.
            var x = (float?) reader.ReadAsDouble() ?? 0f;
            var y = (float?) reader.ReadAsDouble() ?? 0f;
            var z = (float?) reader.ReadAsDouble() ?? 0f;

            // ]
            reader.Read();
                
            // }
            reader.Read();

            return new Vector3(x, y, z);
        }
    }
}
