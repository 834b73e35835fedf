/*
 * Highlights a lobby menu tab: the Inspector picks a local MenuTab, OnStart maps it to the
 * matching LobbyMenuTab and stores that in the highlight controller, and OnUpdate succeeds at
 * once.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions { 
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("NavigateTo")]
    [System.Serializable]
    public sealed class MetaTutorNavigateTo : BaseMetaTutorialAction {
        /// <summary>
        /// Unity stores this enum field as its underlying number, so reordering or inserting
        /// members changes which tab saved trees point at.
        /// </summary>
        enum MenuTab {
            MainScreen,
            Hangar,
            Armory,
            Store, 
            ShopsHub,
            AccountProgression,
            Settings,
            Quests
        }
        [SerializeField] MenuTab tab;

        public override void OnStart() {
            base.OnStart();

            // Each case maps by name, not by cast; a stored number outside the eight members
            // reaches the default arm and throws ArgumentOutOfRangeException.
            var lobbyMenuTab = tab switch {
                MenuTab.MainScreen => LobbyMenuTab.MainScreen,
                MenuTab.Hangar => LobbyMenuTab.Hangar,
                MenuTab.Armory => LobbyMenuTab.Armory,
                MenuTab.Store => LobbyMenuTab.Store,
                MenuTab.ShopsHub => LobbyMenuTab.ShopsHub,
                MenuTab.AccountProgression => LobbyMenuTab.AccountProgression,
                MenuTab.Settings => LobbyMenuTab.Settings,
                MenuTab.Quests => LobbyMenuTab.Quests,
                _ => throw new ArgumentOutOfRangeException()
            };

            locator.HighlightController.MenuTab
                .Value = Maybe<LobbyMenuTab>.Some(lobbyMenuTab);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
