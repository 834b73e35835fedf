// Stand-in for UnityEngine.AnimatorCullingMode: whether an Animator runs while unseen.
namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2,
    }
}
