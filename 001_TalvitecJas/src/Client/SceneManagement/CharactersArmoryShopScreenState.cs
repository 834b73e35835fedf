/*
 * Armory shop screen states for characters and for weapons, built on BaseArmoryShopScreenState.
 * Each fills its shelf from the player config, keeping items of the current Faction that are not
 * hidden; weapons are also filtered by weight. On selection, a state loads the item's
 * view-description prefab from the lobby resource context and pushes name, class icon, price,
 * currency, lock, highlight and rent info to the screen. It then shows a model through
 * SceneController. Purchase and rent go through PlayerManager commands, and exit destroys the
 * shown model and releases the asset handles the state holds.
 */
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Shop;
using Talvitec.Jas.Client.View;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class CharactersArmoryShopScreenState : BaseArmoryShopScreenState<CharacterDescription>
    {
        /// <summary>
        /// Injected by Zenject into the field after construction, so it cannot be used inside the
        /// constructor.
        /// </summary>
        [Inject]
        private readonly ICharacterBuilderFactory _characterBuilderFactory;

        /// <summary>
        /// Handle for the current character's view-description prefab. It is replaced on each
        /// selection and released on exit.
        /// </summary>
        private IResourceRequestHandle<GameObject> _viewDescriptionHolder;
        private IResourceRequestHandle<Settings.CharacterClassIconSettings> _classIcons;

        private MetaCharacterView _characterView;
        private IViewCharacterDescription _description;

        protected override string ScreenNameLocalizationKey => "armory_hub_characters";

        /// <summary>
        /// Takes only the first entry of Item.Prices. The price display, the currency check and
        /// GetCurrentItemInfo all read this one value.
        /// </summary>
        private Price Price => Item.Prices.Values.FirstOrDefault();

        public CharactersArmoryShopScreenState(ApplicationBlackboard blackboard,
            global::Talvitec.Analytics.Client.IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            // Loaded before base.CustomEnter, so SelectCurrentItem, which reads _classIcons.Value,
            // finds it ready if the base entry triggers a selection.
            _classIcons = ResourceContextManager.GetAsset<Settings.CharacterClassIconSettings>(
                "Settings/CharacterClassIconSettings",
                "lobbyResourcesContext"
            );

            base.CustomEnter();

            Screen.SetIsCharacter(true);
        }

        protected override void CustomExit()
        {
            // The spawned model is torn down before the asset handles are released, and all of
            // this happens before base.CustomExit.
            DestroyCharacterView();
            SceneController.DestroyCurrentCharacter();

            ReleaseCurrentItemHolders();
            ResourceContextManager.ReleaseAssetHolder(_classIcons);

            base.CustomExit();
        }

        private void DestroyCharacterView()
        {
            if (_characterView != null)
            {
                // Unity's Destroy does not call Dispose, so IDisposable components on the root
                // object are disposed explicitly first. Nulling the field afterwards makes a
                // repeat call a no-op.
                foreach (var disposable in _characterView.GetComponents<System.IDisposable>())
                {
                    disposable.Dispose();
                }
            
                Object.Destroy(_characterView.gameObject);
                _characterView = null;
            }
        }

        /// <summary>
        /// Keeps visible characters of the current Faction, in the order the config dictionary
        /// enumerates them.
        /// </summary>
        protected override CharacterDescription[] GetShelf() => PlayerManager.PlayerState.Config.Value.Characters
            .Where(kvp => !kvp.Value.Hidden && kvp.Value.Faction == Faction)
            .Select(kvp => kvp.Value)
            .ToArray();

        protected override void HandleFactionChange()
        {
            // Requests this same state type again rather than rebuilding in place; the character
            // state carries no entry data to pass along.
            ChangeState<CharactersArmoryShopScreenState>();
        }

        protected override Task SendPurchaseCommand()
        {
            // ContinueWith with no options runs the tutorial notification once the command task
            // finishes, and the returned task completes after that notification.
            return PlayerManager.ExecuteCommand(BuyCharacterCommand.Create(Item.Id))
                .ContinueWith(_ =>
                {
                    MetaTutorialEvents.NotifyItemPurchased(Item.Id.Value);
                });
        }

        protected override Task SendRentCommand()
        {
            return PlayerManager.ExecuteCommand(RentCharacterCommand.Create(Item.Id));
        }

        protected override void SelectCurrentItem()
        {
            // Releases the previous item's description handle before loading the next one.
            ReleaseCurrentItemHolders();

            var characterId = Item.Id.Value;
            _viewDescriptionHolder = ResourceContextManager.GetAsset<GameObject>(
                ResourcesPathUtils.MakeCharacterViewDescriptionPath(characterId),
                "lobbyResourcesContext"
            );
            // The prefab is used as data only: IViewCharacterDescription here, and
            // ShopItemViewSettings later, are read from its components without instantiating it.
            _description = _viewDescriptionHolder.Value.GetComponent<IViewCharacterDescription>();

            var characterName = Localization.GetCharacterName(Item);
            var gameplayType = _description.GameplayType;
            var gameplayTypeName = Localization.GetCharacterGamePlayTypeTranslate(gameplayType);
            var gameplayTypeIcon = _classIcons.Value.Get(gameplayType);

            Screen.SelectItem(characterName, gameplayTypeName, gameplayTypeIcon);

            Screen.SetPrice(Price.Amount, CurrencySettings.Value.GetDescription(Price.Currency));

            // A balance of 500 against an Amount of 750 gives false; an equal balance counts as
            // enough.
            var hasEnoughCurrency = PlayerManager.Wallet.Get(Price.Currency) >= Price.Amount;
            Screen.SetIsEnoughCurrency(hasEnoughCurrency, Localization.GetNotEnoughCurrencyText(Price.Currency));
            var lockedStatus = GetLockedStatus(Item.Requirements.Entries);
            Screen.SetIsLocked(lockedStatus.isLocked, lockedStatus.lockedMessage);

            Screen.SetHighlightForBuyButton(ContentHighlight.ArmoryBuyForItem.Value.Is(characterId));
            
            // Searches the player's characters for one whose description id equals Item.Id. The
            // out values go to Screen.InitRent whatever the result.
            var isRentAvailable = PlayerManager.IsRentAvailable(
                player => player.Characters, 
                character => character.Description.Id == Item.Id,
                out var daysLeft,
                out var maximumDays
            );

            Screen.InitRent(isRentAvailable, daysLeft, maximumDays);

            // Builds a fresh view under the character platform with default weapons; it is kept in
            // _characterView until DestroyCharacterView runs.
            _characterView = _characterBuilderFactory
                .CreateCharacterBuilder(Item)
                .SetParent(SceneController.CharacterPlatform)
                .AddDefaultWeapons()
                .Build();
            
            var viewSettings = _viewDescriptionHolder.Value.GetComponent<ShopItemViewSettings>();
            SceneController.SetUpCharacter(characterId, _characterView.View, viewSettings);

            Screen.DetailCharacterController.Sync(Item);
            Screen.DetailCharacterController.HasAbilityInfo.Value.Value = false;
            Screen.AbilitiesDescription.InitCharacter(Item);
        }

        /// <summary>
        /// Reads _description, which is set by SelectCurrentItem, so an item must have been
        /// selected first.
        /// </summary>
        protected override ItemInfo GetCurrentItemInfo()
        {
            return new ItemInfo(_description.CharacterIcon, Localization.GetCharacterName(Item), Price);
        }

        /// <summary>
        /// Matches on the exact string value of each shelf item's id.
        /// </summary>
        protected override int GetIndexOfItem(string id) =>
            Shelf.FindIndex(character => character.Id.Value == id);

        private void ReleaseCurrentItemHolders()
        {
            if (_viewDescriptionHolder != null)
                ResourceContextManager.ReleaseAssetHolder(_viewDescriptionHolder);
        }
    }
    
    public sealed class WeaponArmoryShopScreenState :
        BaseArmoryShopScreenState<WeaponDescription>,
        IStateDataReceiver<WeaponWeight>
    {
        private IResourceRequestHandle<Settings.WeaponClassIconSettings>
            _classIcons;
        private IResourceRequestHandle<GameObject>
            _currentItemHolder;
        private IResourceRequestHandle<GameObject>
            _weaponViewHolder;

        private Maybe<WeaponWeight> _openData;
        private WeaponWeight _weight;
        private WeaponViewDescription _description;

        /// <summary>
        /// The key depends on _weight, so the screen title follows the weight category the state
        /// was opened with.
        /// </summary>
        protected override string ScreenNameLocalizationKey => $"armory_shop_weapon_one_line_{_weight}";
        private Price Price => Item.Prices.Values.FirstOrDefault();

        public WeaponArmoryShopScreenState(
            ApplicationBlackboard blackboard,
            global::Talvitec.Analytics.Client.IAnalyticsClient analyticsClient
        ) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            // Falls back to Medium when no data was supplied. _weight must be set before
            // base.CustomEnter, because GetShelf and ScreenNameLocalizationKey both read it.
            _weight = _openData.GetOrElse(WeaponWeight.Medium);

            _classIcons = ResourceContextManager.GetAsset<Settings.WeaponClassIconSettings>(
                "Settings/WeaponClassIconSettings",
                "lobbyResourcesContext"
            );

            base.CustomEnter();

            Screen.SetIsCharacter(false);
        }

        protected override void CustomExit()
        {
            // Clearing the received data makes the next entry without data fall back to Medium
            // instead of reusing the last weight.
            _openData = Maybe<WeaponWeight>.None;

            if (_currentItemHolder != null)
                ResourceContextManager.ReleaseAssetHolder(_currentItemHolder);

            if (_weaponViewHolder != null)
                ResourceContextManager.ReleaseAssetHolder(_weaponViewHolder);

            ResourceContextManager.ReleaseAssetHolder(_classIcons);

            SceneController.DestroyCurrentWeapon();

            base.CustomExit();
        }

        protected override WeaponDescription[] GetShelf() => PlayerManager.PlayerState.Config.Value.Weapons
            .Where(kvp =>
                !kvp.Value.Hidden
                && kvp.Value.Faction == Faction
                && kvp.Value.Weight == _weight
            )
            .Select(kvp => kvp.Value)
            .ToArray();

        protected override void HandleFactionChange()
        {
            // Passes the current weight along because CustomExit clears _openData. Without it, a
            // faction switch would reopen the weapon list at Medium.
            ChangeState<WeaponArmoryShopScreenState, WeaponWeight>(_weight);
        }

        protected override Task SendPurchaseCommand()
        {
            return PlayerManager.ExecuteCommand(BuyWeaponCommand.Create(Item.Id))
                .ContinueWith(_ =>
                {
                    MetaTutorialEvents.NotifyItemPurchased(Item.Id.Value);
                });
        }

        protected override Task SendRentCommand()
        {
            return PlayerManager.ExecuteCommand(RentWeaponCommand.Create(Item.Id));
        }

        protected override void SelectCurrentItem()
        {
            // Releases the previous item's description handle before loading the new one.
            if (_currentItemHolder != null)
                ResourceContextManager.ReleaseAssetHolder(_currentItemHolder);

            var itemName = Localization.GetWeaponName(Item);
            var itemId = Item.Id.Value;

            var path = ResourcesPathUtils.MakeWeaponViewDescriptionPath(itemId);
            _currentItemHolder = ResourceContextManager.GetAsset<GameObject>(
                path, "lobbyResourcesContext"
            );
            _description = _currentItemHolder.Value.GetComponent<WeaponViewDescription>();

            var weaponClass = _description.Class;
            var weaponClassName = Localization.GetWeaponClass(weaponClass);
            var weaponClassIcon = _classIcons.Value.Get(weaponClass);

            Screen.SelectItem(itemName, weaponClassName, weaponClassIcon);

            Screen.SetPrice(Price.Amount, CurrencySettings.Value.GetDescription(Price.Currency));

            var hasEnoughCurrency = PlayerManager.Wallet.Get(Price.Currency) >= Price.Amount;
            Screen.SetIsEnoughCurrency(hasEnoughCurrency, Localization.GetNotEnoughCurrencyText(Price.Currency));
            var lockedStatus = GetLockedStatus(Item.Requirements.Entries);
            Screen.SetIsLocked(lockedStatus.isLocked, lockedStatus.lockedMessage);
            
            Screen.SetHighlightForBuyButton(ContentHighlight.ArmoryBuyForItem.Value.Is(itemId));
            
            var isRentAvailable = PlayerManager.IsRentAvailable(
                player => player.Weapons, 
                weapon => weapon.Description.Id == Item.Id,
                out var daysLeft,
                out var maximumDays
                );

            Screen.InitRent(isRentAvailable, daysLeft, maximumDays);

            // The weapon model prefab is a separate asset from the description prefab. SpawnWeapon
            // receives it together with the ShopItemViewSettings read from the description.
            var weaponPath = ResourcesPathUtils.MakeWeaponsPath(itemId);
            _weaponViewHolder = ResourceContextManager.GetAsset<GameObject>(
                weaponPath,
                "lobbyResourcesContext"
            );

            var viewSettings = _currentItemHolder.Value.GetComponent<ShopItemViewSettings>();
            SceneController.SpawnWeapon(itemId, _weaponViewHolder.Value, viewSettings);

            Screen.DetailWeaponDescriptionWidget.Sync(Item);
        }

        /// <summary>
        /// Depends on _description from the last SelectCurrentItem, like the character variant.
        /// </summary>
        protected override ItemInfo GetCurrentItemInfo()
        {
            return new ItemInfo(
                _description.WeaponIcon,
                Localization.GetWeaponName(Item),
                Price
            );
        }

        protected override int GetIndexOfItem(string id) =>
            Shelf.FindIndex(weapon => weapon.Id.Value == id);

        void IStateDataReceiver<WeaponWeight>.SetStateData(WeaponWeight data)
        {
            // Stays Some until CustomExit resets it; CustomEnter reads it once to pick _weight.
            _openData = Maybe.Some(data);
        }
    }
}
