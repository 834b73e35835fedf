// Stand-in for UnityEngine.Avatar: a rig's bone mapping (art: not rebuilt).
namespace UnityEngine
{
    public class Avatar : Object
    {
        public bool isValid => true;
    }
}
