/*
 * Process-wide JSON serializer for DTOs, reached through the Instance singleton. It writes
 * camel-case names on one line and leaves out null members and members equal to their type
 * default. Reading uses the same settings, so a left-out member keeps whatever value the freshly
 * constructed object has.
 */
using Talvitec.Jas.Meta.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Talvitec.Jas.Shared.Serialization.Json
{
    public sealed class BundleDtoSerializer : IBundleDtoSerializer
    {
        private BundleDtoSerializer() { }
        
        public static readonly IBundleDtoSerializer Instance = new BundleDtoSerializer();

        private static readonly DefaultContractResolver ContractResolver = new DefaultContractResolver()
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        };

        /// <summary>
        /// Must stay below ContractResolver: static initializers run in textual order, and this one
        /// reads that field.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = ContractResolver,
            Formatting = Formatting.None,
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
        };

        public string Serialize<T>(T dto)
        {
            return JsonConvert.SerializeObject(dto, SerializerSettings);
        }

        public T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data, SerializerSettings);
        }
    }
}
