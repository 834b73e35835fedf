/*
 * Declares two empty types: a Unity behaviour and an Entitas component tagged [Client] with no
 * data.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class DeprecateHitPrediction : UnityEngine.MonoBehaviour
    {
    }

    [Client]
    public class DeprecateHitPredictionComponent : Entitas.IComponent
    {
    }
}
