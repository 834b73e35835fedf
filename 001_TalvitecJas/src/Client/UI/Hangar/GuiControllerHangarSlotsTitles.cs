/*
 * Keeps a dictionary of title models for hangar slots, keyed by the slot index as a string, for
 * three kinds of slot: character, locked by a requirement, and available. AddCharacter builds its
 * container by hand from the character's localized name, level and gameplay type, with color and
 * icon loaded from resources, and adds a viewport mover aimed at the character's title pivot.
 * AddLockRequirement and AddAvailableSlot take containers from a HangarSlotViewResolver, which
 * exists only between CustomInit and CustomUninit. Each add path registers "isSlotHighlighted", so
 * SetHighlightForSlot works on any entry.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Wallets;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;
using static Talvitec.Jas.Client.UI.GuiMap.Widgets.Hangar;

namespace Talvitec.Jas.Client.UI.Hangar
{
	public class GuiControllerHangarSlotsTitles : GuiControllerComponentBase<ModelComponentDictionaryComponentsContainer>
	{
		[Inject] private ILocalizationManager _localizationManager;
		[Inject] private IMetaCameraManager _metaCameraManager;
		[Inject] private IResourceContextManager _resourceContextManager;
		[Inject] private DiContainer _container;
		
		/// <summary>
		/// Created in CustomInit and disposed and nulled in CustomUninit; the lock and
		/// available-slot methods need it alive.
		/// </summary>
		private HangarSlotViewResolver _viewResolver;
		private ModelComponentBool _isSlotHighlighted;

		protected override void CustomInit()
		{
			base.CustomInit();
			// Created through the DI container so the resolver's own injected fields are filled
			// before Initialize.
			_viewResolver = _container.Instantiate<HangarSlotViewResolver>();
			_viewResolver.Initialize();
		}
		
		protected override void CustomUninit()
		{
			base.CustomUninit();
			_viewResolver.Dispose();
			_viewResolver = null;
		}

		public void AddCharacter(Character modelCharacter, MetaViewEntity viewCharacter, bool playerHasRent)
		{
			var componentsContainer = new ModelsComponentContainer();
			componentsContainer.RegistryComponent("name", new ModelComponentText())
				.Text.Value = _localizationManager.GetCharacterName(modelCharacter.Description);
			componentsContainer.RegistryComponent("characterLevel", new ModelComponentText())
				.Text.Value = modelCharacter.Level.ToString();
			// The SlotContainer on the character view supplies the slot index used as the
			// dictionary key below.
			var container = viewCharacter.GetComponent<SlotContainer>();
			string pathToDescription = ResourcesPathUtils.MakeCharacterViewDescriptionPath(modelCharacter.Description.Id.Value);
			// This description asset is needed only to read GameplayType, and its handle is
			// released further down once that is done.
			var handle = _resourceContextManager.GetAsset<GameObject>(pathToDescription, "lobbyResourcesContext");
			var viewCharacterDescription = handle.Value.GetComponent<IViewCharacterDescription>();
			
			componentsContainer.RegistryComponent("gamePlayType", new ModelComponentText())
				.Text.Value = _localizationManager.GetCharacterGamePlayTypeTranslate(viewCharacterDescription.GameplayType);
			componentsContainer.Registry<ModelComponentBool>("isHighlighted").Value.Value = false;
			
			viewCharacter.TryGetIdentifierComponent<MetaViewPivotContainer>("titlePivot", out var metaViewPivotContainer);
			
			// The model carries the title widget's prefab path as plain text.
			componentsContainer.Registry<ModelComponentText>("viewDescription").Text.Value = HangarCharacterTitleWidget.PathToPrefab;
			var color = componentsContainer.Registry<ModelComponentColor>("color");
			var image = componentsContainer.Registry<ModelComponentImage>("classIcon");
			string pathToGameplayTypeDescription = ResourcesPathUtils.MakeGameplayTypePath(viewCharacterDescription.GameplayType);
			var backgroundImageHandle = ResourcesAggregator.GetAsset<GameplayTypeDescription>(pathToGameplayTypeDescription, "lobbyResourcesContext");
			color.Value.Value = backgroundImageHandle.Value.GameplayTypeColor;
			image.Img.Value = backgroundImageHandle.Value.GameplayTypeIcon;
			// The mover gets the meta camera and the character's title pivot as its target.
			var viewPortMover = componentsContainer.RegistryComponent("viewPortMover", new ModelComponentViewportMover());
			viewPortMover.camera = _metaCameraManager.Camera.Camera;
			viewPortMover.Target.Value = metaViewPivotContainer.Pivot;
			// Registered only so SetHighlightForSlot can find the flag later.
			componentsContainer.Bool("isSlotHighlighted");

			_resourceContextManager.ReleaseAssetHolder(handle);
			// The container is already in the dictionary, yet the flags set after this still reach
			// it, because it is the same object.
			Model.Model.Add(container.Slot.Index.ToString(), componentsContainer);
			
			// Rented with rent gives isPremium true and isLocked false; rented without rent gives
			// isPremium false and isLocked true; not rented sets both false.
			componentsContainer.Bool("isPremium").Value.Value = modelCharacter.IsRented() && playerHasRent;
			componentsContainer.Bool("isLocked").Value.Value = modelCharacter.IsRented() && playerHasRent == false;
		}

		public void RemoveAll()
		{
			// Drops every entry of every kind: characters, locks and available slots.
			Model.Model.Clear();
		}

		public void AddLockRequirement(IRequirement requirement, JasWallet playerWallet, MetaViewEntity slotView)
		{
			var viewSlotContainer = slotView.GetComponent<SlotContainer>();
			// The resolver is stateful, so it must be synced with this slot and wallet before the
			// requirement visits it. ComponentContainer is read only after Accept.
			_viewResolver.SyncBeforeVisit(slotView, playerWallet);
			requirement.Accept(_viewResolver);
			var comp = _viewResolver.ComponentContainer;
			comp.Bool("isSlotHighlighted");
			Model.Model.Add(viewSlotContainer.Slot.Index.ToString(), comp);
		}

		public void RemoveTitle(SlotNumber slot)
		{
			Model.Model.Remove(slot.Index.ToString());
		}

		public void SetHighlightForCharacter(SlotNumber slot, bool isHighlighted)
		{
			// A slot index with no title is silently skipped.
			if (Model.Model.TryGetValue(slot.Index.ToString(), out var component) == false)
			{
				return;
			}
			
			// "isHighlighted" is registered by AddCharacter.
			component.Get<ModelComponentBool>("isHighlighted").Value.Value = isHighlighted;
		}
		
		public void SetHighlightForSlot(SlotNumber slot, bool isHighlighted)
		{
			if (Model.Model.TryGetValue(slot.Index.ToString(), out var component) == false)
			{
				return;
			}
			
			component.Get<ModelComponentBool>("isSlotHighlighted").Value.Value = isHighlighted;
		}

		public void AddAvailableSlot(MetaViewEntity view)
		{
			// The resolver builds the container, and the key still comes from the view's
			// SlotContainer.
			var componentsContainer = _viewResolver.CreateAvailableSlot(view);
			var container = view.GetComponent<SlotContainer>();
			componentsContainer.Bool("isSlotHighlighted");
			Model.Model.Add(container.Slot.Index.ToString(), componentsContainer);
		}
	}
}
