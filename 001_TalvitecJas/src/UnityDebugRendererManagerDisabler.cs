/*
 * Init switches off the render pipeline DebugManager's runtime debug UI.
 */
using UnityEngine.Rendering;

namespace Talvitec.Jas
{
    public static class UnityDebugRendererManagerDisabler
    {
        public static void Init()
        {
            DebugManager.instance.enableRuntimeUI = false;
        }
    }
}
