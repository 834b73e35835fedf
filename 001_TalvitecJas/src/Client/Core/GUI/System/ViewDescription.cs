/*
 * Serializable wrapper for a prefab path; the private serialized field lets the path be set in the
 * Unity inspector, while code creates instances only through Create.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    [Serializable]
    public class ViewDescription
    {
        [SerializeField] private string _pathToPrefab;

        public string PathToPrefab => _pathToPrefab;

        private ViewDescription(string pathToPrefab)
        {
            _pathToPrefab = pathToPrefab;
        }

        public static ViewDescription Create(string PathToPrefab)
        {
            return new ViewDescription(PathToPrefab);
        }
    }
}
