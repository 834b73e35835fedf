using System.Collections.Generic;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.Serialization.Json
{
    public class UnityJsonConverters
    {
        /// <summary>
        /// Добавляет в настройки JsonConvert.DefaultSettings все конвертеры, которые лежат в текущем пространстве имен
        /// <code>
        /// UnityJsonConverters.AddToDefaults();
        /// </code>
        /// </summary>
        public static void AddToDefaults()
        {
            // One list instance is shared by every settings object the factory below returns.
            var converters = new List<JsonConverter>
            {
                new Vector3Converter(),
                new Matrix4x4Converter(),
            };

            // Replaces JsonConvert.DefaultSettings outright, so any defaults set earlier are
            // dropped.
            JsonConvert.DefaultSettings = () =>
                new JsonSerializerSettings { Converters = converters };
        }
    }
}
