/*
 * Calls Newtonsoft's AotHelper.EnsureList<string>() in Awake so that List<string> is referenced
 * for ahead-of-time builds.
 */
using Newtonsoft.Json.Utilities;
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public sealed class AotTypeEnforcer : MonoBehaviour
    {
        public void Awake()
        {
            AotHelper.EnsureList<string>();
        }
    }
}
