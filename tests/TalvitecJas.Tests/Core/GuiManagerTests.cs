using System;
using System.Collections.Generic;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation.ResourceStorageGuiResourceLoader;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using TMPro;
using UnityEngine;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.Core
{
    [Collection("Unity engine state")]
    public class GuiManagerTests
    {
        private readonly GUIManager _guiManager;
        private readonly ManagerLocalization _localization = new ManagerLocalization();

        public GuiManagerTests()
        {
            Resources.RootFolder = GameResources.Folder;
            var di = new DiContainer();
            var coroutines = new CoroutineManager { TimeProvider = new TimeProviderManual() };
            var errorHandler = new ErrorHandler();
            var factory = new ProcessAggregatorsFactory(errorHandler, coroutines);
            var idGenerator = new IdGenerator();
            var resourceSystem = new ResourceSystem(factory, idGenerator);
            var contexts = new ResourcesContextManager();
            contexts.RegisterContext(new CommonGuiResourcesContext(resourceSystem, factory, idGenerator));
            contexts.RegisterContext(new EmbeddedGuiResourcesContext(resourceSystem, factory, idGenerator));
            contexts.DownloadContext("commonUiResourceContext");
            contexts.DownloadContext("embeddedUiResourceContext");

            di.Bind<IErrorHandler>().FromInstance(errorHandler);
            di.Bind<ICoroutineManager>().FromInstance(coroutines);
            di.Bind<IResourceContextManager>().FromInstance(contexts);
            di.Bind<IResourcesAggregator>().To<ResourcesAggregator>().FromNew().AsTransient();
            di.Bind<ILocalizationManager>().FromInstance(_localization);

            var references = UnityEngine.Object.Instantiate(Resources.Load<UguiGameObjectReferences>("UI/UguiGameObjectReferences"));
            var context = new GUIManagerContext(new UguiViewSpawner(new ResourceStorageGuiResourceLoader(contexts)),
                new GuiViewResolver(contexts), new UguiVisualizer(references), references, di);
            _guiManager = new GUIManager(context);
        }

        [Fact]
        public void PopUpFromGuiMapIsBoundShownAndClosed()
        {
            var dialog = _guiManager.ShowPopup(_localization, "error_title", "error_message", "ok");

            var shown = _guiManager.GetCurrentView(new List<string>());
            Assert.Same(dialog, shown.Controller);
            Assert.Equal(GuiMap.PopUpDialog.PathToPrefab, shown.ViewDescription.PathToPrefab);
            var view = (GuiComponentedView)shown.View;
            Assert.True(view.gameObject.activeInHierarchy);
            Assert.Contains("error_title", Array.ConvertAll(view.GetComponentsInChildren<TMP_Text>(true), text => text.text));

            _guiManager.CloseCurrentDialog();

            Assert.Throws<ArgumentException>(() => _guiManager.GetCurrentView(new List<string>()));
        }
    }
}
