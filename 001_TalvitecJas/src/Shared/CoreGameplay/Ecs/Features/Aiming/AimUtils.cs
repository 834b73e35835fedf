/*
 * Returns the world position to aim at on a target. The aim point index in the AimTarget component
 * selects a point from the target's aim point provider. A target without a provider falls back to
 * its own position and logs a warning each time.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public static class AimUtils
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(AimUtils));

        public static Vector3 GetTargetAimPoint(ClientContext context, ClientEntity target,
            AimTargetComponent aimTargetComponent)
        {
            if (target.hasAimPointProvider)
            {
                return target.aimPointProvider.provider.GetAimPoint(aimTargetComponent.aimPointIndex).position;
            }

            Log.Warn("Target without aim point provider:\r\n"
                     + LogUtils.DumpSignificantEntity(context, target));
            return target.position.value;
        }
    }
}
