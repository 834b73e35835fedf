/*
 * Exposes observable highlight state for the lobby UI, naming which menu, quest or armory tab,
 * team slot, weapon, character, button, quest, faction or perk tier should draw attention.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.ContentHighlightService
{
    public interface IContentHighlightController
    {
        /// <summary>
        /// Most properties wrap a Maybe, so they can hold no target at all; the bool properties are
        /// plain on/off markers.
        /// </summary>
        NotifierProperty<Maybe<LobbyMenuTab>> MenuTab { get; }
        NotifierProperty<Maybe<QuestTab>> QuestTab { get; }
        NotifierProperty<Maybe<string>> DropTeamSlot { get; }
        /// <summary>
        /// An empty slot is named by a faction and position pair instead of a string id.
        /// </summary>
        NotifierProperty<Maybe<(Faction faction, int position)>> DropTeamEmptySlot { get;}
        NotifierProperty<Maybe<string>> WeaponId { get; }
        NotifierProperty<Maybe<string>> CharacterId { get; }
        NotifierProperty<Maybe<WeaponWeight>> WeaponWeight { get; }
        NotifierProperty<Maybe<string>> WeaponSlotForId { get; }
        NotifierProperty<Maybe<string>> EquipButtonFor { get; }
        NotifierProperty<Maybe<string>> UpgradeButtonForItem { get; }
        NotifierProperty<bool> GoToBattleAttention { get; }
        NotifierProperty<bool> SquadsAttention { get; }
        NotifierProperty<Maybe<string>> NewQuest { get; }
        NotifierProperty<Maybe<string>> ClaimQuest { get; }
        NotifierProperty<Maybe<string>> CompletedQuest { get; }
        NotifierProperty<Maybe<ArmoryTab>> ArmoryTab { get; }
        NotifierProperty<Maybe<string>> ArmoryBuyForItem { get; }
        NotifierProperty<bool> UpgradeLevel { get; }
        NotifierProperty<Maybe<Faction>> SelectedFaction { get; }
        /// <summary>
        /// A perk highlight pairs a perk id with a tier.
        /// </summary>
        public NotifierProperty<Maybe<(string perkId, int tier)>> PerksHighlight { get; }
    }
}
