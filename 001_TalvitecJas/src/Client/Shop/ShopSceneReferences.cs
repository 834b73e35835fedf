/*
 * Scene component whose inspector-assigned fields expose the preview platforms, camera and light
 * groups. It also records which item ShopSceneController last placed and whether that item was a
 * character.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Shop
{
    public sealed class ShopSceneReferences : MonoBehaviour
    {
        [field: SerializeField] public Transform CharactersPlatform { get; private set; }
        [field: SerializeField] public Transform WeaponsPlatform { get; private set; }
        [field: SerializeField] public Camera Camera { get; private set; }
        [field: SerializeField] public GameObject CharacterLights { get; private set; }
        [field: SerializeField] public GameObject WeaponLights { get; private set; }

        /// <summary>
        /// Holds only the most recent item. A weapon spawn overwrites a character record even
        /// though the character object still exists, hidden.
        /// </summary>
        public string CurrentItemId { get; private set; }
        public GameObject CurrentItemObject { get; private set; }
        public bool IsCharacter { get; private set; }

        /// <summary>
        /// Called by ShopSceneController after it positions a weapon; it marks the current item as
        /// not a character.
        /// </summary>
        public void SetWeapon(string weaponId, GameObject item)
        {
            CurrentItemId = weaponId;
            CurrentItemObject = item;
            IsCharacter = false;
        }

        /// <summary>
        /// Called by ShopSceneController after it positions a character; it marks the current item
        /// as a character.
        /// </summary>
        public void SetCharacter(string characterId, GameObject item)
        {
            CurrentItemId = characterId;
            CurrentItemObject = item;
            IsCharacter = true;
        }
    }
}
