/*
 * Maps each weapon class to its icon sprite through a serialized dictionary.
 */
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/WeaponClassIconSettings", fileName = "WeaponClassIconSettings", order = 0)]
    public sealed class WeaponClassIconSettings : ScriptableObject
    {
        public const string AddressablePath = "Settings/WeaponClassIconSettings";

        [SerializeField] private SerializableDictionary<WeaponClass, Sprite> icons;
        
        /// <summary>
        /// Plain indexer, with no fallback here for a class missing from icons.
        /// </summary>
        public Sprite Get(WeaponClass type) => icons[type];
    }
}
