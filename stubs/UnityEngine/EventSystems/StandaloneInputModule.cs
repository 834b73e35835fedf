// Stand-in for UnityEngine.EventSystems.StandaloneInputModule: the default input module; input comes from the player here.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : BaseInputModule
    {
    }
}
