/*
 * Unity-side configuration of the turret-drop ability, edited in the inspector. The
 * DropItemTurretAbilitySettings getter refills a single reused settings object from the serialized
 * fields, turning each non-null weapon prefab into a name and default-damage pair. EnrichMetaData
 * serializes those settings through DropItemTurretAbilityAssetFactory and attaches the bytes to a
 * client entity as a DropItemTurretAbilitySettingsComponent. OnValidate logs errors for missing or
 * non-weapon entries, a missing model, or a model with fewer weapon slots than valid weapons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public class DropItemTurretAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
    {
        [SerializeField] private GameObject model;
        [SerializeField] private GameObject[] weapons;
        [SerializeField] private uint hitPoints;
        [SerializeField] private float lifeTime;
        [SerializeField] private float forwardDist;
        [SerializeField] private float minForwardDist;
        [SerializeField] private float maxHeight;
        [SerializeField] private float downDist;
        [SerializeField] private float spawnDelay;

        /// <summary>
        /// Every read of DropItemTurretAbilitySettings overwrites this single object, so a caller
        /// holding an earlier result sees the later values.
        /// </summary>
        private readonly ReusableDropItemTurretAbilitySettings
            _reusable = new ReusableDropItemTurretAbilitySettings();

        public override AbilityId AbilityId => Abilities.DropItemTurret;
        public override IAbilityBehaviour Behaviour => DropItemTurretAbilityBehavior.Instance;
        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe.Some((IAbilityAssetFactory) DropItemTurretAbilityAssetFactory.Instance);
        public override IAbilitySettings AbilitySettings => DropItemTurretAbilitySettings;
        public override bool IsMountable => true;

        public IDropItemTurretAbilitySettings DropItemTurretAbilitySettings
        {
            get
            {
                _reusable.HitPoints  = hitPoints;
                // Null entries are dropped, so a weapon's index here can differ from its inspector
                // index. Prepare runs before Damage.DefaultValue is read and cast to uint.
                _reusable.Weapons    = weapons
                    .Where(a => a != null)
                    .Select(a =>
                    {
                        var description = a.GetComponent<IWeaponDescription>();
                        description.Prepare();
                        return new AbilityWeapon(a.name, (uint) description.Damage.DefaultValue);
                    })
                    .ToArray();
                // The model's GameObject name becomes the asset name.
                _reusable.AssetName   = model.name;
                _reusable.LifeTime           = lifeTime;
                _reusable.ForwardDist        = forwardDist;
                _reusable.MinForwardDist     = minForwardDist;
                _reusable.MaxHeight          = maxHeight;
                _reusable.DownDist           = downDist;
                _reusable.CanBeAttackedByAlly = true;
                _reusable.SpawnDelay         = spawnDelay;
                return _reusable;
            }
        }

        public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            // Each call creates a new list, so the component added below owns its bytes.
            var buffer = new List<byte>();
            DropItemTurretAbilityAssetFactory.Instance.SerializeForServer(DropItemTurretAbilitySettings, buffer);

            metaDataHolder.AddDropItemTurretAbilitySettings(buffer);
            return Maybe<Type>.Some(typeof(DropItemTurretAbilitySettingsComponent));
        }

        private void OnValidate()
        {
            var weaponsCount = 0;
            // Only entries that pass both checks are counted, and that count is what gets compared
            // against the model's slots.
            for (var i = 0; i < weapons.Length; i++)
            {
                var weapon = weapons[i];
                if (weapon == null)
                {
                    UnityEngine.Debug.LogError($"{gameObject.name} does not have weapon at index #{i}");
                    continue;
                }

                if (weapon.GetComponent<IWeaponDescription>() == null)
                {
                    UnityEngine.Debug.LogError($"{gameObject.name} object at index #{i} is not a weapon");
                    continue;
                }

                weaponsCount++;
            }

            if (model == null)
            {
                UnityEngine.Debug.LogError($"{gameObject.name} does not have a valid model");
                // Returns early because the slot check below needs a model.
                return;
            }

            // Example: three valid weapons on a model with two WeaponSlotComponent instances logs
            // this error. Having more slots than weapons is accepted.
            if (model.GetComponents<WeaponSlotComponent>().Length < weaponsCount)
            {
                UnityEngine.Debug.LogError(gameObject.name + "/" + model.name + " does not have enough slots for configured weapons");
            }
        }
    }
}
