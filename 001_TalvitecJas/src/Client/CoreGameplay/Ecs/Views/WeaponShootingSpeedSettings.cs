/*
 * Inspector-configured source for curve-based shooting speed. CreateShootingSpeedSettings first
 * makes sure the attribute definitions exist. It then resolves each numeric parameter for the
 * given level and perk levels through the weapon description, and packs the results into the
 * shared settings type together with the speed curve.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponShootingSpeedSettings : MonoBehaviour
    {
        /// <summary>
        /// The default curve is flat at 1 between 0 and 1.
        /// </summary>
        [SerializeField]
        private AnimationCurve speedScale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));

        [SerializeField]
        private float timeScalePoints = 5;

        [SerializeField]
        private float timeScalePointsUpSpeed = 1f;

        [SerializeField]
        private float timeScalePointsDownSpeed = 0.5f;

        [SerializeField]
        private float minTimeBetweenShots = 0.01f;

        [SerializeField]
        private float maxTimeBetweenShots = 0.12f;

        /// <summary>
        /// Passed through unchanged; it is not resolved through attributes.
        /// </summary>
        [SerializeField]
        private bool resetSpeedAfterReloading = true;

        /// <summary>
        /// Each definition pairs a meta weapon attribute with the matching inspector value and a
        /// converter to float.
        /// </summary>
        private AttributeValueDefinition<float> _timeScalePoints;
        private AttributeValueDefinition<float> _timeScalePointsUpSpeed;
        private AttributeValueDefinition<float> _timeScalePointsDownSpeed;
        private AttributeValueDefinition<float> _minTimeBetweenShots;
        private AttributeValueDefinition<float> _maxTimeBetweenShots;

        /// <summary>
        /// Set after the first Prepare, so inspector values are captured once and later edits to
        /// these fields are not seen.
        /// </summary>
        private bool _prepared;

        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings CreateShootingSpeedSettings(
            WeaponDescription weaponDescription,
            int level,
            IReadOnlyDictionary<int, int> perksLevels)
        {
            Prepare();
            // The curve's Evaluate method is passed as a delegate bound to this curve instance, so
            // it is evaluated later rather than sampled here.
            return new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings(
                speedScale.Evaluate,
                weaponDescription.GetActualValue(level, perksLevels, _timeScalePoints),
                weaponDescription.GetActualValue(level, perksLevels, _timeScalePointsUpSpeed),
                weaponDescription.GetActualValue(level, perksLevels, _timeScalePointsDownSpeed),
                weaponDescription.GetActualValue(level, perksLevels, _minTimeBetweenShots),
                weaponDescription.GetActualValue(level, perksLevels, _maxTimeBetweenShots),
                resetSpeedAfterReloading);
        }

        private void Prepare()
        {
            if (_prepared)
            {
                return;
            }

            // The converter reads the attribute value as a double and narrows it to float.
            _timeScalePoints = new AttributeValueDefinition<float>(
                MetaPredefinedAttributes.Weapon.TimeScalePoints,
                timeScalePoints,
                value => (float) value.AsDouble());

            _timeScalePointsUpSpeed = new AttributeValueDefinition<float>(
                MetaPredefinedAttributes.Weapon.TimeScalePointsUpSpeed,
                timeScalePointsUpSpeed,
                value => (float) value.AsDouble());

            _timeScalePointsDownSpeed = new AttributeValueDefinition<float>(
                MetaPredefinedAttributes.Weapon.TimeScalePointsDownSpeed,
                timeScalePointsDownSpeed,
                value => (float) value.AsDouble());

            _minTimeBetweenShots = new AttributeValueDefinition<float>(
                MetaPredefinedAttributes.Weapon.MinTimeBetweenShots,
                minTimeBetweenShots,
                value => (float) value.AsDouble());

            _maxTimeBetweenShots = new AttributeValueDefinition<float>(
                MetaPredefinedAttributes.Weapon.MaxTimeBetweenShots,
                maxTimeBetweenShots,
                value => (float) value.AsDouble());

            _prepared = true;
        }
    }
}
