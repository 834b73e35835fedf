/*
 * Tests ResourcesContextManager with a lobby context registered on a fresh ResourceSystem. The
 * tests cover downloading a context, reading its assets, and the Loading → Success or Failed
 * status changes. Every coroutine runs on a manually advanced clock, so loads and download steps
 * move on only when a test calls _time.Update. MissingAssetContext gives a context whose download
 * is expected to fail, which the DownloadResourcesContextsLoading step must report.
 */
using System.Collections.Generic;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Core
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, so these tests never overlap with others
    /// that touch the engine's shared state.
    /// </summary>
    [Collection("Unity engine state")]
    public class ResourcesContextManagerTests
    {
        /// <summary>
        /// The id the tests pass to look up the registered lobby context.
        /// </summary>
        private const string Lobby = "lobbyResourcesContext";

        /// <summary>
        /// The manual clock behind the coroutine manager; nothing loads until a test advances it.
        /// </summary>
        private readonly TimeProviderManual _time = new TimeProviderManual();
        private readonly ResourceSystem _resourceSystem;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty manager
        /// plus the lobby context.
        /// </summary>
        private readonly ResourcesContextManager _contexts = new ResourcesContextManager();

        public ResourcesContextManagerTests()
        {
            // Aggregators from this factory run their coroutines on _time.
            var factory = new ProcessAggregatorsFactory(new ErrorHandler(), new CoroutineManager { TimeProvider = _time });
            var idGenerator = new IdGenerator();
            _resourceSystem = new ResourceSystem(factory, idGenerator);
            _contexts.RegisterContext(new LobbyResourcesContext(_resourceSystem, factory, idGenerator));
        }

        [Fact]
        public void DownloadedContextServesItsAssets()
        {
            var download = _contexts.DownloadContext(Lobby);

            // Success is already reported here, without any clock step.
            Assert.Equal(LoadingStatus.Success, download.Status);
            Assert.True(_contexts.ContextIsDownload(Lobby));
            var handle = _contexts.GetAsset<GameObject>("UI/Lobby/MainScreen", Lobby);
            Assert.Equal("MainScreen", handle.Value.name);
        }

        [Fact]
        public void LoadingReportsItsStatusOnTheNextStep()
        {
            // Goes to the resource system directly, bypassing the contexts.
            var download = _resourceSystem.DownloadOnDisk(new[] { "Characters/hoplite" });
            LoadingStatus? reported = null;
            // Subscribed while the status is still Loading, so the later change is caught.
            download.OnStatusChanged += status => reported = status;

            Assert.Equal(LoadingStatus.Loading, download.Status);
            // One 0.1 s step is enough to finish this download.
            _time.Update(0.1f);
            Assert.Equal(LoadingStatus.Success, reported);
        }

        [Fact]
        public void FailedLoadIsReported()
        {
            // The context is downloaded first, so only the asset address can make the load fail.
            _contexts.DownloadContext(Lobby);
            var handle = _contexts.LoadAsset<GameObject>(string.Empty, Lobby);

            _time.Update(0.1f);

            Assert.Equal(LoadingStatus.Failed, handle.Status);
        }

        [Fact]
        public void FailedContextFailsTheDownloadStep()
        {
            var factory = new ProcessAggregatorsFactory(new ErrorHandler(), new CoroutineManager { TimeProvider = _time });
            _contexts.RegisterContext(new MissingAssetContext(_resourceSystem, factory, new IdGenerator()));
            // Only the failing context's id is given, so the step's result depends on it alone.
            var step = new DownloadResourcesContextsLoading(_contexts, factory.Create(), new[] { MissingAssetContext.Name }, 1f);

            var loading = step.Loading();
            // Five 0.1 s steps, 0.5 s in all.
            for (var i = 0; i < 5; i++)
                _time.Update(0.1f);

            Assert.Equal(LoadingStatus.Failed, loading.Status);
        }

        [Fact]
        public void ContextThatIsNotDownloadedServesNothing()
        {
            // ThrowsAny passes for any exception type, derived ones included.
            Assert.ThrowsAny<System.Exception>(() => _contexts.GetAsset<GameObject>("UI/Lobby/MainScreen", Lobby));
        }

        /// <summary>A context whose one required asset has no address, so its download fails.</summary>
        private sealed class MissingAssetContext : BaseResourcesContext
        {
            public const string Name = "missingAssetContext";

            public MissingAssetContext(IResourceSystem resourceSystem, IProcessAggregatorsFactory factory, IdGenerator idGenerator)
                : base(resourceSystem, factory, idGenerator) { }

            /// <summary>
            /// The same Name the step above asks for, so that step finds this context.
            /// </summary>
            public override string Id => Name;

            protected override IEnumerable<string> RequiredResources()
            {
                yield return string.Empty;
            }
        }
    }
}
