/*
 * Controls a lobby dialog warning that not every loadout slot is filled, with buttons leading to
 * the slots or to battle. CustomInit binds the title and description texts with default localized
 * strings and re-raises the two button clicks as OnClickToSlots and OnClickToBattle. The caller
 * then picks one of the two states with a setup method; the properties it sets record which slot
 * is missing for whoever handles the clicks.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.UI.NonAllSlotsAssigned
{
    /// <remarks>
    /// Valid states:
    ///     * Empty Character slot,
    ///     * Character with empty weapon slot.
    /// </remarks>
    public class GuiControllerNonAllSlotsAssignedDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentText _title;
        private ModelComponentText _description;
        public SlotNumber CharacterSlot { get; private set; }
        public SlotNumber WeaponSlot { get; private set; }
        public bool EmptyWeaponState { get; private set; }

        public GameEvent<GameEventArgs> OnClickToSlots { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickToBattle { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();

            _title = ViewModel.Text("title");
            _description = ViewModel.Text("description");

            // Defaults only; a caller may replace them afterwards with SetTitleKey or
            // SetDescriptionKey, which translate the key before display.
            SetTitleKey("lobby_non_all_slots_assigned_dialog_title");
            SetDescriptionKey("lobby_not_all_slots_assigned_dialog_description");

            var mSet = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var mButtonGoToSlots = mSet.RegistryComponent<GuiComponentButton>("buttonGoToSlots", new GuiComponentButton());
            var mButtonGoToBattle = mSet.RegistryComponent<GuiComponentButton>("buttonGoToBattle", new GuiComponentButton());

            SubscribeAggregator.Redispatch(mButtonGoToSlots.OnClick, OnClickToSlots);
            SubscribeAggregator.Redispatch(mButtonGoToBattle.OnClick, OnClickToBattle);
        }

        public void SetupEmptyCharacterSlot(SlotNumber slotNumber)
        {
            // Character-slot state: WeaponSlot is cleared to null so a value left by an earlier
            // weapon setup does not linger.
            EmptyWeaponState = false;
            CharacterSlot = slotNumber;
            WeaponSlot = null;
        }

        public void SetTitleKey(string locKey)
        {
            _title.Text.Value = localization.GetTranslate(locKey);
        }

        public void SetDescriptionKey(string locKey)
        {
            _description.Text.Value = localization.GetTranslate(locKey);
        }

        public void SetupEmptyWeaponSlotOnCharacter(SlotNumber characterSlot, SlotNumber emptyWeaponSlot)
        {
            // Weapon state: both slots are recorded and EmptyWeaponState becomes true.
            CharacterSlot = characterSlot;
            WeaponSlot = emptyWeaponSlot;
            EmptyWeaponState = true;
        }
    }
}
