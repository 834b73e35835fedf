/*
 * Cross-fades a hologram renderer and a turret renderer by driving the _Cutoff property of
 * per-instance material copies. ExecuteAlways makes this run in edit mode as well as play mode.
 * Start clones both shared materials and assigns the copies, then Update writes the slider value
 * every frame. OnDestroy puts the original shared materials back and destroys the copies.
 */
using System;
using NaughtyAttributes;
using UnityEngine;

namespace Talvitec.Jas.Client.VFX.AbilitiesPreview
{
    [ExecuteAlways]
    public class TurretAbilityPreview : MonoBehaviour
    {
        [SerializeField]
        private Renderer HoloRenderer;
        [SerializeField]
        private Renderer TurretRenderer;
        [SerializeField, Range(0, 1)]
        private float HoloToTurretPos;

        private Material _holoMaterial;
        private Material _turretMaterial;
        private Material _holoUniqueMaterial;
        private Material _turretUniqueMaterial;


        private static readonly int ThresholdPropertyID = Shader.PropertyToID("_Cutoff");
        
        private void Init()
        {
            _holoMaterial = HoloRenderer.sharedMaterial;
            _turretMaterial = TurretRenderer.sharedMaterial;

            _holoUniqueMaterial = new Material(_holoMaterial);
            _turretUniqueMaterial = new Material(_turretMaterial);
            
            HoloRenderer.material = _holoUniqueMaterial;
            TurretRenderer.material = _turretUniqueMaterial;
        }

        /// <summary>
        /// The copies exist only after Init, so calls before Start do nothing. The two values
        /// always sum to 1: HoloToTurretPos 0.3 gives 0.3 to the hologram and 0.7 to the turret.
        /// </summary>
        private void UpdateMaterials()
        {
            if (_holoUniqueMaterial == null || _turretUniqueMaterial == null)
                return;
            
            _holoUniqueMaterial.SetFloat(ThresholdPropertyID, HoloToTurretPos);
            _turretUniqueMaterial.SetFloat(ThresholdPropertyID, 1f - HoloToTurretPos);
        }
        
        private void Start()
        {
            Init();
            UpdateMaterials();
        }

        private void Update()
        {
            UpdateMaterials();
        }
        
        private void Cleanup()
        {
            HoloRenderer.material = _holoMaterial;
            TurretRenderer.material = _turretMaterial;

            try
            {
                // Destroy is only allowed in play mode, so teardown in edit mode uses
                // DestroyImmediate.
                if (Application.isPlaying)
                {
                    Destroy(_holoUniqueMaterial);
                    Destroy(_turretUniqueMaterial);
                }
                else
                {
                    DestroyImmediate(_holoUniqueMaterial);
                    DestroyImmediate(_turretUniqueMaterial);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        
        private void OnDestroy()
        {
            Cleanup();
        }
    }

}
