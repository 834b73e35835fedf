/*
 * Sets the entity's isHudShieldHpBar flag while this view part is embedded and clears it again on
 * detach.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class ShieldHpBarControllerPart : MonoBehaviour, IViewControllerPart
    {
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.isHudShieldHpBar = true;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.isHudShieldHpBar = false;
        }
    }
}
