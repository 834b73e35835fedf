/*
 * When the view is embedded, attaches the IAbilityGuideline found on this object or its children
 * to the client entity, and removes that component again on detach.
 */
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class AbilityGuidelineRegistrator : MonoBehaviour, IViewControllerPart
    {
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddAbilityGuideline(GetView());
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveAbilityGuideline();
        }

        private IAbilityGuideline GetView()
        {
            // GetComponentInChildren also searches this object itself and returns null when
            // nothing matches, and that null is then passed to AddAbilityGuideline.
            return base.GetComponentInChildren<IAbilityGuideline>();
        }
    }
}
