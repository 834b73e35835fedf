/*
 * Builds one model container per weapon and adds it to the shared dictionary model. Per-weapon
 * dictionaries, keyed by weapon id, hold each weapon's components so later calls can reach them
 * directly. CreateItem must run once for an id before UpdateWeapon or TriggerAnimation are used
 * with that id. UpdateWeapon pushes ammo, reload state, the enabled flag and the reload countdown
 * into the components, and fires the weapon's animation when a reload ends. Click events toggle a
 * per-weapon flag that callers read and clear through GetWeaponClickedAndReset.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.HudWeaponGroup
{
    public class GuiControllerComponentWeaponsContainer : GuiControllerComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// These are the component keys inside each weapon container. Renaming one changes the key
        /// under which that component is registered.
        /// </summary>
        private const string Ammo = "ammo";
        private const string Icon = "icon";
        private const string AmmoProgress = "ammoProgress";
        private const string ReloadTime = "reloadTime";
        private const string State = "state";
        private const string Enabled = "enabled";
        private const string WeaponClicked = "weaponClicked";

        private readonly Dictionary<uint, ModelComponentText> _ammoDictionary = new();
        private readonly Dictionary<uint, ModelComponentFloat> _ammoProgressDictionary = new();
        /// <summary>
        /// Pairs the last reload time written with its text component, so the text is rewritten
        /// only when the integer value changes.
        /// </summary>
        private readonly Dictionary<uint, KeyValuePair<int, ModelComponentText>> _reloadTimeDictionary = new();
        private readonly Dictionary<uint, ModelComponentBool> _stateDictionary = new();
        private readonly Dictionary<uint, ModelComponentBool> _enabledDictionary = new();
        /// <summary>
        /// Click flag per weapon. Click events toggle it, and GetWeaponClickedAndReset clears it.
        /// </summary>
        private readonly Dictionary<uint, bool> _wasClickedState = new();
        private readonly Dictionary<uint, ModelComponentEvent<GameEventArgs>> _animations = new();

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        /// <summary>
        /// The state dictionary gets an entry for each weapon passed to CreateItem, so its keys
        /// list the created weapon ids.
        /// </summary>
        public IReadOnlyCollection<uint> Ids => _stateDictionary.Keys;

        /// <summary>
        /// Next key for the shared dictionary model. Weapons are stored under "0", "1", "2"… in
        /// creation order rather than under their id.
        /// </summary>
        private int _counter;

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Drops the click listeners added in CreateItem.
            _subscribeAggregator.Unsubscribe();
        }

        public void CreateItem(uint id, Sprite sprite, int ammo)
        {
            var weaponContainer = new ModelsComponentContainer();
            var ammoComponent = weaponContainer.RegistryComponent(Ammo, new ModelComponentText());
            var reloadTimeComponent = weaponContainer.RegistryComponent(ReloadTime, new ModelComponentText());
            var icon = weaponContainer.RegistryComponent(Icon, new ModelComponentImage());
            var ammoProgress = weaponContainer.RegistryComponent(AmmoProgress, new ModelComponentFloat());
            var state = weaponContainer.RegistryComponent(State, new ModelComponentBool());
            var enabled = weaponContainer.RegistryComponent(Enabled, new ModelComponentBool());
            var weaponClick = weaponContainer.RegistryComponent(WeaponClicked, new ModelComponentClicked());
            
            // A click toggles the flag rather than setting it, so two clicks before a read leave
            // it false.
            _subscribeAggregator.ListenEvent(weaponClick.OnEvent, (_, _) =>
            {
                if(_wasClickedState.TryGetValue(id, out var wasClicked))
                    _wasClickedState[id] = !wasClicked;
            });
            
            ammoComponent.Text.Value = ammo.ToString();
            icon.Img.Value = sprite;
            ammoProgress.Value.Value = 0f;

            // Add throws on a duplicate id, so CreateItem must not run twice for the same weapon;
            // ContainsWeapon can be checked first.
            _ammoDictionary.Add(id, ammoComponent);
            _ammoProgressDictionary.Add(id, ammoProgress);
            _reloadTimeDictionary.Add(id, new KeyValuePair<int, ModelComponentText>(0, reloadTimeComponent));
            _stateDictionary.Add(id, state);
            _enabledDictionary.Add(id, enabled);
            _wasClickedState.Add(id, false);
            // The animation event is obtained with Registry under "animation" rather than created
            // and registered here like the other components.
            _animations.Add(id, weaponContainer.Registry<ModelComponentEvent<GameEventArgs>>("animation"));
            
            Model.Model.Add(_counter.ToString(), weaponContainer);
            _counter++;
        }

        public bool ContainsWeapon(uint id)
        {
            return _ammoDictionary.ContainsKey(id);
        }

        /// <summary>
        /// Returns false for unknown ids. For known ids it returns the current flag and clears it,
        /// so a set flag is reported once.
        /// </summary>
        public bool GetWeaponClickedAndReset(uint id)
        {
            if (!_wasClickedState.TryGetValue(id, out var state))
                state = false;
            else
                _wasClickedState[id] = false;
            return state;
        }

        public void UpdateWeapon(uint id, bool isReloading, bool enabled, int ammo, float ammoProgress, int reloadTime)
        {
            _ammoDictionary[id].Text.Value = ammo.ToString();
            _ammoProgressDictionary[id].Value.Value = ammoProgress;
            
            var state = _stateDictionary[id];
            // The animation fires only on the switch from reloading to not reloading: the stored
            // state is true and the new value is false. Repeated idle updates fire nothing.
            if (state.Value.Value && !isReloading)
                TriggerAnimation(id);
            state.Value.Value = isReloading;
            
            _enabledDictionary[id].Value.Value = enabled;

            // The reload text is touched only while reloading, so when idle the stored value and
            // its text keep the last countdown.
            if (!isReloading) return;

            var reloadTimeComponent = _reloadTimeDictionary[id];
            // Skips the write when the value is unchanged, e.g. 3 then 3 again writes once. The
            // stored pair starts at 0, so a first reload time of 0 is never written.
            if (reloadTimeComponent.Key == reloadTime) return;

            // KeyValuePair is immutable, so a new pair replaces the old entry.
            _reloadTimeDictionary[id] = new KeyValuePair<int, ModelComponentText>(reloadTime, reloadTimeComponent.Value);
            reloadTimeComponent.Value.Text.Value = reloadTime.ToString();
        }

        /// <summary>
        /// Throws for an id never passed to CreateItem.
        /// </summary>
        public void TriggerAnimation(uint slot)
        {
            _animations[slot].OnEvent.Dispatch(this, null);
        }
    }
}
