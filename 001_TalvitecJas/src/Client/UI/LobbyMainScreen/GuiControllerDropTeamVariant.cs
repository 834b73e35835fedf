/*
 * Drives the view model of one drop-team card. The constructor registers named components in a
 * ModelsComponentContainer: name and description texts, two slot dictionaries, a click button,
 * selection and description flags, and one icon flag for each of three factions. The setters only
 * write values into those components. A click on the "button" component is raised again as OnClick
 * with the card's current Faction, so until SetFaction runs the enum's default value is sent.
 * Robot and empty-slot entries are rebuilt from scratch on each call, and Uninit removes the
 * button handler that the constructor attached.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerDropTeamVariant
    {
        private readonly ModelComponentClicked _buttonComponent;
        private readonly ModelComponentText _dropTeamName;
        private readonly ModelComponentText _dropTeamDescription;
        private readonly ModelComponentDictionaryComponentsContainer _robots;
        private readonly ModelComponentDictionaryComponentsContainer _emptySlots;
        private readonly ModelComponentBool _isSelectedComponent;
        private readonly ModelComponentBool _showDescription;

        /// <summary>
        /// Maps each faction that has an icon to its on/off flag; SetFaction walks this map so that
        /// at most one flag is true.
        /// </summary>
        private readonly Dictionary<Faction, ModelComponentBool> _factionActiveComponents = new Dictionary<Faction, ModelComponentBool>();

        public readonly ModelsComponentContainer Model;

        public readonly GameEvent<GameEventSimpleArg<Faction>> OnClick = new GameEvent<GameEventSimpleArg<Faction>>();
        public Faction Faction { get; private set; }

        /// <summary>
        /// The parameterless form builds the card on a new, empty container of its own.
        /// </summary>
        public GuiControllerDropTeamVariant()
            : this(new ModelsComponentContainer())
        {
        }

        /// <summary>
        /// Uses the given container as Model, so a parent can pass in a sub-container it has
        /// already registered and let this card fill it.
        /// </summary>
        public GuiControllerDropTeamVariant(ModelsComponentContainer model)
        {
            Model = model;
            _dropTeamName = Model.Registry<ModelComponentText>("dropTeamName");
            _dropTeamDescription = Model.Registry<ModelComponentText>("dropTeamDescription");
            _robots = Model.Registry<ModelComponentDictionaryComponentsContainer>("robots");
            _emptySlots = Model.Registry<ModelComponentDictionaryComponentsContainer>("emptySlots");
            _buttonComponent = Model.Registry<ModelComponentClicked>("button");
            _isSelectedComponent = Model.Registry<ModelComponentBool>("isSelected");
            _showDescription = Model.Registry<ModelComponentBool>("showDescription");
            _factionActiveComponents.Add(Faction.Bastion, Model.RegistryComponent("bastionIconActive", new ModelComponentBool()));
            _factionActiveComponents.Add(Faction.Hermit, Model.RegistryComponent("hermitIconActive", new ModelComponentBool()));
            _factionActiveComponents.Add(Faction.Empyreal, Model.RegistryComponent("empIconActive", new ModelComponentBool()));
            
            // Undone by the RemoveSubscription in Uninit.
            _buttonComponent.OnEvent.AddSubscription(HandleClick);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            OnClick.Dispatch(this, new GameEventSimpleArg<Faction>(Faction));
        }

        public void Uninit()
        {
            _buttonComponent.OnEvent.RemoveSubscription(HandleClick);
        }

        public void SetName(string name)
        {
            _dropTeamName.Text.Value = name;
        }

        public void SetDescription(string description)
        {
            _dropTeamDescription.Text.Value = description;
        }

        public void SetSelected(bool isSelected)
        {
            _isSelectedComponent.Value.Value = isSelected;
        }

        public void ShowDescription(bool isVisible)
        {
            _showDescription.Value.Value = isVisible;
        }

        /// <summary>
        /// Clears the robots dictionary and adds one container per list entry, keyed "0", "1", … by
        /// position. Three robots give keys "0" to "2", and any entries left from an earlier call
        /// are gone. The list is only read; none of its items are kept.
        /// </summary>
        public void SetRobots(List<RobotInfo> images)
        {
            _robots.Model.Clear();
            for (var i = 0; i < images.Count; i++)
            {
                var robotInfo = images[i];
                var container = new ModelsComponentContainer();
                var robotIconComponent = container.RegistryComponent("icon", new ModelComponentImage());
                robotIconComponent.Img.Value = robotInfo.sprite;
                // The view flag is named isPremium, but its value comes from RobotInfo.isRented.
                container.Bool("isPremium").Value.Value = robotInfo.isRented;
                // nameof yields the key "isLocked", the same key that AddEmptySlots writes.
                container.Bool(nameof(robotInfo.isLocked)).Value.Value = robotInfo.isLocked;
                _robots.Model.Add(i.ToString(), container);
            }
        }

        /// <summary>
        /// Replaces the empty-slot entries rather than appending to them: the dictionary is cleared
        /// and refilled with count blank containers keyed "0" upward. A count of zero leaves it
        /// empty.
        /// </summary>
        public void AddEmptySlots(uint count)
        {
            _emptySlots.Model.Clear();
            for (int i = 0; i < count; i++)
            {
                var container = new ModelsComponentContainer();
                _emptySlots.Model.Add(i.ToString(), container);
                // Both flags are set to false, under the same keys a robot entry carries.
                container.Bool("isPremium").Value.Value = false;
                container.Bool(nameof(RobotInfo.isLocked)).Value.Value = false;
            }
        }

        /// <summary>
        /// Stores the faction for later OnClick dispatches, sets its icon flag to true and sets the
        /// other two to false. A faction other than Bastion, Hermit or Empyreal leaves all three
        /// flags false.
        /// </summary>
        public void SetFaction(Faction faction)
        {
            Faction = faction;
            foreach (var activeComponent in _factionActiveComponents)
            {
                activeComponent.Value.Value.Value = faction == activeComponent.Key;
            }
        }

        /// <summary>
        /// Plain data for one robot slot, read by SetRobots.
        /// </summary>
        public sealed class RobotInfo
        {
            public Sprite sprite;
            public bool isRented;
            public bool isLocked;
        }
    }
}
