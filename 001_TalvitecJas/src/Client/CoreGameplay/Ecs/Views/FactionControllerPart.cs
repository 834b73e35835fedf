/*
 * Gives the entity the faction chosen in the inspector while embedded, and removes it when
 * detached.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class FactionControllerPart : MonoBehaviour, IViewControllerPart
    {
        [SerializeField] private FactionType faction;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddFaction(faction);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveFaction();
        }
    }
}
