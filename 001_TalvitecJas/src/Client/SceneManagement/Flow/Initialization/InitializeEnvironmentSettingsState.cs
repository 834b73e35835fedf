/*
 * Fetches EnvironmentSettings asynchronously and binds both the raw settings and a
 * CurrentClientEnvironmentSettings resolved for this platform and client version. The resolved
 * settings take the gateway host, port and feature lists from the first matching platform entry
 * and fall back to the global values. On any error a disconnect dialog is shown, and its action
 * can restart the whole fetch through Retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeEnvironmentSettingsState : InitializeAsyncApplicationStateBase
    {
        [Inject] private readonly IGuiManager _guiManager;

        public InitializeEnvironmentSettingsState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            var settingsTask = EnvironmentSettingsProvider.GetEnvironmentSettings();

            // Waiting this way does not block the main thread. Reading Result of a faulted task
            // throws an AggregateException, which the base wrapper catches and passes to OnError.
            yield return settingsTask.WaitWithCoroutine();

            var settings = settingsTask.Result;
            Container.Di.BindInstance(settings);

            var currentClientEnvironmentSettings = CreateCurrentClientSettings(settings);
            Container.Di.BindInstance(currentClientEnvironmentSettings);
        }

        protected override void OnError(Exception exception)
        {
            base.OnError(exception);

            // The dialog coroutine runs on this state's aggregator. Retry is handed to the dialog,
            // and when invoked it restarts InitializationProcess from the fetch.
            ProcessAggregator.RegisterIEnumerateProcessor(
                _guiManager.ShowDisconnectDialog(Retry)
            );
        }


        /// <summary>
        /// Returns the fallback, with global endpoints and no enabled features, when platforms is
        /// null or no entry matches.
        /// </summary>
        private static CurrentClientEnvironmentSettings CreateCurrentClientSettings(EnvironmentSettings settings)
        {
            var currentPlatformId = ClientSettings.GetCurrentPlatformId();
            var currentClientVersion = ClientSettings.GetCurrentClientVersion();

            // Matching works as in CheckClientVersionState: ids are compared ordinally ignoring
            // case, and the first entry whose regex is blank or matches the version wins. Example:
            // entries {Android, "^2\."} and {android, ""} with version "1.9" skip the first and
            // take the second.
            if (settings.platforms is { } platforms)
            {
                foreach (var platform in platforms)
                {
                    if (string.Equals(platform.platform, currentPlatformId, StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.IsNullOrWhiteSpace(platform.clientVersionRegex))
                        {
                            // Host and port fall back to the global values only when the entry
                            // leaves them null. Enabled features come from the entry alone.
                            return new CurrentClientEnvironmentSettings(
                                metaGatewayHost: platform.metaGatewayHost ?? settings.metaGatewayHost,
                                metaGatewayPort: platform.metaGatewayPort ?? settings.metaGatewayPort,
                                enabledFeatures: platform.enabledFeatures,
                                disabledFeatures: EnrichDisabledFeatures(platform.disabledFeature, settings)
                            );
                        }

                        if (System.Text.RegularExpressions.Regex.IsMatch(currentClientVersion, platform.clientVersionRegex))
                        {
                            return new CurrentClientEnvironmentSettings(
                                metaGatewayHost: platform.metaGatewayHost ?? settings.metaGatewayHost,
                                metaGatewayPort: platform.metaGatewayPort ?? settings.metaGatewayPort,
                                enabledFeatures: platform.enabledFeatures,
                                disabledFeatures: EnrichDisabledFeatures(platform.disabledFeature, settings)
                            );
                        }
                    }
                }
            }

            // Если не нашли актуальные эндпоинты, выдаём fallback
            return new CurrentClientEnvironmentSettings(
                metaGatewayHost: settings.metaGatewayHost,
                metaGatewayPort: settings.metaGatewayPort,
                enabledFeatures: null,
                disabledFeatures: EnrichDisabledFeatures(null, settings)
            );
        }

        private static IReadOnlyCollection<string> EnrichDisabledFeatures(
            IReadOnlyCollection<string> disabledFeatures,
            EnvironmentSettings settings)
        {
            // The input collection is copied, so adding "squads" never changes the platform
            // entry's own list. Example: ["chat"] with disableSquads set gives ["chat", "squads"],
            // and null with it unset gives an empty list.
            var resultedDisabledFeatures = disabledFeatures is {} features
                ? features.ToList()
                : new System.Collections.Generic.List<string>();

            if (settings.disableSquads)
            {
                // InitializeMetaClientState checks this same name with IsFeatureDisabled to choose
                // SquadManagerDisabled.
                resultedDisabledFeatures.Add("squads");
            }

            return resultedDisabledFeatures;
        }
    }
}
