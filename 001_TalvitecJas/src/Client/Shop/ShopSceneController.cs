/*
 * Drives the 3D preview in the separately loaded ShopScene. Initialize finds the
 * ShopSceneReferences component on a root object and hides the camera. The spawn and set-up
 * methods then place one character or one weapon on its platform, show only that platform and its
 * lights, and record the item in the references. Initialize must have found the references first,
 * because every other method uses them without a null check.
 */
using System;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Talvitec.Jas.Client.Shop
{
    public sealed class ShopSceneController : IShopSceneController, IInitializable, IDisposable
    {
        private static readonly ILog Log = LogManager.CreateLog<ShopSceneController>();

        private ShopSceneReferences _sceneReferences;
        private GameObject _currentCharacter;
        private GameObject _currentWeapon;

        public Transform CharacterPlatform => _sceneReferences.CharactersPlatform;
        public Transform WeaponPlatform => _sceneReferences.WeaponsPlatform;
        public ShopSceneReferences SceneReferences => _sceneReferences;

        public void Initialize()
        {
            // The scene is only looked up by name; this class never loads it, so it must already
            // be loaded before Initialize runs.
            var scene = SceneManager.GetSceneByName("ShopScene");
            if (!scene.isLoaded)
            {
                Log.Error("Can't prepare ShopScene. It isn't loaded!");
                return;
            }

            GameObject[] rootObjects = scene.GetRootGameObjects();
            foreach (GameObject rootObject in rootObjects)
            {
                // The first root object that has the component wins. A failed TryGetComponent
                // assigns null, so the field is null after the loop when no root has it.
                if (rootObject.TryGetComponent(out _sceneReferences))
                {
                    break;
                }
            }

            if (_sceneReferences == null)
            {
                Log.Error("Can't find ShopSceneReferences in the root objects of the ShopScene");
                return;
            }

            // The preview camera stays off until ActivateCamera is called.
            _sceneReferences.Camera.gameObject.SetActive(false);
        }

        public void Dispose()
        {
            // Destroys both preview models before hiding the camera.
            DestroyCurrentCharacter();
            DestroyCurrentWeapon();
            DisableCamera();
        }

        public void ActivateCamera()
        {
            _sceneReferences.Camera.gameObject.SetActive(true);
        }

        public void DisableCamera()
        {
            _sceneReferences.Camera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clones the model under the character platform and returns the clone, which this
        /// controller then owns and will destroy on the next character spawn or on Dispose.
        /// </summary>
        public GameObject SpawnCharacter(string characterId, GameObject model, ShopItemViewSettings settings)
        {
            SetCharacterView(true);
            // Resets any rotation left by RotateModel so that each new item starts from the same
            // facing.
            _sceneReferences.CharactersPlatform.rotation = Quaternion.identity;
            DestroyCurrentCharacter();

            // Instantiating as a child of the platform makes the offset, rotation and scale below
            // local to the platform.
            _currentCharacter = GameObject.Instantiate(
                model,
                _sceneReferences.CharactersPlatform);

            // Defaults used when settings is null: no offset, no rotation and unit scale. For
            // example, a settings rotation of 90 turns the model a quarter turn about Y.
            var modelOffset = Vector3.zero;
            var modelInitialRotation = Quaternion.identity;
            var modelScale = Vector3.one;
            if (settings != null)
            {
                modelOffset += settings.modelOffset;
                modelInitialRotation = Quaternion.Euler(0f, settings.modelInitialRotation, 0f);
                modelScale = settings.modelScale;
            }

            _currentCharacter.transform.SetLocalPositionAndRotation(modelOffset, modelInitialRotation);
            _currentCharacter.transform.localScale = modelScale;
            _sceneReferences.SetCharacter(characterId, _currentCharacter);

            return _currentCharacter;
        }

        /// <summary>
        /// Uses the given object itself instead of a copy and takes ownership of it, so a later
        /// character spawn or Dispose destroys it. It is not reparented to the platform, and with
        /// null settings its transform is left as it was.
        /// </summary>
        public void SetUpCharacter(string characterId, GameObject model, ShopItemViewSettings settings)
        {
            SetCharacterView(true);
            _sceneReferences.CharactersPlatform.rotation = Quaternion.identity;
            DestroyCurrentCharacter();

            _currentCharacter = model;

            if (settings != null)
            {
                var modelInitialRotation = Quaternion.Euler(0f, settings.modelInitialRotation, 0f);
                _currentCharacter.transform.SetLocalPositionAndRotation(settings.modelOffset, modelInitialRotation);
                _currentCharacter.transform.localScale = settings.modelScale;
            }

            _sceneReferences.SetCharacter(characterId, _currentCharacter);
        }

        public void DestroyCurrentCharacter()
        {
            // Unity's overloaded null check also treats an already destroyed object as null, so a
            // repeated call does not try to destroy it twice.
            if (_currentCharacter != null)
            {
                GameObject.Destroy(_currentCharacter);
            }

            _currentCharacter = null;
        }

        public void SpawnWeapon(string weaponId, GameObject model, ShopItemViewSettings settings)
        {
            // Switching to the weapon view only hides the current character; it stays alive until
            // the next character spawn or Dispose.
            SetCharacterView(false);
            _sceneReferences.WeaponsPlatform.rotation = Quaternion.identity;
            DestroyCurrentWeapon();

            // Same placement rules as SpawnCharacter, but nothing is returned to the caller.
            _currentWeapon = GameObject.Instantiate(
                model,
                _sceneReferences.WeaponsPlatform);
            _currentWeapon.DestroyMonoBehavioursInChildren();

            var modelOffset = Vector3.zero;
            var modelInitialRotation = Quaternion.identity;
            var modelScale = Vector3.one;
            if (settings != null)
            {
                modelOffset += settings.modelOffset;
                modelInitialRotation = Quaternion.Euler(0f, settings.modelInitialRotation, 0f);
                modelScale = settings.modelScale;
            }

            _currentWeapon.transform.SetLocalPositionAndRotation(modelOffset, modelInitialRotation);
            _currentWeapon.transform.localScale = modelScale;
            _sceneReferences.SetWeapon(weaponId, _currentWeapon);
        }

        public void DestroyCurrentWeapon()
        {
            if (_currentWeapon != null)
            {
                GameObject.Destroy(_currentWeapon);
            }

            _currentWeapon = null;
        }

        /// <summary>
        /// Only the horizontal drag is used, as degrees about each platform's own up axis. Both
        /// platforms turn, so the hidden one keeps the same angle until the next spawn resets it.
        /// </summary>
        public void RotateModel(Vector2 delta)
        {
            _sceneReferences.WeaponsPlatform.Rotate(Vector3.up, delta.x);
            _sceneReferences.CharactersPlatform.Rotate(Vector3.up, delta.x);
        }

        /// <summary>
        /// Each light group follows its platform, so exactly one platform-and-lights pair is active
        /// at a time.
        /// </summary>
        private void SetCharacterView(bool isCharacter)
        {
            _sceneReferences.CharactersPlatform.gameObject.SetActive(isCharacter);
            _sceneReferences.CharacterLights.SetActive(isCharacter);

            _sceneReferences.WeaponsPlatform.gameObject.SetActive(!isCharacter);
            _sceneReferences.WeaponLights.SetActive(!isCharacter);
        }
    }
}
