/*
 * Loads game meta data at startup. It downloads the battle resource context, runs a one-shot ECS
 * pipeline of loading systems over fresh Contexts, releases the resources that pipeline holds, and
 * binds the resulting common meta data into the DI container. LoadingProcess must finish before
 * the pipeline is built, because the character and weapon systems read from the same named
 * context. Releasing is spread across frames, and a failed download throws and stops the state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.CoreGameplay.Ecs;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Features.DotEffects;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Features.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    [UsedImplicitly]
    public class InitializeMetaDataFromAssetsState : InitializeAsyncApplicationStateBase
    {
        private readonly Services.ResourcesStorageService.IResourceContextManager _resourceContextManager;
        private readonly Services.ResourcesStorageService.IResourceSystem _resourceSystem;

        public InitializeMetaDataFromAssetsState(ApplicationContainer container, IInitializeApplicationPipeline pipeline, Services.ResourcesStorageService.IResourceContextManager resourceContextManager, Services.ResourcesStorageService.IResourceSystem resourceSystem) : base(container, pipeline)
        {
            _resourceContextManager = resourceContextManager;
            _resourceSystem = resourceSystem;
        }

        protected override IEnumerator InitializationProcess()
        {
            // Holds this coroutine until the context is downloaded, or throws if the download
            // failed.
            yield return LoadingProcess("battleResourcesContext");

            var contexts = new Contexts();
            var initializeDataPipeline = new ClientExecutionPipeline(new GameId("load_meta"), contexts, null);
            // These systems go straight into the pipeline; the builder's load-meta systems are
            // attached to it below by EmbedLoadMetaSystem.
            initializeDataPipeline.Add(new LoadDotEffectsSystem(contexts, _resourceContextManager));
            initializeDataPipeline.Add(new Talvitec.Jas.Client.CoreGameplay.Ecs.Features.LoadAbilitiesSettingsSystem(contexts, _resourceContextManager));
            initializeDataPipeline.Add(new LoadPassiveShieldsSystem(contexts, _resourceContextManager));

            var clientGameBuilder = new ClientGameBuilder();
            // Both data systems take the same context name that LoadingProcess downloaded, so the
            // names must match.
            clientGameBuilder.AddLoadMetaSystem(new CharacterLoadMetaDataSystem(_resourceContextManager, "battleResourcesContext"));
            clientGameBuilder.AddLoadMetaSystem(new WeaponLoadMetaDataSystem(_resourceContextManager, "battleResourcesContext", true));
            clientGameBuilder.AddLoadMetaSystem(new HermitDotClientLoadSettingsSystem());
            clientGameBuilder.AddLoadMetaSystem(new HermitDotClientLoadGlobalSettingsSystem(contexts));
            clientGameBuilder.AddLoadMetaSystem(new ClientTransportModeLoadMetaSystem());
            clientGameBuilder.AddLoadMetaSystem(new UltraShieldClientLoadMetaSystem());
            clientGameBuilder.AddLoadMetaSystem(new AgroLoadMetaDataSystem());
            clientGameBuilder.AddLoadMetaSystem(new GrantBeaconPointsToTeamGlobalEventLoadSystem());
            clientGameBuilder.AddLoadMetaSystem(new ResetBeaconsGlobalEventLoadSystem());
            clientGameBuilder.AddLoadMetaSystem(new ClientProjectileDamageZoneMetaLoadSystem());
            clientGameBuilder.AddLoadMetaSystem(new MetaRootClientLoadSystem());
            clientGameBuilder.AddLoadMetaSystem(new MetaNestedClientLoadSystem());

            var metaIdProvider = new MetaIdProvider();

            // Must run before Initialize, since it attaches the builder's systems to this pipeline
            // together with the id provider and the resource system.
            clientGameBuilder.EmbedLoadMetaSystem(contexts, metaIdProvider, _resourceSystem, initializeDataPipeline);

            initializeDataPipeline.Initialize();
            Log.Info($"Start unload resources");

            yield return new CoroutineSystemWaitForSeconds(1);

            // Each element the release sequence yields costs one frame here, so the release work
            // is spread over frames instead of done at once; the elements themselves are ignored.
            foreach (var unused in initializeDataPipeline.ReleaseResources())
            {
                yield return null;
            }

            Log.Info($"Finish unload resources");

            // Next() is called only after loading, so its id follows any that the embedded systems
            // drew from the same provider; the bound ICommonMetaData wraps the loaded contexts.
            var defaultCommonMetaData = new DefaultCommonMetaData(contexts, metaIdProvider.Next());
            Di.BindInstance<ICommonMetaData>(defaultCommonMetaData);
        }

        /// <summary>
        /// Polls every frame. The loop ends when no operation reports Loading, and a Failed status
        /// throws with the context name. With one operation that is Loading for frames 1 to 3 and
        /// Success on frame 4, polling ends after one more yield on frame 4.
        /// </summary>
        private IEnumerator LoadingProcess(string resourceContextName)
        {
            var loadingOperations = new List<KeyValuePair<string, Services.ResourcesStorageService.ILoadingOperation>>();
            loadingOperations.Add(
                new KeyValuePair<string, Services.ResourcesStorageService.ILoadingOperation>(
                    resourceContextName, _resourceContextManager.DownloadContext(resourceContextName)));

            bool loadingProcess = true;

            while (loadingProcess)
            {
                loadingProcess = false;

                foreach (KeyValuePair<string, Services.ResourcesStorageService.ILoadingOperation> loadingOperation  in loadingOperations)
                {
                    // Breaks on the first operation still loading, so entries after it are checked
                    // only on a later pass.
                    if (loadingOperation.Value.Status == LoadingStatus.Loading)
                    {
                        loadingProcess = true;
                        break;
                    }

                    if (loadingOperation.Value.Status == LoadingStatus.Failed)
                    {
                        throw new System.Exception($"{this}. Failed load context: {loadingOperation.Key}");
                    }
                }

                yield return null;
            }
        }
    }
}
