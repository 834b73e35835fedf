/*
 * JSON form of the HTTP client's serializer. Commands and requests are written with the shared
 * JsonSerializer instance, while replies are decoded from UTF-8 bytes with Newtonsoft's
 * JsonConvert.
 */
using System;
using System.Net.Http;
using System.Text;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Newtonsoft.Json;
using JsonSerializer = Talvitec.Meta.Engine.Api.Commons.Serialization.Json.JsonSerializer;

namespace Talvitec.Meta.Engine.Client
{
    public class HttpClientSerializer : IHttpClientSerializer
    {
        public byte[] SerializeCommand<T>(T command, out byte serializationKind) where T : ICommand
        {
            // The format id is cast to a byte so it can travel alongside the command bytes in the
            // request.
            serializationKind = (byte) JsonSerializer.Instance.SerializationFormat;
            return JsonSerializer.Instance.SerializeToByteArray(command);
        }

        public HttpContent Serialize<T>(T request)
        {
            // The body is sent as UTF-8 text with the JSON content type.
            return new StringContent(JsonSerializer.Instance.SerializeToJson(request), Encoding.UTF8, "application/json");
        }

        public T Deserialize<T>(byte[] bytes)
        {
            var json = Encoding.UTF8.GetString(bytes);
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                // On a parse failure the raw JSON is printed to the console, and the original
                // exception is rethrown with its stack intact.
                Console.WriteLine(json);
                throw;
            }
        }
    }
}
