/*
 * Scene sub-view that registers itself as a warning zone on a new client entity when embedded and
 * destroys that entity on detach. IsInside tests a point against the collider's axis-aligned world
 * bounds and returns false while the object is inactive or disabled.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone
{
    [RequireComponent(typeof(Collider))]
    public class WarningZoneMonoBeh : MonoBehaviour, IWarningZone, ISceneSubView
    {
        private Collider _collider;
        private ClientEntity _entity;
        
        private Collider Collider => _collider ?? (_collider = GetComponent<Collider>());

        public bool IsInside(Vector3 pos)
        {
            if (isActiveAndEnabled)
            {
                return Collider.bounds.Contains(pos);
            }

            return false;
        }

        public void Embed(Contexts context)
        {
            _entity = context.client.CreateEntity();
            _entity.AddWarningZone(this);
        }

        public void Detach()
        {
            _entity?.Destroy();
            _entity = null;
        }
    }
}
