/*
 * Keeps a TextMeshPro dropdown and a text model with an option list in step, in both directions.
 * CustomInit may first rebuild the dropdown entries from the model. It then selects the entry that
 * matches the current text and listens to dropdown picks and to changes in the model's text and
 * list. A pick writes the chosen entry's text into the model, a text change moves the selection
 * silently, and any list change rebuilds the entries. The _inited flag makes both handlers do
 * nothing before setup finishes and after teardown.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentDropdown : GuiViewComponentBase<ModelComponentDropdown>
    {
        /// <summary>
        /// When true, the entries already set on the dropdown are kept at init; when false, they
        /// are replaced with the model's options.
        /// </summary>
        [SerializeField]
        private bool usePredefinedDropList = true;

        [SerializeField]
        private TMP_Dropdown dropdown;

        private readonly SubscribeAggregator _subscriber = new SubscribeAggregator();

        private bool _inited;

        protected override void CustomInit()
        {
            base.CustomInit();

            if (!usePredefinedDropList)
            {
                RebuildOptions();
            }

            // The selection is set without notify, so init does not call HandleChange and write
            // the same text back into the model.
            dropdown.SetValueWithoutNotify(Model.Options.IndexOf(Model.Text.Value));
            dropdown.onValueChanged.AddListener(HandleChange);

            _subscriber.ListenEvent<string>(Model.Text, HandleTextChanged);
            _subscriber.ListenEvent(Model.Options.OnAddItem, OnItemChanged);
            _subscriber.ListenEvent(Model.Options.OnAddRange, OnItemsChanged);
            _subscriber.ListenEvent(Model.Options.OnRemoveItem, OnItemChanged);
            _subscriber.ListenEvent(Model.Options.OnClear, OnItemsChanged);
            _subscriber.ListenEvent(Model.Options.OnElementChange, OnItemChanged);

            // Set last, so any handler fired while setup is still running is ignored.
            _inited = true;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            dropdown.onValueChanged.RemoveAllListeners();
            _subscriber.Unsubscribe();
            _inited = false;
        }

        /// <summary>
        /// Clears and refills the entries, then selects again by the model text, because positions
        /// in the list may have shifted.
        /// </summary>
        private void RebuildOptions()
        {
            dropdown.ClearOptions();
            dropdown.AddOptions(Model.Options);
            dropdown.SetValueWithoutNotify(Model.Options.IndexOf(Model.Text.Value));
        }

        private void OnItemChanged(object sender, GenericPairEventArgs<int, string> args)
        {
            RebuildOptions();
        }

        private void OnItemsChanged(object sender, GenericEventArg<IEnumerable<string>> args)
        {
            RebuildOptions();
        }

        private void HandleTextChanged(object sender, GenericEventArg<string> args)
        {
            if (!_inited)
            {
                return;
            }

            dropdown.SetValueWithoutNotify(Model.Options.IndexOf(args.Value));
        }

        private void HandleChange(int index)
        {
            if (!_inited)
            {
                return;
            }

            // The text comes from the dropdown's own entries at its current value, not from the
            // model list, which can differ when predefined entries are kept.
            Model.Text.Value = dropdown.options[dropdown.value].text;
        }
    }
}
