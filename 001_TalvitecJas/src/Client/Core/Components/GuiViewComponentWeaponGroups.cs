/*
 * Shows one pre-placed child view per entry of a keyed model dictionary. Each string key is parsed
 * as an integer index into viewList, and the view in that slot is activated and bound to the
 * entry's model through the view factory. On init every slot is hidden first. The component then
 * subscribes to additions and clears, and replays the entries already present. A clear or an
 * uninit unbinds and hides every bound slot.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentWeaponGroups : GuiViewComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        [SerializeField] private ViewFactoryForComponents viewFactory;

        [SerializeField] private List<GuiComponentedView> viewList;

        private readonly Dictionary<int, GuiComponentedView> _initializedView =
            new Dictionary<int, GuiComponentedView>();

        protected override void CustomInit()
        {
            base.CustomInit();

            // Slots start hidden, so only slots that get a model entry become visible.
            foreach (var componentedView in viewList)
            {
                componentedView.gameObject.SetActive(false);
            }

            Model.Model.OnAddItem.AddSubscription(HandleAddItem);
            Model.Model.OnClear.AddSubscription(HandleClear);

            foreach (var pair in Model.Model)
            {
                AddItem(pair.Key, pair.Value);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Model.OnAddItem.RemoveSubscription(HandleAddItem);
            Model.Model.OnClear.RemoveSubscription(HandleClear);
            RemoveAll();
        }

        private void HandleClear(object sender, GenericEventArg<IDictionary<string, ModelsComponentContainer>> args)
        {
            RemoveAll();
        }

        private void HandleAddItem(object sender, GenericPairEventArgs<string, ModelsComponentContainer> args)
        {
            AddItem(args.Key, args.Value);
        }

        private void AddItem(string key, ModelsComponentContainer model)
        {
            // Keys must be decimal integers, since int.Parse throws on anything else. For example,
            // key "2" selects viewList[2], and an index past the end of the list throws.
            int id = int.Parse(key);
            // Adding the same key twice without a clear in between throws, so a slot is never
            // bound twice.
            if (_initializedView.ContainsKey(id))
                throw new Exception($"{this}. {id} already initialized");

            var view = viewList[id];
            view.gameObject.SetActive(true);
            viewFactory.AddInnerView(view, model);
            _initializedView.Add(id, view);
        }

        private void RemoveAll()
        {
            foreach (var pair in _initializedView)
            {
                viewFactory.RemoveInnerView(pair.Value);
                pair.Value.gameObject.SetActive(false);
            }

            // The dictionary is cleared after the loop, because changing it while enumerating it
            // would throw.
            _initializedView.Clear();
        }
    }
}
