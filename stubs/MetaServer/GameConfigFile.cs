// Stands in for the meta server's config upload: it reads the game config data that ships with 009
// (JSON blueprints: id, tags and rows of key/value) and builds it with 009's JasGameConfigParser.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config.Parsers;
using Talvitec.Jas.Shared.Serialization.Json;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace MetaServer
{
    public static class GameConfigFile
    {
        public const string DefaultPath = "Config/GameConfig.json";

        /// <summary>
        /// The validated config as version 1, or the parser's errors.
        /// </summary>
        public static Validated<Versioned<GameConfig>, Error> Load(string path, IScriptEngineFactory scriptEngineFactory)
        {
            // The parser and the model keep some config parts (the leagues) as serialized DTOs.
            MetaSetup.Serializer ??= BundleDtoSerializer.Instance;
            var data = File.ReadAllBytes(path);
            var blueprints = JArray.Parse(Encoding.UTF8.GetString(data)).Select(ReadBlueprint);
            var part = new GameConfigPart(Path.GetFileNameWithoutExtension(path), new BlueprintsCollection(blueprints));
            return new JasGameConfigParser()
                .CreateGameConfig(scriptEngineFactory.Create(),
                    new[] { new ModelDataSource<GameConfigPart>(part.Name, data, part) })
                .Map(built => new Versioned<GameConfig>(built.Config, new Version(1)));
        }

        /// <summary>
        /// { "id": ..., "tags": [...], "rows": [{ key: value, ... }, ...] }; a blueprint with no
        /// rows gets one empty bundle. Values: numbers, strings, booleans, ISO dates and nested
        /// bundles.
        /// </summary>
        private static Blueprint ReadBlueprint(JToken json)
        {
            var rows = (json["rows"] as JArray)?.Select(row => ReadBundle((JObject)row)).ToList()
                       ?? new List<BundleSnapshot>();
            if (rows.Count == 0)
                rows.Add(BundleSnapshot.Empty);
            var tags = (json["tags"] as JArray)?.Select(t => Tag.ValueOf((string)t)) ?? Enumerable.Empty<Tag>();
            return new Blueprint(BlueprintId.ValueOf((string)json["id"]), rows, new HashSet<Tag>(tags));
        }

        private static BundleSnapshot ReadBundle(JObject json)
        {
            var values = new Dictionary<BundleKey, BundleValue>();
            // A key of digits is an index key, as in a list of slots.
            foreach (var property in json.Properties())
                values[int.TryParse(property.Name, out var index) ? index : property.Name] = ReadValue(property.Value);
            return new BundleSnapshot(values);
        }

        private static BundleValue ReadValue(JToken json)
        {
            switch (json.Type)
            {
                case JTokenType.Integer:
                    var number = (long)json;
                    return number >= int.MinValue && number <= int.MaxValue ? (BundleValue)(int)number : number;
                case JTokenType.Float:
                    return (double)json;
                case JTokenType.Boolean:
                    return (bool)json;
                case JTokenType.Date:
                    return ((DateTime)json).ToUniversalTime();
                case JTokenType.Object:
                    return ReadBundle((JObject)json);
                default:
                    return (string)json;
            }
        }
    }
}
