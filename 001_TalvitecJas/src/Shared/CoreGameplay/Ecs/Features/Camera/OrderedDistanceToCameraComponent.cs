using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    /// <summary>
    /// Updated by CharacterOrderedDistanceToCameraSystem only on entities that also have Position,
    /// View and Character.
    /// </summary>
    [Client]
    public class OrderedDistanceToCameraComponent : IComponent
    {
        //comparison of the player distance to the camera relative to other players
        public int orderNumber;

        //player's square of the distance from the camera
        public float  sqrDistance;
    }
}
