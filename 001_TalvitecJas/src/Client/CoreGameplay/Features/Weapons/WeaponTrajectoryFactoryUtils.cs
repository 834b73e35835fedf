/*
 * Picks a trajectory factory for a weapon from the settings component its description object
 * carries. It checks parabolic, ballistic, dynamic-height and gravity settings in that order and
 * falls back to the shared direct factory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public static class WeaponTrajectoryFactoryUtils
    {
        public static ITrajectoryFactory ResolveTrajectoryFactory(GameObject weaponDescription)
        { 
            var parabolicTrajectorySettings = weaponDescription.GetComponent<ParabolicTrajectorySettings>();
            // The first match wins, so an object with both parabolic and gravity settings gets a
            // parabolic factory.
            if (parabolicTrajectorySettings != null)
                return new ParabolicTrajectoryFactory(parabolicTrajectorySettings);

            var ballisticTrajectorySettings = weaponDescription.GetComponent<BallisticTrajectorySettings>();
            if (ballisticTrajectorySettings != null)
                return new BallisticTrajectoryFactory(ballisticTrajectorySettings);
            
            var dynamicHeightTrajectorySettings = weaponDescription.GetComponent<DynamicHeightTrajectorySettings>();
            if (dynamicHeightTrajectorySettings != null)
                return new DynamicHeightTrajectoryFactory(dynamicHeightTrajectorySettings);
            
            var gravityTrajectorySettings = weaponDescription.GetComponent<GravityTrajectorySettings>();
            if (gravityTrajectorySettings != null)
                return new GravityTrajectoryFactory(gravityTrajectorySettings);

            // With none of the four settings present, the single DirectTrajectoryFactory instance
            // is returned.
            return DirectTrajectoryFactory.Instance;
        }
    }
}
