/*
 * Small Unity helpers that build a slash-separated hierarchy path by recursing up through parents,
 * destroy the MonoBehaviours on an object and its children, and strip the instantiation "(Clone)"
 * suffix, the last only in the editor.
 */
using System.Text;
using UnityEngine;

namespace Talvitec.Jas.Client.Extensions
{
    public static class GameObjectExtensions
    {
        public static string GetFullPathInHierarchy(this Transform transform, StringBuilder builder = null)
        {
            if (transform == null) return string.Empty;

            builder ??= new StringBuilder();

            // The root's null parent yields an empty string, so child "B" under root "A" gives
            // "/A/B", always with a leading slash.
            return builder.Append(transform.transform.parent.GetFullPathInHierarchy())
                .Append("/")
                .Append(transform.gameObject.name)
                .ToString();
        }

        public static void DestroyMonoBehavioursInChildren(this GameObject go)
        {
            var monoBehaviours = go.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour monoBehaviour in monoBehaviours)
            {
                Object.Destroy(monoBehaviour);
            }
        }

        public static GameObject RemoveCloneFromName(this GameObject go)
        {
            if (!Application.isEditor) return go;
            go.name = go.name.Replace("(Clone)", string.Empty);
            
            return go;
        }
    }
}
