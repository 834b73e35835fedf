/*
 * Receives leg IK step-on and step-off notifications, each with contexts, an entity, a position, a
 * GameObject and a force value.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views {
    using UnityEngine;

    public interface IHybridLegIKStepEventHandler {
	    void StepOnHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force);
	    void StepOffHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force);
    }
}
