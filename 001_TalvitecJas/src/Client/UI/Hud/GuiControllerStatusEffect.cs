/*
 * Mirrors the status effects on one entity into a dictionary model, with one entry per DamageKind
 * keyed by its name. On each Sync the entity's effect-state entities are read; for each one an
 * entry is made if needed, its icon is loaded once, and its fill value and stack text are written.
 * Kinds not seen on that pass are removed afterwards. _effects and the model dictionary are
 * changed together, so they hold the same kinds.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState;
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerStatusEffect
    {
        private const string EffectValue = "effectValue";
        private const string EffectIcon = "effectIcon";
        private const string StackAmount = "stackAmount";

        private readonly IResourceContextManager _resourceContextManager;
        private readonly IGroup<ClientEntity> _effectStates;
        private readonly ModelComponentDictionaryComponentsContainer _model;
        /// <summary>
        /// Live entries by damage kind; each one is also in _model under damageKind.ToString().
        /// </summary>
        private readonly Dictionary<DamageKind, ModelsComponentContainer> _effects = new Dictionary<DamageKind, ModelsComponentContainer>();
        /// <summary>
        /// Kinds seen during the current UpdateEffects pass; cleared at the start of every pass.
        /// </summary>
        private readonly HashSet<DamageKind> _damageKinds;
        /// <summary>
        /// Kinds to drop, gathered first so _effects is not changed while it is being enumerated.
        /// </summary>
        private readonly HashSet<DamageKind> _damageKindsToRemove;

        private ModelComponentFloat _effectValue;
        private ModelComponentText _stackAmountValue;

        public GuiControllerStatusEffect(ModelComponentDictionaryComponentsContainer model, ClientContext clientContext, IResourceContextManager resourceContextManager)
        {
            _model = model;
            _resourceContextManager = resourceContextManager;
            _effectStates = clientContext.GetGroup(ClientMatcher.EffectState);
            _damageKinds = new HashSet<DamageKind>();
            _damageKindsToRemove = new HashSet<DamageKind>();
        }

        private void SetEffectValue(DamageKind damageKind, float value, string stackAmount)
        {
            // The icon is set only when an entry is first made; later updates change just the
            // value and the stack text.
            if (!_effects.TryGetValue(damageKind, out var effect))
            {
                effect = CreateEffect(damageKind);
                SetEffectIcon(effect, damageKind);
            }

            ((ModelComponentFloat)effect.ComponentsModels[EffectValue]).Value.Value = value;
            ((ModelComponentText)effect.ComponentsModels[StackAmount]).Text.Value = stackAmount;
        }

        private void SetEffectIcon(ModelsComponentContainer effect, DamageKind damageKind)
        {
            // Loads the status-effect prefab for this kind from "battleResourcesContext", copies
            // its icon into the model, then releases the handle, so only the icon reference is
            // kept.
            var resourceHandle = _resourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeStatusEffectPath(damageKind.ToString()), "battleResourcesContext");
            var viewDescription = resourceHandle.Value.GetComponent<IViewStatusEffectDescription>();
            ((ModelComponentImage)effect.ComponentsModels[EffectIcon]).Img.Value = viewDescription.Icon;
            _resourceContextManager.ReleaseAssetHolder(resourceHandle);
        }

        private ModelsComponentContainer CreateEffect(DamageKind damageKind)
        {
            // Entry layout read back by SetEffectValue: "effectIcon" image, "effectValue" float,
            // "stackAmount" text.
            var effect = new ModelsComponentContainer();
            effect.RegistryComponent<ModelComponentImage>(EffectIcon, new ModelComponentImage());
            _effectValue = effect.RegistryComponent<ModelComponentFloat>(EffectValue, new ModelComponentFloat());
            _stackAmountValue = effect.RegistryComponent<ModelComponentText>(StackAmount, new ModelComponentText());
            _model.Model.Add(damageKind.ToString(), effect);
            _effects.Add(damageKind, effect);
            return effect;
        }

        private void RemoveEffect(DamageKind damageKind)
        {
            var effectId = damageKind.ToString();
            _effects.Remove(damageKind);
            _model.Model.Remove(effectId);
        }

        public void Sync(Contexts contexts, CcgEntityId id)
        {
            UpdateEffects(contexts.client, id);
        }

        private void UpdateEffects(ClientContext clientContext, CcgEntityId id)
        {
            _damageKinds.Clear();
            // When no entity in the client context has an effect state, every entry is cleared
            // without looking up this id.
            if (_effectStates.count == 0)
            {
                ClearAllEffects();
                return;
            }

            var allEffects = clientContext.GetEntitiesWithEffectState(id);
            if (allEffects.Count == 0)
            {
                ClearAllEffects();
                return;
            }

            foreach (var e in allEffects)
            {
                UpdateEffect(e.effectState);
            }

            // Any shown kind not reported this pass has ended on the entity and is queued for
            // removal.
            foreach (var effect in _effects)
            {
                if (!_damageKinds.Contains(effect.Key))
                {
                    _damageKindsToRemove.Add(effect.Key);
                }
            }

            foreach (var damageKind in _damageKindsToRemove)
            {
                RemoveEffect(damageKind);
            }
            _damageKindsToRemove.Clear();
        }

        private void UpdateEffect(EffectStateComponent effectStateComponent)
        {
            _damageKinds.Add(effectStateComponent.damageKind);
            var duration = effectStateComponent.duration;
            var currentTime = effectStateComponent.timeToDestroy;
            // Stack counts of 1 or less show no text; a stack of 3 shows "3".
            var stackAmount = effectStateComponent.stackAmount > 1 ? effectStateComponent.stackAmount.ToString() : string.Empty;
            // Fill is remaining time over total duration; a 6 s effect with 3 s left gives 0.5.
            SetEffectValue(effectStateComponent.damageKind, currentTime / duration, stackAmount);
        }

        private void ClearAllEffects()
        {
            if (_effects.Count == 0)
            {
                return;
            }
            
            // Copied to an array because RemoveEffect changes _effects during the loop.
            var effects = _effects.ToArray();
            foreach (var effect in effects)
            {
                RemoveEffect(effect.Key);
            }
        }
    }
}
