// Stand-in for Newtonsoft.Json.Utilities.AotHelper of the Unity build of Newtonsoft.Json: makes sure the code for a
// generic collection exists in ahead-of-time builds by using the type once.
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class AotHelper
    {
        public static void EnsureList<T>()
        {
            var list = new List<T>();
            list.Clear();
        }
    }
}
