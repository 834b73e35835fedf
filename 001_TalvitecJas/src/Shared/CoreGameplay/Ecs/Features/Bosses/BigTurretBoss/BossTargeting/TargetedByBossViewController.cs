/*
 * Unity view part that registers itself as the entity's targeted-by-boss view on embed and removes
 * it on detach. SetEnabled switches the serialized VFX object on or off.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    public class TargetedByBossViewController : MonoBehaviour, ITargetedByBossView, IViewControllerPart
    {
        [SerializeField]
        private GameObject vfx;

        public void SetEnabled(bool isEnabled)
        {
            vfx.SetActive(isEnabled);
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddTargetedByBossView(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveTargetedByBossView();
        }
    }
}
