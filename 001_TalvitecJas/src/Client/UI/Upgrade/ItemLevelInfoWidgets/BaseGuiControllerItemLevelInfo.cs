/*
 * Abstract base for the level-info widgets of an upgrade card. The constructor stores an id and
 * parent container. CustomInit publishes this controller's own container in the parent under that
 * id and registers the level label, selected, upgraded and available flags. Subclasses call
 * base.CustomInit before adding their own components, call Sync from their SyncItem, and set
 * upgraded themselves.
 */
#nullable enable
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Upgrades;
using Zenject;

namespace Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets
{
    public abstract class BaseGuiControllerItemLevelInfo : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        private readonly string _id;
        private readonly ModelsComponentContainer _parentContainer;

        [Inject] protected ILocalizationManager localizationManager = null!;

        private ModelComponentText _levelLabel = null!;
        private ModelComponentBool _itemSelected = null!;

        protected ModelComponentBool available = null!;
        protected ModelComponentBool upgraded = null!;
        /// <summary>
        /// Subclasses add their click redispatches here, and CustomUninit removes them all.
        /// </summary>
        protected SubscribeAggregator subscribeAggregator = new SubscribeAggregator();

        public GameEvent<GameEventArgs> OnClicked { get; } = new GameEvent<GameEventArgs>();

        protected BaseGuiControllerItemLevelInfo(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            // The wrapper registered in the parent points at this controller's own container, so
            // values written here are visible through the parent.
            _parentContainer.RegistryComponent(_id, new GuiModelComponentSubComponentContainer()).ComponentContainer.Value = Model.ComponentContainer.Value;

            var modelContainer = Model.ComponentContainer.Value;

            _levelLabel = modelContainer.RegistryComponent("level", new ModelComponentText());
            _itemSelected = modelContainer.RegistryComponent("selected", new ModelComponentBool());
            upgraded = modelContainer.RegistryComponent("upgraded", new ModelComponentBool());
            available = modelContainer.RegistryComponent("available", new ModelComponentBool());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            subscribeAggregator.Unsubscribe();
        }

        /// <summary>
        /// Level numbers are one-based: levelIndex 2 shows level "3" through the
        /// "hangar_upgrade_level" translation. available is true only when the trait's current
        /// level equals that number, so with level 3 only the card at index 2 is available.
        /// </summary>
        protected void Sync(IUpgradableItem item, int levelIndex, bool selected)
        {
            var level = levelIndex + 1;
            _levelLabel.Text.Value = localizationManager.GetTranslate("hangar_upgrade_level", level.ToString());
            _itemSelected.Value.Value = selected;
            available.Value.Value = item.UpgradableTrait.Level == levelIndex + 1;
        }
    }
}
