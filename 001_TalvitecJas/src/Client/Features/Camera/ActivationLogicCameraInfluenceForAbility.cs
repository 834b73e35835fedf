/*
 * Unity component that lets a character run camera influence behaviours when one of its abilities
 * starts. EmbedToEntity stores the component on the client entity, where CameraInfluenceSystem
 * reads its ability slot and self-effect flag before calling Enter. DetachFromEntity removes it
 * from the entity.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class ActivationLogicCameraInfluenceForAbility : MonoBehaviour, IActivationLogicCameraInfluenceForAbility, IViewControllerPart
    {
        [SerializeField] private int abilitySlot;
        [SerializeField] private bool selfEffect = true;
        [SerializeField] private List<InfluenceActivationBehaviour> enterBehaviour;

        public int AbilitySlot => abilitySlot;
        public bool SelfEffect => selfEffect;

        /// <summary>
        /// Calls Handle on each enter behaviour in list order, passing every one the same contexts
        /// and ability entities.
        /// </summary>
        public void Enter(Contexts contexts, ServerEntity serverAbility, ClientEntity clientAbility)
        {
            foreach (var influenceActivationBehaviour in enterBehaviour)
                influenceActivationBehaviour.Handle(contexts, serverAbility, clientAbility);
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddActivationLogicCameraInfluenceForAbility(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveActivationLogicCameraInfluenceForAbility();
        }
    }
}
