/*
 * Connects the view components on this GameObject to the component models in a
 * ModelsComponentContainer, matched by string ID. Init gathers the components once, inits each
 * view whose ID already has a model, and then follows later additions and removals through the
 * container's events. Animation components among the children that belong to this container, and
 * not to a nested one, are inited with the process aggregator. Uninit reverses this and drops the
 * model container, but keeps the gathered components for the next Init.
 */
using System.Collections.Generic;
using System.Text;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentContainer : MonoBehaviour
    {
        /// <summary>
        /// Maps each ID to every IGuiViewComponent on this GameObject with that ID; several
        /// components can share an ID and are then inited with the same model.
        /// </summary>
        private readonly Dictionary<string, List<IGuiViewComponent>> _foundComponents = new Dictionary<string, List<IGuiViewComponent>>();
        private readonly List<IGuiViewAnimationComponent> _foundAnimationComponents = new List<IGuiViewAnimationComponent>();

        /// <summary>
        /// IDs whose view components are currently inited with a model, so Uninit and removal
        /// events know which components to uninit.
        /// </summary>
        private readonly Dictionary<string, List<IGuiViewComponent>> _initedViewComponents = new Dictionary<string, List<IGuiViewComponent>>();

        /// <summary>
        /// Ensures components are gathered only once per object, even across repeated Init calls.
        /// </summary>
        private bool _getComponentCompleted;
        private ModelsComponentContainer _modelsComponentContainer;
        private IProcessAggregator _processAggregator;

        public ModelsComponentContainer Model => _modelsComponentContainer;

        public void Init(ModelsComponentContainer modelsComponentContainer, IProcessAggregator processAggregator)
        {
            _processAggregator = processAggregator;
            // The aggregator is stored first because TryAddComponent passes it on. Gathering has
            // to run before the model loop below, which looks IDs up in _foundComponents.
            TryGetComponents();
            _modelsComponentContainer = modelsComponentContainer;
            _modelsComponentContainer.ComponentsModels.OnAddItem.AddSubscription(HandleAddComponent);
            _modelsComponentContainer.ComponentsModels.OnRemoveItem.AddSubscription(HandleRemoveComponent);

            // Models already present are bound here; those added later arrive through
            // HandleAddComponent.
            foreach (var c in modelsComponentContainer.ComponentsModels)
            {
                TryAddComponent(c.Key, c.Value);
            }
            
            foreach (var c in _foundAnimationComponents)
            {
                c.Init(processAggregator);
            }
        }

        public void Uninit()
        {
            foreach (var c in _initedViewComponents)
            {
                foreach(var cc in c.Value)
                {
                    cc.Uninit();
                }
            }
            foreach (var c in _foundAnimationComponents)
            {
                c.Uninit();
            }

            _modelsComponentContainer.ComponentsModels.OnAddItem.RemoveSubscription(HandleAddComponent);
            _modelsComponentContainer.ComponentsModels.OnRemoveItem.RemoveSubscription(HandleRemoveComponent);
            // Clearing lets a later Init add the same IDs again, since Dictionary.Add throws on a
            // duplicate key.
            _initedViewComponents.Clear();
            _modelsComponentContainer = null;
        }

        [ContextMenu("Print model")]
        private void PrintModel()
        {
            StringBuilder str = new StringBuilder();
            foreach (var c in _modelsComponentContainer.ComponentsModels)
            {
                str.AppendLine($"{c.Key}:{c.Value}");
            }
            Debug.Log(str);
        }

        private void TryGetComponents()
        {
            if (_getComponentCompleted)
            {
                return;
            }

            _getComponentCompleted = true;
            // Only this GameObject is searched, not its children.
            var components = GetComponents<IGuiViewComponent>();
            _foundComponents.Clear();
            foreach (var c in components)
            {
                if (!_foundComponents.ContainsKey(c.ID))
                {
                    _foundComponents.Add(c.ID, new List<IGuiViewComponent>());
                }

                _foundComponents[c.ID].Add(c);
            }
            
            FillOwnChildren();
        }

        private void HandleRemoveComponent(object sender, GenericPairEventArgs<string, ModelComponentBase> args)
        {
            // Removing an ID that was never inited does nothing.
            if (_initedViewComponents.TryGetValue(args.Key, out var removeComponents))
            {
                foreach (var c in removeComponents)
                {
                    c.Uninit();
                }

                _initedViewComponents.Remove(args.Key);
            }
        }

        private void HandleAddComponent(object sender, GenericPairEventArgs<string, ModelComponentBase> args)
        {
            TryAddComponent(args.Key, args.Value);
        }
        
        /// <summary>
        /// Static scratch list shared by all containers. It is used only inside FillOwnChildren and
        /// is emptied again before that method returns.
        /// </summary>
        private static List<IGuiViewAnimationComponent> _cachedComponentsList =
            new List<IGuiViewAnimationComponent>();

        private void TryAddComponent(string id, ModelComponentBase model)
        {
            // An ID with a model but no matching component is skipped silently. Adding an ID that
            // is already inited, without removing it first, makes Add throw an ArgumentException.
            if (_foundComponents.TryGetValue(id, out var addComponents))
            {
                foreach (var add in addComponents)
                {
                    add.Init(model, _processAggregator);
                }

                _initedViewComponents.Add(id, addComponents);
            }
        }
        
        private void FillOwnChildren()
        {
            _cachedComponentsList.Clear();
            // The true argument includes inactive children, so animations on hidden objects are
            // inited too.
            foreach (var c in GetComponentsInChildren<IGuiViewAnimationComponent>(true))
            {
                var mono = c as MonoBehaviour;
                var index = mono.transform;
                // Example: an animation component under a nested container resolves to that inner
                // container and is skipped here, so each container inits only its own.
                if (GetParentContainer(index) != this)
                {
                    continue;
                }
                _cachedComponentsList.Add(c);
            }
            _foundAnimationComponents.Clear();
            _foundAnimationComponents.AddRange(_cachedComponentsList);
            _cachedComponentsList.Clear();
        }

        /// <summary>
        /// Walks up from the target itself and returns the first container found. Every candidate
        /// lies under this object, so the walk reaches this container at the latest.
        /// </summary>
        private GuiViewComponentContainer GetParentContainer(Transform target)
        {
            var t = target.GetComponent<GuiViewComponentContainer>();
            if (t == null)
            {
                var p = target.transform.parent;
                return GetParentContainer(p);
            }
            return t;
        }
    }
}
