/*
 * Drives the hangar screen's faction tabs and its button for removing all rented content.
 * CustomInit registers an inner container that holds the slot-titles controller and builds a tab
 * container whose model is registered under "factionTabs". It then adds tabs for Bastion, Hermit
 * and Empyreal and re-dispatches the button's click as OnRemoveAllRentedContentClicked. Clicking a
 * tab selects it and raises OnChangeFaction, while SelectFaction changes the selection without
 * raising any event. Tabs are created with faction.ToString() as their id, but HighlightFaction
 * and UpdatePremiumContentInfo look them up by faction.Name.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
	public class GuiControllerHangarScreen : GuiControllerShooterBase<ModelsComponentContainer>
	{
		[Inject] private ILocalizationManager _localization;
		private GUIControllerTabsContainer _fractionTabs = null;
		private ModelComponentBool _hasRemoveAllRentedContentButton = null;

		public GuiControllerHangarSlotsTitles SlotsTitlesController { get; private set; }
		
		public GameEvent<GameEventSimpleArg<Faction>> OnChangeFaction { get; } = new GameEvent<GameEventSimpleArg<Faction>>();
		public GameEvent<GameEventArgs> OnRemoveAllRentedContentClicked { get; } = new GameEvent<GameEventArgs>();
		
		protected override void CustomInit()
		{
			base.CustomInit();
			var innerControllers = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
			SlotsTitlesController = innerControllers.RegistryComponent("slotsTitlesRoot", new GuiControllerHangarSlotsTitles());
			var tabsModel = ViewModel.RegistryComponent("factionTabs", new ComponentModelTabsContainer());
			// The tab controller wraps the model just registered in ViewModel, so the tabs' state
			// lives inside this screen's model.
			_fractionTabs = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(new GUIModelTabsContainer(tabsModel));
			
			SubscribeAggregator.ListenEvent(_fractionTabs.OnTabClick, HandleClickFractionTab);
			
			// Runs after _fractionTabs is assigned, because CreateTab adds to it.
			InitTabs();
			var removeAllRentedContentButton = innerControllers.Registry<GuiComponentButton>("removeAllRentedContentButton");
			SubscribeAggregator.Redispatch(removeAllRentedContentButton.OnClick, OnRemoveAllRentedContentClicked);
			// Assigned at the end of init, so SetHasRemoveAllRentedContentButton only works once
			// CustomInit has run.
			_hasRemoveAllRentedContentButton = ViewModel.Bool("hasRemoveAllRentedContentButton");
		}
		
		public void SetHasRemoveAllRentedContentButton(bool isAvailable)
		{
			_hasRemoveAllRentedContentButton.Value.Value = isAvailable;
		}
		
		public void SelectFaction(Faction faction)
		{
			// Only moves the selection; unlike a user click, OnChangeFaction is not dispatched.
			InnerSelectFaction(faction.ToString());
		}

		public void HighlightFaction(Maybe<Faction> highlightedFaction)
		{
			// Each tab in Faction.All is set, so turning on the given faction also turns off every
			// other tab's highlight.
			foreach (var faction in Faction.All)
			{
				_fractionTabs.GetTab(faction.Name).SetHighlighted(highlightedFaction.Is(faction));
			}
		}

		/// <summary>
		/// The cast holds for tabs made by CreateTab, which adds them as GuiControllerFactionTab.
		/// </summary>
		public void UpdatePremiumContentInfo(Faction faction, bool isPremiumInfoAvailable, bool hasPremium, int premiumContentCount)
		{
			((GuiControllerFactionTab)_fractionTabs.GetTab(faction.Name)).SetPremiumContentInfo(isPremiumInfoAvailable, hasPremium, premiumContentCount);
		}
		
		private void HandleClickFractionTab(object sender, TabEventArgs args)
		{
			// The tab id is the string CreateTab used, faction.ToString(), which Faction.ValueOf
			// turns back into the faction.
			string id = args.Model.ID.Value;
			// The tab is selected before the event goes out, so listeners already see the new
			// selection.
			InnerSelectFaction(id);
			Faction faction = Faction.ValueOf(id);
			OnChangeFaction.Dispatch(this, new GameEventSimpleArg<Faction>(faction));
		}
		
		private void InnerSelectFaction(string id)
		{
			_fractionTabs.SelectTab(id);
		}
		
		private void InitTabs()
		{
			CreateTab(Faction.Bastion);
			CreateTab(Faction.Hermit);
			CreateTab(Faction.Empyreal);
		}
		
		private void CreateTab(Faction fraction)
		{
			string id = fraction.ToString();
			var tab = _fractionTabs.AddTab<GuiControllerFactionTab, GUIModelTab>(id);
			tab.SetFaction(fraction);
		}
	}
}
