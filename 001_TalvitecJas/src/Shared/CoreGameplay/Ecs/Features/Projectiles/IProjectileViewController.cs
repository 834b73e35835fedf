/*
 * Projectile view control that sets the view's position and can also change its orientation.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles {
    public interface IProjectileViewController : IViewController {
        void SetPosition(Vector3 newPosition, bool changeOrientation);
    }
}
