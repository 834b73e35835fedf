// Stand-in for UnityEngine.EventSystems.BaseInputModule: the base of input modules; input comes from the player here.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
    }
}
