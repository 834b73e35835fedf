/*
 * Builds shooting-speed settings with a fixed time between shots. The value is resolved from the
 * weapon's description, level and perk levels through an attribute definition that pairs the
 * TimeBetweenShots attribute with the serialized timeBetweenShots. Prepare creates that definition
 * on first use, so creating settings does not depend on Start having run.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponConstShootingSpeedSettings : MonoBehaviour
    {
        [SerializeField] private float timeBetweenShots = 0.1f;

        private AttributeValueDefinition<float> _timeBetweenShots;

        private bool _prepared;

        private void Start()
        {
            _timeBetweenShots = new AttributeValueDefinition<float>(MetaPredefinedAttributes.Weapon.TimeBetweenShots, timeBetweenShots, value => (float)value.AsDouble());
        }

        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings CreateShootingSpeedSettings(WeaponDescription weaponDescription, int level, System.Collections.Generic.IReadOnlyDictionary<int, int> perksLevels)
        {
            // This call creates the definition if it is missing, so settings can be made before
            // Unity calls Start.
            Prepare();
            
            var currentTimeBetweenShots = UpgradableItemDescriptionTraitLogic.GetActualValue(weaponDescription, level, perksLevels, _timeBetweenShots);

            // The resolved time fills two argument positions, and the other arguments are
            // constants.
            return new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings(_ => 1, 0, 0, 0, currentTimeBetweenShots, currentTimeBetweenShots, false);
        }
        
        private void Prepare()
        {
            if(_prepared) 
                return;
            
            _timeBetweenShots = new AttributeValueDefinition<float>(MetaPredefinedAttributes.Weapon.TimeBetweenShots, timeBetweenShots, value => (float)value.AsDouble());

            _prepared = true;
        }
    }
}
