/*
 * Immutable burst settings: shots per burst and the delay between them.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponBurstModeDescription
    {
        /// <summary>
        /// Counts the first shot too, so a size of 3 means two more shots follow it.
        /// </summary>
        public readonly uint BurstSize;
        public readonly float BurstShotDelay;

        public WeaponBurstModeDescription(uint burstSize, float burstShotDelay)
        {
            BurstSize = burstSize;
            BurstShotDelay = burstShotDelay;
        }
    }
}
