using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Asks the generator to replicate the component; the tags say how ("Init", "Public",
    /// "Private", "Interpolation", "EffectView", "Client").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ReplicateAttribute : Attribute
    {
        public ReplicateAttribute(params string[] tags)
        {
            Tags = tags;
        }

        public string[] Tags { get; }
    }
}
