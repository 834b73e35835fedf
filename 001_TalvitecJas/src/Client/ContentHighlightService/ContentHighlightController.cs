/*
 * Holds the client's highlight state as observable properties that other code sets and UI reads.
 * The state covers which lobby tab, quest tab, armory tab, drop-team slot, weapon, character,
 * weapon weight, button, quest, faction or perk should draw attention. Every property is created
 * with TypeDispatchEventMode.ValueChange. Maybe-typed properties can hold no target, while the
 * bool properties are plain on/off flags. The class has no logic, and each property is
 * getter-only, so its instance lasts as long as the controller does.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.ContentHighlightService
{
    public sealed class ContentHighlightController : IContentHighlightController
    {
        public NotifierProperty<Maybe<LobbyMenuTab>> MenuTab { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<QuestTab>> QuestTab { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<Maybe<string>> DropTeamSlot { get; } = new(TypeDispatchEventMode.ValueChange);
        /// <summary>
        /// Points at an empty slot by faction and position, not by an id string.
        /// </summary>
        public NotifierProperty<Maybe<(Faction faction, int position)>> DropTeamEmptySlot { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<Maybe<string>> WeaponId { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> CharacterId { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<WeaponWeight>> WeaponWeight { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<Maybe<string>> UpgradeButtonForItem { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> WeaponSlotForId { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> EquipButtonFor { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<bool> GoToBattleAttention { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<bool> SquadsAttention { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<Maybe<string>> NewQuest { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> ClaimQuest { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> CompletedQuest { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<Maybe<ArmoryTab>> ArmoryTab { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<string>> ArmoryBuyForItem { get; } = new(TypeDispatchEventMode.ValueChange);

        public NotifierProperty<bool> UpgradeLevel { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<Faction>> SelectedFaction { get; } = new(TypeDispatchEventMode.ValueChange);
        public NotifierProperty<Maybe<(string, int)>> PerksHighlight { get; } = new(TypeDispatchEventMode.ValueChange);
    }
}
