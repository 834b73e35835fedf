/*
 * Flags the entity for the HUD bar that shows HP with shield while this part is attached, clearing
 * the flag when detached.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class HpBarWithShieldControllerPart : MonoBehaviour, IViewControllerPart
    {
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.isHudHpWithShieldBar = true;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.isHudHpWithShieldBar = false;
        }
    }
}
