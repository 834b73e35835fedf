/*
 * Preloads lobby assets into a named resource context. These include the view descriptions of
 * every character and weapon that has a faction, the weapon assets, and three icon settings. Init
 * needs the injected fields to be set before it runs. Dispose releases the aggregator's asset
 * holders.
 */
using System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class LobbyResourcesCache : IDisposable
    {
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;
        
        [Inject]
        private readonly IResourcesAggregator _resourcesAggregator;

        public void Init()
        {
            var gameConfig = _playerManager.Config();
            var characters = gameConfig.Characters.Values;

            foreach (CharacterDescription character in characters)
            {
                // Entries with no faction are skipped and never loaded.
                if (character.Faction == Maybe<Faction>.None)
                    continue;

                var characterID = character.Id.Value;
                Load(ResourcesPathUtils.MakeCharacterViewDescriptionPath(characterID));
            }

            var weapons = gameConfig.Weapons.Values;

            foreach (WeaponDescription weapon in weapons)
            {
                if (weapon.Faction == Maybe<Faction>.None)
                    continue;

                var weaponId = weapon.Id.Value;
                Load(ResourcesPathUtils.MakeWeaponViewDescriptionPath(weaponId));
                Load(ResourcesPathUtils.MakeWeaponsPath(weaponId));
            }
            
            Load("Settings/WeaponClassIconSettings");
            Load("Settings/CharacterClassIconSettings");
            Load("Settings/CurrencyIconsSettings");
        }

        private void Load(string path)
        {
            // The returned asset is not kept here. Each load passes the context name
            // "lobbyResourcesContext" to the aggregator.
            _resourcesAggregator.GetAsset<UnityEngine.Object>(path, "lobbyResourcesContext");
        }

        public void Dispose()
        {
            // This call takes no context argument, so nothing here limits the release to the
            // assets loaded by Init.
            _resourcesAggregator.ReleaseAllAssetHolders();
        }
    }
}
