/*
 * Defines a ScriptableObject asset that holds two lists of prefab and count records, one for PC
 * and one for mobile. Settings returns the list matching Application.isMobilePlatform, and
 * PreWarmViewPoolSystem reads it.
 */
using System.Collections.Generic;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    [CreateAssetMenu(fileName = "PrewarmConfig", menuName = "ScriptableObjects/PrewarmConfig", order = 1)]
    public class PrewarmConfig : ScriptableObject
    {
        [System.Serializable]
        public class Record
        {
            public ExtendedAssetGameObjectReference prefab;
            public int count;
        }

        [SerializeField] private List<Record> pcSettings;
        [SerializeField] private List<Record> mobileSettings;

        /// <summary>
        /// Returns the serialized list itself, so changes to it affect the loaded asset for the
        /// rest of the session.
        /// </summary>
        public List<Record> Settings => Application.isMobilePlatform ? mobileSettings : pcSettings;
    }
}
