// Stand-in for Zenject's InjectAttribute: marks the constructor, fields, properties and methods
// that DiContainer fills in.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter
                    | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
        public bool Optional { get; protected set; }
    }
}
