// Stand-in for NaughtyAttributes.ButtonAttribute: marks a method the inspector shows as a button; no effect at run time.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
