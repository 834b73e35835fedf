/*
 * Immutable timings for holding an aim target: activation, deactivation and manual-lock
 * deactivation, passed in that order to AimHoldTargetLogic.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class HoldTargetSettings
    {
        public readonly float ActivationTime;
        public readonly float DeactivationTime;
        public readonly float ManualLockDeactivationTime;

        public HoldTargetSettings(float activationTime, float deactivationTime, float manualLockDeactivationTime)
        {
            ActivationTime = activationTime;
            DeactivationTime = deactivationTime;
            ManualLockDeactivationTime = manualLockDeactivationTime;
        }
    }
}
