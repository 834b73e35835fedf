// Stand-in for UnityEngine.TrackedReference: a handle to engine-owned data (AnimationState), compared by identity.
namespace UnityEngine
{
    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) => ReferenceEquals(x, y);

        public static bool operator !=(TrackedReference x, TrackedReference y) => !ReferenceEquals(x, y);

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Only a null reference is false in this stub; Unity's also gives false where the engine
        /// data is gone.
        /// </summary>
        public static implicit operator bool(TrackedReference exists) => !(exists is null);
    }
}
