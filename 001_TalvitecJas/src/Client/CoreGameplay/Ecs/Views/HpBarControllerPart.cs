/*
 * Flags the entity for the common HUD HP bar while this part is attached, clearing the flag on
 * detach.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class HpBarControllerPart : MonoBehaviour, IViewControllerPart
    {
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.isHudCommonHpBar = true;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.isHudCommonHpBar = false;
        }
    }
}
