/*
 * Base for rules that turn an ability activation into camera influences. Subclasses choose when to
 * call CreateInfluence. That method registers the description with the client camera, creates a
 * client entity that links the returned id to the server ability, and lets the deactivation rules
 * attach end conditions.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public abstract class InfluenceActivationBehaviour : MonoBehaviour
    {
        [SerializeField]
        private List<InfluenceDeactivationBehaviour> deactivationBehaviours;

        [SerializeField]
        protected List<CameraInfluenceDescriptionBase> influences;
        
        public abstract void Handle(Contexts contexts, ServerEntity serverAbility, ClientEntity clientAbility);

        protected void CreateInfluence(ClientContext context, ServerEntity serverAbility, ClientEntity clientAbility, ICameraInfluenceDescription influenceDescription)
        {
            var id = context.camera.Camera.AddInfluence(influenceDescription);
            var clientInfluence = context.CreateEntity();
            clientInfluence.AddParent(serverAbility.entityIdentity.value);
            clientInfluence.AddCameraInfluence(id);
            
            // Rules run in list order; with none configured, this method attaches no end
            // condition.
            foreach (var deactivationBehaviour in deactivationBehaviours)
            {
                deactivationBehaviour.Setup(context, serverAbility, clientAbility, clientInfluence);    
            }
        }
        
    }
}
