/*
 * Yields the root GameObjects of all loaded scenes; the scene count is read at call time, and
 * roots are fetched during enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Talvitec.Jas.Shared.Utils
{
    public static class SceneUtils
    {
        public static IEnumerable<GameObject> GetAllLoadedSceneRoots()
        {
            return Enumerable
                .Range(0, SceneManager.sceneCount)
                .SelectMany(idx => SceneManager.GetSceneAt(idx).GetRootGameObjects());
        }
    }
}
