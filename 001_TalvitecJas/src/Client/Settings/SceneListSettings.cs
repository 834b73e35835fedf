/*
 * Lists battle and system scenes, each as a path and a name, in an asset that Load reads from
 * Resources.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [Serializable]
    public class SceneInfo
    {
        public string path;
        public string name;
    }

    [CreateAssetMenu(menuName = "Settings/Scene List Settings")]
    public class SceneListSettings : ScriptableObject
    {
        public const string SETTINGS_ASSET_PATH = "Settings/SceneListSettings";
        public SceneInfo[] battleSceneList;
        public SceneInfo[] systemSceneList;

        public static SceneListSettings Load()
        {
            // Returns null when no asset exists at SETTINGS_ASSET_PATH.
            return Resources.Load<SceneListSettings>(SETTINGS_ASSET_PATH);
        }
    }
}
