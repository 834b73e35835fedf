using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.Upgrade;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using TalvitecJas.Tests.Lobby;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class UpgradeTests
    {
        /// <summary>
        /// Each level up to the last sent as UpgradeCharacterState sends it (the perk the
        /// player picked only on a perk level): the character reaches its last level with the
        /// picked perk, and every level's token and currency prices are taken. Without the level's upgrade
        /// tokens the meta server refuses the upgrade and the level stays.
        /// </summary>
        [Fact]
        public async Task CharacterIsUpgradedToItsPerkAndPaysForEachLevel()
        {
            var client = await MetaClient.SignIn();
            IUpgradableItem character = await BoughtUpgradableCharacter(client);
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(UpgradeItemCommandV1.Create((Character)character, Maybe<int>.None)));
            Assert.Equal(character.Level(), (await client.JasPlayerManager.Get(forceSync: true)).Characters.GetCharacter(((Character)character).Id).Level());
            var description = character.UpgradableTrait.Description;
            var picked = Maybe<int>.Some(description.PerksProgressions.Last().Branch);
            var wallet = client.PlayerManager.PlayerState.Wallet;
            while (!character.IsMaxLevelReached())
            {
                var entry = description.GetLevelEntry(character.Level() + 1);
                foreach (var price in entry.Price)
                    await client.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount));
                var player = await client.PlayerManager.ExecuteCommand(UpgradeItemCommandV1.Create((Character)character,
                    entry.Kind != UpgradeKind.Perk ? Maybe<int>.None : picked));
                character = player.Characters.GetCharacter(((Character)character).Id);
            }

            var perkLevel = description.Entries.Last(entry => entry.Kind == UpgradeKind.Perk).Level;
            Assert.Equal(picked, character.GetUpgradeBranch(perkLevel));
            Assert.Equal(1, character.PerksLevels()[picked.Get()]);
            Assert.All(description.Entries.SelectMany(entry => entry.Price), price =>
                Assert.Equal(wallet.Get(price.Currency), client.PlayerManager.Wallet.Get(price.Currency)));
        }

        /// <summary>
        /// On the screen: a character one level below its perk level, in the team's first slot,
        /// opens the upgrade screen on that level, and a picked perk offers the upgrade (its price
        /// is in the wallet).
        /// </summary>
        [Fact]
        public async Task UpgradeScreenOffersThePerkLevelOnceAPerkIsPicked()
        {
            using var app = await LobbyApp.StartToLobby();
            var tank = app.PlayerManager.Config().Characters.Values.First(item => item.Progression.PerksProgressions.Count > 0);
            foreach (var price in tank.Prices.Values)
                await app.Run(app.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount)));
            var character = (await app.Run(app.PlayerManager.ExecuteCommand(BuyCharacterCommand.Create(tank.Id)))).Characters.Single(item => item.Description.Id == tank.Id);
            await app.Run(app.PlayerManager.ExecuteCommand(EquipCharacterCommand.Create(character.Id, SlotNumber.First)));
            var description = character.Description.Progression;
            while (description.GetLevelEntry(character.Level + 1).Kind != UpgradeKind.Perk)
            {
                foreach (var price in description.GetLevelEntry(character.Level + 1).Price)
                    await app.Run(app.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount)));
                character = (await app.Run(app.PlayerManager.ExecuteCommand(UpgradeItemCommandV1.Create(character, Maybe<int>.None)))).Characters.GetCharacter(character.Id);
            }
            foreach (var price in description.GetLevelEntry(character.Level + 1).Price)
                await app.Run(app.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount)));

            await OpenTeamCharacter(app);
            app.Click("HangarOverviewSelectedCharacterScreen_Mobile(Clone)", "upgradeCharacterButton");
            await app.Frames(() => GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)") != null);
            app.Click("UpgradeCharacterScreen_Mobile(Clone)", "upgradeItemWidget/firstPerkInfo/clicked");
            await app.Frames(() => GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)").transform.Find("upgradeItemWidget/upgradeButton").gameObject.activeInHierarchy);
        }

        /// <summary>
        /// For what a new player owns: the team's rifle opens its upgrade screen from the
        /// change-weapon screen (UpgradeWeaponState shows the tokens of its view's class), and with
        /// the next level's prices in the wallet the screen's upgrade button raises it a level; its
        /// stat levels show the stat info and no perk widget.
        /// </summary>
        [Fact]
        public async Task StartingRifleIsUpgradedOnItsUpgradeScreen()
        {
            using var app = await LobbyApp.StartToLobby();
            var player = app.PlayerManager.PlayerState;
            Assert.True(player.DropTeams.GetSlot(Faction.Bastion, 0).TryGetEquipment(out var characterId));
            Assert.True(player.Characters.GetCharacter(characterId).TryGetWeaponBySlot(SlotNumber.First, out var weaponId));
            var rifle = player.Weapons.GetWeapon(weaponId);
            foreach (var price in rifle.Description.Progression.GetLevelEntry(rifle.Level() + 1).Price)
                await app.Run(app.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount)));

            await OpenTeamCharacter(app);
            app.Click("HangarOverviewSelectedCharacterScreen_Mobile(Clone)", "weapons/HangarWeaponItem(Clone)/button");
            await app.Frames(() => GameObject.Find("HangarChangeWeaponScreen_Mobile(Clone)") != null);
            app.Click("HangarChangeWeaponScreen_Mobile(Clone)", "upgradeWeaponButton");
            await app.Frames(() => GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)") != null);
            app.Click("UpgradeCharacterScreen_Mobile(Clone)", "upgradeItemWidget/upgradeButton");
            await app.Frames(() => app.PlayerManager.PlayerState.Weapons.GetWeapon(rifle.Id).Level() == 2);
            var widget = GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)").transform.Find("upgradeItemWidget");
            Assert.True(widget.Find("statUpInfo").gameObject.activeInHierarchy);
            Assert.False(widget.Find("firstPerkInfo").gameObject.activeInHierarchy);
        }

        /// <summary>
        /// The upgrade screen's level ribbon set up again for its item keeps one cell per level.
        /// </summary>
        [Fact]
        public async Task LevelRibbonSetUpAgainKeepsOneCellPerLevel()
        {
            using var app = await LobbyApp.StartToLobby();
            await OpenTeamCharacter(app);
            app.Click("HangarOverviewSelectedCharacterScreen_Mobile(Clone)", "upgradeCharacterButton");
            await app.Frames(() => GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)") != null);
            var gui = (GUIManager)app.Application.GuiManager;
            var above = new List<string>();
            while (gui.GetCurrentView(above).Controller is not GuiControllerUpgradeItemScreen)
                above.Add(gui.GetCurrentView(above).ViewDescription.PathToPrefab);
            var ribbon = ((GuiControllerUpgradeItemScreen)gui.GetCurrentView(above).Controller).RibbonLevelsController;
            var player = app.PlayerManager.PlayerState;
            Assert.True(player.DropTeams.GetSlot(Faction.Bastion, 0).TryGetEquipment(out var characterId));
            IUpgradableItem character = player.Characters.GetCharacter(characterId);

            ribbon.Init(character, null, null);
            var later = Time.frameCount + 2;
            await app.Frames(() => Time.frameCount >= later);

            var cells = GameObject.Find("UpgradeCharacterScreen_Mobile(Clone)").transform.Find("levels").childCount;
            Assert.Equal(character.UpgradableTrait.Description.Entries.Count, ribbon.Model.Model.Count);
            Assert.Equal(character.UpgradableTrait.Description.Entries.Count, cells);
        }

        /// <summary>
        /// The hangar's first slot, opened from the lobby menu on its character's overview screen.
        /// </summary>
        private static async Task OpenTeamCharacter(LobbyApp app)
        {
            app.Click("LobbyMenuControl_Mobile(Clone)", "tabs/HangarTab(Clone)");
            var frames = 0;
            await app.Frames(() => GameObject.Find("GuiHangarScreen_Mobile(Clone)") != null && ++frames > 60);
            PlayerScreen.Click("slotsTitlesRoot/HangarCharacterTitleWidget(Clone)");
            await app.Frames(() => GameObject.Find("HangarOverviewSelectedCharacterScreen_Mobile(Clone)") != null);
        }

        /// <summary>
        /// A character whose description has a perk level, bought in the armory.
        /// </summary>
        private static async Task<Character> BoughtUpgradableCharacter(MetaClient client)
        {
            var description = client.PlayerManager.Config().Characters.Values.First(item => item.Progression.PerksProgressions.Count > 0);
            foreach (var price in description.Prices.Values)
                await client.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount));
            var player = await client.PlayerManager.ExecuteCommand(BuyCharacterCommand.Create(description.Id));
            return player.Characters.Single(character => character.Description.Id == description.Id);
        }
    }
}
