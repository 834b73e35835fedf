/*
 * Returns the assembly that contains this class.
 */
using System.Reflection;

namespace Talvitec.Jas.Shared
{
    public static class AssemblyLocator
    {
        public static Assembly GetAssembly() => typeof(AssemblyLocator).Assembly;
    }
}
