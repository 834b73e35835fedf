/*
 * Designer-edited asset that maps each gameplay type to its class icon sprite. Get indexes the
 * serialized dictionary directly, so there is no fallback icon for a type without an entry.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/CharacterClassIconSettings", fileName = "CharacterClassIconSettings", order = 0)]
    public sealed class CharacterClassIconSettings : ScriptableObject
    {
        public const string AddressablePath = "Settings/CharacterClassIconSettings";

        [SerializeField] private SerializableDictionary<GameplayType, Sprite> icons;

        public Sprite Get(GameplayType type)
        {
            return icons[type];
        }
    }
}
