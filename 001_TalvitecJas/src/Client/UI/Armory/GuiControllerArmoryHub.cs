/*
 * Connects the armory hub's view model to outside listeners and drives its tab highlights.
 * CustomInit subscribes to the click events of four view-model components: the characters button
 * and three weapon buttons. The weapon buttons all feed the single OnWeaponClicked event, each
 * carrying its own WeaponWeight. CustomInit also looks up one ModelComponentBool per ArmoryTab,
 * and the highlight setters write to those cached entries. CustomUninit clears the cache again.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Weapons;

namespace Talvitec.Jas.Client.UI.Armory
{
    public sealed class GuiControllerArmoryHub : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnCharactersClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventSimpleArg<WeaponWeight>> OnWeaponClicked { get; } = new GameEvent<GameEventSimpleArg<WeaponWeight>>();
        
        private readonly Dictionary<ArmoryTab, ModelComponentBool> _highlights = new Dictionary<ArmoryTab, ModelComponentBool>();

        protected override void CustomInit()
        {
            base.CustomInit();
            
            //Character button
            SubscribeAggregator.Redispatch(ViewModel.Registry<ModelComponentClicked>("characters").OnEvent, OnCharactersClicked);
            
            //Weapons buttons
            SubscribeAggregator.ListenEvent(ViewModel.Registry<ModelComponentClicked>("lightWeapons").OnEvent, (_, _) => OnWeaponClicked?.Dispatch(this, new GameEventSimpleArg<WeaponWeight>(WeaponWeight.Light)));
            // Each lambda ignores its sender and args and sends the same event with a different
            // weight, so listeners tell the buttons apart only by the argument.
            SubscribeAggregator.ListenEvent(ViewModel.Registry<ModelComponentClicked>("mediumWeapons").OnEvent, (_, _) => OnWeaponClicked?.Dispatch(this, new GameEventSimpleArg<WeaponWeight>(WeaponWeight.Medium)));
            SubscribeAggregator.ListenEvent(ViewModel.Registry<ModelComponentClicked>("heavyWeapons").OnEvent, (_, _) => OnWeaponClicked?.Dispatch(this, new GameEventSimpleArg<WeaponWeight>(WeaponWeight.Heavy)));
            
            
            //Кэширование хайлайтов
            foreach (ArmoryTab tab in Enum.GetValues(typeof(ArmoryTab)))
            {
                // The key is the enum member's name plus "Highlight", so every ArmoryTab value
                // needs a matching bool component in the view model.
                _highlights[tab] = ViewModel.Registry<ModelComponentBool>($"{tab}Highlight");
            }
        }
        
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            // After this call, SetHighlight throws KeyNotFoundException until CustomInit fills the
            // cache again, while SetHighlightForAll simply does nothing.
            _highlights.Clear();
        }

        public void SetHighlight(ArmoryTab tab, bool isHighlighted)
        {
            // This relies on CustomInit having cached the tab, and it only writes the bool the
            // view model exposes.
            _highlights[tab].Value.Value = isHighlighted;
        }
        
        public void SetHighlightForAll(bool isHighlighted)
        {
            foreach ((ArmoryTab tab, ModelComponentBool highlight) in _highlights)
            {
                highlight.Value.Value = isHighlighted;
            }
        }
    }
}
