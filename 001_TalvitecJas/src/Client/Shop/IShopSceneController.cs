/*
 * Controls the shop's 3D preview scene: its camera, the platforms for a character and a weapon,
 * and the scene references. It spawns and destroys the shown character or weapon and rotates the
 * model by a 2D delta.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Shop
{
    public interface IShopSceneController
    {
        void ActivateCamera();
        void DisableCamera();
        
        Transform CharacterPlatform { get; }
        Transform WeaponPlatform { get; }
        ShopSceneReferences SceneReferences { get; }
        
        /// <summary>
        /// Unlike SetUpCharacter, this returns the GameObject.
        /// </summary>
        GameObject SpawnCharacter(string characterId, GameObject model, ShopItemViewSettings settings);
        void SetUpCharacter(string characterId, GameObject model, ShopItemViewSettings settings);
        void DestroyCurrentCharacter();
        
        void SpawnWeapon(string weaponId, GameObject model, ShopItemViewSettings settings);
        void DestroyCurrentWeapon();

        void RotateModel(Vector2 delta);
    }
}
