using System.Net.Http;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Polly;

namespace Talvitec.Jas.Client.Settings
{
    /// <summary>
    /// Loads environment settings once and caches them for later callers. Simulation and local
    /// environments get hard-coded values without any network access. Every other environment
    /// downloads "&lt;environment&gt;.settings" from the config host through the retry pipeline,
    /// deserializes it with camel-case naming and logs the raw JSON.
    /// </summary>
    public static class EnvironmentSettingsProvider
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(EnvironmentSettingsProvider));

        /// <summary>
        /// Shared resolver so every deserialization matches JSON keys in camel-case form.
        /// </summary>
        private static readonly DefaultContractResolver ContractResolver = new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        };

        /// <summary>
        /// Base address only; GetEnvironmentSettingsContent appends a per-environment file name.
        /// </summary>
        private const string EnvironmentSettingsAddress = "http://cfg.config-host.example:8080";

        /// <summary>
        /// Volatile, so a value stored by one thread is visible to reads on other threads without a
        /// lock.
        /// </summary>
        private static volatile EnvironmentSettings _environmentSettings;

        public static async Task<EnvironmentSettings> GetEnvironmentSettings()
        {
            // The field is read once into a local, so the null check and the return use the same
            // reference.
            var environmentSettings = _environmentSettings;
            if (environmentSettings != null)
            {
                return environmentSettings;
            }

            // The first load is not serialized: callers that arrive before the cache is set each
            // run their own fetch, and the last result stored is the one that stays.
            environmentSettings = await GetEnvironmentSettingsInternal();
            _environmentSettings = environmentSettings;

            return environmentSettings;
        }

        private static async Task<EnvironmentSettings> GetEnvironmentSettingsInternal()
        {
            // Simulation gets a version pattern that accepts anything and empty download links. No
            // gateway host or port is set.
            if (GameSettings.IsSimulation)
            {
                return new EnvironmentSettings { clientVersionRegex = ".*", downloadLinks = new DownloadLinks() };
            }

            var gameEnvironment = GameSettings.Instance.GetCurrentEnvironment();
            // A local environment points the gateway at the loopback address on port 10111 instead
            // of asking the config host.
            if (gameEnvironment.environment == GameEnvironmentKind.Local)
            {
                return new EnvironmentSettings
                {
                    metaGatewayHost = "127.0.0.1",
                    metaGatewayPort = 10111,
                    clientVersionRegex = ".*",
                    downloadLinks = new DownloadLinks()
                };
            }

            var responseJson = await GetEnvironmentSettingsContent();
            var environmentSettings =
                JsonConvert.DeserializeObject<EnvironmentSettings>(responseJson, new JsonSerializerSettings
                {
                    ContractResolver = ContractResolver
                });

            // DeserializeObject can return null, for example when the body is the JSON literal
            // null, so that case is turned into an exception here.
            if (environmentSettings == null)
            {
                throw new JasException("Environments settings is not set");
            }

            // The whole raw response body is logged, not the parsed object.
            Log.Info("Environment settings:{0}{1}",
                System.Environment.NewLine,
                responseJson);
            
            return environmentSettings;
        }

        private static async Task<string> GetEnvironmentSettingsContent()
        {
            var gameEnvironment = GameSettings.Instance.GetCurrentEnvironment();
            // The enum name is lower-cased to form the file name; for example, an environment
            // value Dev would request "/dev.settings" under the base address.
            var environmentSettingsUrl = $"{EnvironmentSettingsAddress}/{gameEnvironment.environment.ToString().ToLowerInvariant()}.settings";

            // Each attempt inside the pipeline creates and disposes its own HttpClient. The body
            // is read whatever the status code, and deserialization happens outside the pipeline.
            return await ConnectionConsts.AlwaysRetryPipeline.ExecuteAsync(async () =>
            {
                using var httpClient = new HttpClient();
                var httpResponse = await httpClient.GetAsync(environmentSettingsUrl);
                return await httpResponse.Content.ReadAsStringAsync();
            });
        }
    }
}
