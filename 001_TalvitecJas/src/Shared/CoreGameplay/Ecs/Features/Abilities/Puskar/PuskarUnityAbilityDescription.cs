/*
 * Designer-facing description of the Puskar ability. EnrichMetaData copies the inspector values
 * into a Puskar component on a metadata entity and returns that component type. For values that
 * may be typed as percents it first rescales them to fractions. The class also acts as a view
 * controller that stores the entity, contexts and locator it is given and keeps its own IsActive
 * flag. In the editor it draws the damage zone as three circles.
 */
using System;
using Entitas;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using static Talvitec.Jas.Client.VFX.ViewVariantSettingsExtensions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class PuskarUnityAbilityDescription : UnityAbilityBase, IViewController, IAbilitySerializationV2
    {
        [SerializeField] private float duration = 5.0f;
        [SerializeField] private float cooldown = 15.0f;

        [Header("Self damage")]
        [SerializeField] private float selfDamageTickTime;
        [SerializeField] private uint selfDamageAmountPerTick;
        
        [Header("Damage zone")]
        [SerializeField] public Transform damageZonePivot;
        [SerializeField] private float damageZoneHeight = 4f;
        [SerializeField] private float damageZoneRadius = 75f;
        [SerializeField] private float damageZoneRadiusSpeed = 50f;
        [SerializeField] private float damageZoneDamage = 5000;
        
        /// <summary>
        /// speedFactor and minHealthPercent may be entered as a fraction or a percent;
        /// EnrichMetaData converts percents to fractions.
        /// </summary>
        [Header("Move debuff")]
        [SerializeField] private float speedFactor = .8f;
        
        [Header("Health barrier")]
        [SerializeField] private float minHealthPercent = .3f;
        
        [Header("Vampiring")]
        [SerializeField] private float vampiringFactor = 1;
        
        [SerializeField] private ViewVariantSettings vfxPrefab;

        public override AbilityId AbilityId => Abilities.Puskar;
        public override IAbilityBehaviour Behaviour => PuskarAbilityBehaviour.Instance;
        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;
        public Transform Transform => transform;
        public ClientEntity Entity { get; private set; }
        public Contexts Contexts { get; private set; }
        public HierarchyLocator HierarchyLocator { get; private set; }
        public bool IsActive { get; private set; }

        /// <summary>
        /// Only stores references and resets IsActive; this method shows and creates nothing.
        /// </summary>
        public void InitializeView(HierarchyLocator locator, Contexts contexts, ClientEntity entity)
        {
            Entity = entity;
            Contexts = contexts;
            HierarchyLocator = locator;
            IsActive = false;
        }

        public void DestroyView()
        {
            Destroy(this.gameObject);
        }
        
        /// <summary>
        /// Only the flag changes; a repeated state returns early.
        /// </summary>
        public void SetActive(bool state)
        {
            if (IsActive == state)
                return;

            IsActive = state;
        }

        public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            // Arguments follow AddPuskarAbility's order, not field order. For speedFactor and
            // minHealthPercent, values up to 1 are taken as fractions and larger ones as percents:
            // 0.8 stays 0.8, 80 becomes 0.8. The vfx field receives the string returned by
            // GetAssetVariant.
            metaDataHolder.AddPuskarAbility(
                duration,
                cooldown,
                selfDamageTickTime,
                selfDamageAmountPerTick,
                damageZoneHeight,
                damageZoneRadius,
                damageZoneRadiusSpeed,
                damageZoneDamage,
                speedFactor <= 1 ? speedFactor : speedFactor / 100f,
                minHealthPercent <= 1 ? minHealthPercent : minHealthPercent / 100f,
                vampiringFactor,
                vfxPrefab.GetAssetVariant());
            
            // Tells the caller which component type was added to the metadata entity.
            return Maybe.Some(typeof(PuskarAbilityComponent));
        }
        
        private void OnDrawGizmos()
        {
            Transform tr = transform;
            // Uses the damage zone pivot as the zone base when it is assigned, otherwise this
            // object's position.
            Vector3 pos = damageZonePivot != null ? damageZonePivot.position : tr.position;
            Vector3 fwd = tr.forward; 
            
            DrawDamageZone(pos, fwd, damageZoneRadius, damageZoneHeight, Color.green);
        }
        
        /// <summary>
        /// Draws rings at the base, at half height and at full height; both radii are equal, so
        /// each ring is a circle of the zone radius.
        /// </summary>
        private static void DrawDamageZone(Vector3 pos, Vector3 fwd, float radius, float height, Color color)
        {
            DebugUtils.DrawEllipseGizmo(pos, fwd, Vector3.up, radius, radius, 20, color);
            DebugUtils.DrawEllipseGizmo(pos + Vector3.up * (height / 2), fwd, Vector3.up, radius, radius, 20, color);
            DebugUtils.DrawEllipseGizmo(pos + Vector3.up * height, fwd, Vector3.up, radius, radius, 20, color);
        }
    }
}
