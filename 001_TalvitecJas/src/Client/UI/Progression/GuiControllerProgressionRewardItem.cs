/*
 * Drives one reward tile in the progression rewards strip. CustomInit registers the tile's named
 * model components (received flag, level, name, image and count labels, transform, view
 * description) and an inner button. It forwards the button's click as OnClick, carrying this tile.
 * Setup must run after CustomInit, because it fills those captured components from one reward
 * entry: the level number, the localized name, the image, the count text and the received state.
 * CustomUninit drops the button subscription.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Zenject;

namespace Talvitec.Jas.Client.UI.Progression
{
	using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
	using UnityEngine;

	public class GuiControllerProgressionRewardItem : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
	{
		/// <summary>
		/// Default button state for rewards the player has not reached yet; received rewards use
		/// "normal" instead.
		/// </summary>
		private const string NotReceivedState = "notReceived";

		[Inject]
		private readonly ILocalizationManager _localizationManager;

		[Inject]
		private readonly RewardThingCountResolver _countResolver;

		/// <summary>
		/// Looked up in Setup for this reward's name, image and optional count localization key.
		/// </summary>
		private readonly IProgressionViewDescription _progressionViewDescription;
		/// <summary>
		/// Widget resource path chosen by the parent for each tab; it is only written into the
		/// "viewDescription" text component during CustomInit.
		/// </summary>
		private readonly string _viewDescription;

		private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

		private GuiComponentButton _button;
		private ModelComponentText _countLabelComponent;
		private ModelComponentImage _imageComponent;
		private ModelComponentText _levelComponent;
		private ModelComponentText _nameComponent;
		private ModelComponentBool _receivedComponent;
		private ModelComponentTransform _componentTransform;

		/// <summary>
		/// The rewards strip casts this to RectTransform for viewport overlap checks and uses it as
		/// a scroll target.
		/// </summary>
		public Transform Transform => _componentTransform.Target.Value;

		public GameEvent<GameEventSimpleArg<GuiControllerProgressionRewardItem>> OnClick { get; } =
			new GameEvent<GameEventSimpleArg<GuiControllerProgressionRewardItem>>();

		public GuiControllerProgressionRewardItem(IProgressionViewDescription progressionViewDescription,
			string viewDescription)
		{
			_progressionViewDescription = progressionViewDescription;
			_viewDescription = viewDescription;
		}

		/// <summary>
		/// Set by Setup; the parent reads it on click to select this tile, and keys the tile by the
		/// same level in its lookup.
		/// </summary>
		public int Level { get; private set; }

		public void ChangeSelect(bool select) => _button.SetSelect(select);

		/// <summary>
		/// Keeps the button's visual state and the bound "received" flag in step. For example,
		/// received = false puts the button in "notReceived" and sets the flag to false.
		/// </summary>
		private void ChangeReceived(bool isReceived)
		{
			_button.SetDefaultState(isReceived ? "normal" : NotReceivedState);
			_receivedComponent.Value.Value = isReceived;
		}

		protected override void CustomInit()
		{
			base.CustomInit();

			// Each registration binds a named slot of the shared component container. Setup writes
			// only through the fields captured here, so it cannot run before CustomInit.
			_receivedComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentBool>("received",
				new ModelComponentBool());

			_levelComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentText>("levelLabel",
				new ModelComponentText());

			_componentTransform = Model.ComponentContainer.Value.RegistryComponent<ModelComponentTransform>("transform",
				new ModelComponentTransform());

			_nameComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentText>("nameLabel",
				new ModelComponentText());

			_imageComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentImage>("image",
				new ModelComponentImage());

			_countLabelComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentText>("countLabel",
				new ModelComponentText());

			Model.ComponentContainer.Value.RegistryComponent<ModelComponentText>("viewDescription",
				new ModelComponentText()).Text.Value = _viewDescription;

			_button = RegistryInnerController<GuiComponentButton>(new GuiComponentButton("button",
				Model.ComponentContainer.Value));
			// Clicks are re-dispatched through OnClick with this instance as payload, so a
			// listener can tell tiles apart and read their Level.
			_subscribeAggregator.ListenEvent(_button.OnClick, HandleClick);
		}

		private void HandleClick(object sender, GameEventArgs args)
		{
			OnClick.Dispatch(this, new GameEventSimpleArg<GuiControllerProgressionRewardItem>(this));
		}

		protected override void CustomUninit()
		{
			base.CustomUninit();
			// Releases the button click subscription made in CustomInit.
			_subscribeAggregator.Unsubscribe();
		}

		public void Setup(
			int level,
			RewardsContainer rewardsContainer,
			IRewardThing rewardThing,
			bool received)
		{
			Level = level;

			// The level label is the plain number, not a translation, shown as the other screens
			// show levels (LevelView: one above the entry's level). For example, level 7 shows "8".
			_levelComponent.Text.Value = (Level + 1).ToString();

			// The name, the image and the optional count key are all resolved from the same
			// container and main reward thing, so the tile shows what the view description maps
			// for that pair.
			var nameDescription =
				_progressionViewDescription
					.GetViewDescriptionParam<ViewTextComponent>("name", rewardsContainer, rewardThing);

			_nameComponent.Text.Value = _localizationManager.GetTranslate(nameDescription.Text);

			var imageDescription =
				_progressionViewDescription
					.GetViewDescriptionParam<ViewImageComponent>("image", rewardsContainer, rewardThing);
			_imageComponent.Img.Value = imageDescription.Image;

			// A custom localization key in the description takes priority, and its translated text
			// becomes the count label. Without one, RewardThingCountResolver produces the text
			// from the reward thing alone.
			string countTranslateKey;
			if (_progressionViewDescription
				.TryGetViewDescriptionParam<ViewTextComponent>
					("countCustomLocalizationKey", rewardsContainer, rewardThing, out var countCustomReward))
			{
				countTranslateKey =
					_localizationManager.GetTranslate(countCustomReward.Text);
			}
			else
			{
				countTranslateKey = _countResolver.GetText(rewardThing);
			}

			_countLabelComponent.Text.Value = countTranslateKey;

			ChangeReceived(received);
		}
	}
}
