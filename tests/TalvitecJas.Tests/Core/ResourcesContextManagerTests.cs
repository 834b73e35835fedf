/*
 * Exercises resource loading through a resource system and a lobby context whose async work runs
 * on a coroutine manager clocked by a manual time provider. Context downloads finish at once in
 * these tests, while single loads report their outcome only after _time.Update advances a step.
 * xUnit builds a new instance for each test, so every test gets a fresh system and context set.
 */
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Core
{
    [Collection("Unity engine state")]
    public class ResourcesContextManagerTests
    {
        /// <summary>
        /// The key the registered LobbyResourcesContext is looked up by.
        /// </summary>
        private const string Lobby = "lobbyResourcesContext";

        private readonly TimeProviderManual _time = new TimeProviderManual();
        private readonly ResourceSystem _resourceSystem;
        private readonly ResourcesContextManager _contexts = new ResourcesContextManager();

        public ResourcesContextManagerTests()
        {
            // The resource system and the context share one factory and one id generator, so both
            // schedule on the same manually clocked coroutine manager.
            var factory = new ProcessAggregatorsFactory(new ErrorHandler(), new CoroutineManager { TimeProvider = _time });
            var idGenerator = new IdGenerator();
            _resourceSystem = new ResourceSystem(factory, idGenerator);
            _contexts.RegisterContext(new LobbyResourcesContext(_resourceSystem, factory, idGenerator));
        }

        [Fact]
        public void DownloadedContextServesItsAssets()
        {
            var download = _contexts.DownloadContext(Lobby);

            // No update has run, so the download completed within DownloadContext.
            Assert.Equal(LoadingStatus.Success, download.Status);
            Assert.True(_contexts.ContextIsDownload(Lobby));
            var handle = _contexts.GetAsset<GameObject>("UI/Lobby/MainScreen", Lobby);
            Assert.Equal("MainScreen", handle.Value.name);
        }

        [Fact]
        public void LoadingReportsItsStatusOnTheNextStep()
        {
            var download = _resourceSystem.DownloadOnDisk(new[] { "Characters/hoplite" });
            LoadingStatus? reported = null;
            download.OnStatusChanged += status => reported = status;

            // Right after the call the download is still loading; the change of status arrives on
            // the next step and is caught by the handler attached beforehand.
            Assert.Equal(LoadingStatus.Loading, download.Status);
            _time.Update(0.1f);
            Assert.Equal(LoadingStatus.Success, reported);
        }

        [Fact]
        public void FailedLoadIsReported()
        {
            _contexts.DownloadContext(Lobby);
            // An empty asset path cannot resolve, and the failure shows only after the next step.
            var handle = _contexts.LoadAsset<GameObject>(string.Empty, Lobby);

            _time.Update(0.1f);

            Assert.Equal(LoadingStatus.Failed, handle.Status);
        }

        [Fact]
        public void ContextThatIsNotDownloadedServesNothing()
        {
            // DownloadContext is never called in this test, so the lobby context serves no asset.
            Assert.ThrowsAny<System.Exception>(() => _contexts.GetAsset<GameObject>("UI/Lobby/MainScreen", Lobby));
        }
    }
}
