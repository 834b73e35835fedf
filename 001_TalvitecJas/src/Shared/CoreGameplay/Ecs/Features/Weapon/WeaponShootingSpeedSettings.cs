/*
 * Immutable bundle of shooting-speed tuning values. WeaponShootingSpeedSystem uses TimeScalePoints
 * as the cap on accumulated points and the up and down speeds as per-second rates. It uses
 * ResetSpeedAfterReloading to clear the points while the clip reloads.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
	public class WeaponShootingSpeedSettings
	{
		public readonly Func<float, float> SpeedScale;
		public readonly float TimeScalePoints;
		public readonly float TimeScalePointsUpSpeed;
		public readonly float TimeScalePointsDownSpeed;
		public readonly float MinTimeBetweenShots;
		public readonly float MaxTimeBetweenShots;
		public readonly bool ResetSpeedAfterReloading;

		public WeaponShootingSpeedSettings(
			Func<float, float> speedScale,
			float timeScalePoints,
			float timeScalePointsUpSpeed,
			float timeScalePointsDownSpeed,
			float minTimeBetweenShots,
			float maxTimeBetweenShots,
			bool resetSpeedAfterReloading)
		{
			SpeedScale = speedScale;
			TimeScalePoints = timeScalePoints;
			TimeScalePointsUpSpeed = timeScalePointsUpSpeed;
			TimeScalePointsDownSpeed = timeScalePointsDownSpeed;
			MinTimeBetweenShots = minTimeBetweenShots;
			MaxTimeBetweenShots = maxTimeBetweenShots;
			ResetSpeedAfterReloading = resetSpeedAfterReloading;
		}
	}
}
