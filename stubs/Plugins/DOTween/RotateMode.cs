// Stand-in for DG.Tweening.RotateMode: how DORotate reaches its target rotation.
namespace DG.Tweening
{
    public enum RotateMode
    {
        /// <summary>The shortest way, never beyond 360 degrees.</summary>
        Fast,
        /// <summary>The euler angles are interpolated as given, beyond 360 degrees.</summary>
        FastBeyond360,
        /// <summary>The value is added to the rotation, in world axes.</summary>
        WorldAxisAdd,
        /// <summary>The value is added to the rotation, in local axes.</summary>
        LocalAxisAdd,
    }
}
