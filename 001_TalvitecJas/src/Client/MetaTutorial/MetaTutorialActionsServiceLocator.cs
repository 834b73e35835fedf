/*
 * Bundles the services that meta-tutorial behaviour-tree actions need into one object.
 * MetaTutorialBehaviourFactory stores it in the tree as the "serviceLocator" shared variable.
 * Zenject fills each get-only property through its backing field, as marked by [field: Inject].
 * Every property is null until the container has injected this instance.
 */
using Talvitec.Jas.Client.Applications.Managers.BusReferences;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SocialNetwork;
using Zenject;
using Talvitec.Jas.Client.UI.Lobby.UIComponent;

namespace Talvitec.Jas.Client.MetaTutorial
{
    /// <summary>
    /// Sealed and holds no logic: only a container-built instance has its properties filled.
    /// </summary>
    public sealed class MetaTutorialActionsServiceLocator
    {
        [field: Inject] public IGuiManager GUIManager { get; }
        [field: Inject] public ILocalizationManager Localization { get; }
        [field: Inject] public ITutorialLockedContentManager LockedContentManager { get; }
        [field: Inject] public IContentHighlightController HighlightController { get; }
        [field: Inject] public IMetaTutorialEventsAggregator EventsAggregator { get; }
        [field: Inject] public ArmorySelectionService ArmorySelectionService { get; }
        [field: Inject] public ChangeNicknameController ChangeNicknameController { get; }
        [field: Inject] public IPlayerManagerHighLevel PlayerManager { get; }
        [field: Inject] public IBusReferences References { get; }

        [field: Inject] public ISocialNetworkManager SocialNetworkManager { get; }
    }
}
