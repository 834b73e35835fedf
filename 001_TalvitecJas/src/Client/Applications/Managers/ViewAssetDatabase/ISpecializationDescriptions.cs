/*
 * Defines a serializable stat entry that pairs a key with a sprite icon, and a source of
 * specialization descriptions, both as an array and as a single one.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    [System.Serializable]
    public struct StatDescription
    {
        public string Key;
        public Sprite Icon;
    }
    
    public interface ISpecializationDescriptions
    {
        SpecializationDescription[] SpecializationDescriptions { get; }
        SpecializationDescription SpecializationDescription { get; }
    }
}
