using System;

namespace CodeGen.Replication.Attributes
{
    /// <summary>
    /// Like Replicate, for a component whose adding and removing is what gets replicated; the tags
    /// say how ("Init", "Public", "Interpolation", "EffectView").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ReplicateAddAttribute : Attribute
    {
        public ReplicateAddAttribute(params string[] tags)
        {
            Tags = tags;
        }

        public string[] Tags { get; }
    }
}
