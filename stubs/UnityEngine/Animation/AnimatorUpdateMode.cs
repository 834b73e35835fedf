// Stand-in for UnityEngine.AnimatorUpdateMode: which clock an Animator follows.
namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }
}
