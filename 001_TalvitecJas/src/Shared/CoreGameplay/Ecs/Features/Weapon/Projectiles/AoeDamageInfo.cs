/*
 * Carries one area-of-effect damage event as an immutable value: the source id, blast center and
 * surface normal, shoot frame, damage and radius. ScheduleAoeHitResolver builds it for each
 * explosion and passes it by reference to its helpers, and ScheduledAoeScanComponent stores a
 * copy.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    public readonly struct AoeDamageInfo
    {
        public readonly CcgEntityId SourceId;
        public readonly Vector3 Center;
        public readonly Vector3 HitNormal;
        public readonly uint ShootFrame;
        public readonly uint Damage;
        public readonly float Radius;
        public readonly float SqrRadius;

        public AoeDamageInfo(CcgEntityId sourceId, Vector3 center, Vector3 hitNormal, uint shootFrame, uint damage,
            float radius)
        {
            SourceId = sourceId;
            Center = center;
            HitNormal = hitNormal;
            ShootFrame = shootFrame;
            Damage = damage;
            Radius = radius;
            // Precomputed so distance checks can compare squared lengths without a square root; a
            // radius of 3 gives 9.
            SqrRadius = radius * radius;
        }
    }
}
