/*
 * View part that fades a character between visible and invisible, following the isInvisible flag
 * of its server entity. EmbedToEntity registers this part as a process on a new client entity and
 * decides whether the owner shares the local player's team. Each Handle call moves _progress
 * toward _targetProgress, pushes it to shaders and backdrop renderers, and reacts when the server
 * flag flips. The first flip runs Init, which caches the renderers under root with their shaders
 * and, for allies only, clones each renderer as a hidden backdrop. Progress 0 restores the
 * original shaders and hides the clones; progress above 0 drives the _Progress shader float.
 */
using Entitas;
using JetBrains.Annotations;

using System.Collections.Generic;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Invisibility
{
    public class InvisibilityEffectControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        public GameObject root;
        public Material backdropMat;
        public Shader transparentShader;
        /// <summary>
        /// Progress units per second; at 1 a full fade from 0 to 1 takes one second.
        /// </summary>
        public float changeSpeed = 1;
        public ReplaceInvisibleMaterials[] replaceInvisibleMaterials;
        public SkinnedMeshRenderer[] backdropRenderers;
        public GameObject[] extraInvisibleObjects;
        
        /// <summary>
        /// True only when both the owner and the local player have a team and the teams match.
        /// Otherwise it stays false, which keeps backdrops off and skips creating backdrop clones.
        /// </summary>
        private bool _isAllyPlayer;
        /// <summary>
        /// Last isInvisible value seen on the server entity. It starts false, so an entity that is
        /// never made invisible never triggers Init.
        /// </summary>
        private bool _lastState = false;
        private Contexts _contexts;
        private CcgEntityId _entityId;
        /// <summary>
        /// Client entity created only to carry this process; DetachFromEntity destroys it again.
        /// </summary>
        private ClientEntity _executionEntity;
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.InvisibilityEffectControllerPart");
        
        private bool _init;
        private MeshRenderer[] _originalMeshRenderers;
        /// <summary>
        /// Shaders are flattened across all renderers' materials in renderer order, so
        /// SetOriginalShaders must walk the materials in that same order.
        /// </summary>
        private Shader[] _originalMeshShader;
        private SkinnedMeshRenderer[] _originalSkinnedMeshRenderers;
        private Shader[] _originalSkinnedMeshShader;
        /// <summary>
        /// Backdrop clones of the original renderers, or empty arrays for non-allies. They stay
        /// null until Init runs, and the shader setters use that to return early.
        /// </summary>
        private MeshRenderer[] _modifiedMeshRenderers;
        private SkinnedMeshRenderer[] _modifiedSkinnedMeshRenderers;

        /// <summary>
        /// 0 means fully visible and 1 fully invisible; _progress chases this value in Handle.
        /// </summary>
        private float _targetProgress;
        private float _progress;

        private static readonly int Progress = Shader.PropertyToID("_Progress");
        private static readonly int TextureMultiplier = Shader.PropertyToID("_TextureMultiplier");
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entityId = entity.entityIdentity.value;
            _executionEntity = contexts.client.CreateEntity();
            _executionEntity.AddProcess(ProcessName, this);

            // Get Team
            var ownerId = entity.ownerId.Value;
            // Owner and local player are looked up in the server context by actor id and
            // dereferenced directly, so both entities must exist when this view is embedded.
            var serverOwnerEntity = contexts.server.GetEntityWithActor(ownerId);
            var localPlayerId = contexts.client.localPlayer.Id;
            var serverLocalPlayerEntity = contexts.server.GetEntityWithActor(localPlayerId);
            
            if (serverOwnerEntity.hasTeam && serverLocalPlayerEntity.hasTeam)
            {
                _isAllyPlayer = serverOwnerEntity.team.value ==
                              serverLocalPlayerEntity.team.value;
            }
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _executionEntity.Destroy();
            _executionEntity = null;
            _contexts = null;
        }

        /// <summary>
        /// Always returns Continue. The fade step runs before the flag check, so a flip seen on
        /// this call only starts moving progress on the next call.
        /// </summary>
        public ProcessState Handle(Contexts contexts, IEntity _, float deltaTime)
        {
            // The tolerance stops materials from being reapplied every tick once progress has
            // reached its target.
            if (Mathf.Abs(_progress - _targetProgress) > 1e-5f)
            {
                // With changeSpeed 1 and deltaTime 0.25, progress goes 0, 0.25, 0.5, 0.75, 1 over
                // four calls.
                _progress = Mathf.MoveTowards(_progress, _targetProgress, deltaTime * changeSpeed);
                UpdateProgress();
                ChangeWeaponRenderers();    
            }

            // The server entity must exist for this id; its isInvisible flag alone decides the
            // fade direction.
            var serverEntity = _contexts.server.GetEntityWithEntityIdentity(_entityId);
            var invisibilityState = serverEntity.isInvisible;

            if (_lastState == invisibilityState)
            {
                return ProcessState.Continue;
            }

            _lastState = invisibilityState;
            ChangeVisibility(!invisibilityState);

            return ProcessState.Continue;
        }

        /// <summary>
        /// Backdrops show only for allies, and only while some invisibility is applied.
        /// </summary>
        private void UpdateProgress()
        {
            foreach (var replacePart in replaceInvisibleMaterials)
            {
                replacePart.SetProgress(_progress);
            }

            foreach (var backdrop in backdropRenderers)
            {
                backdrop.enabled = _isAllyPlayer && _progress > 0;
            }
        }

        private void ChangeVisibility(bool isVisible)
        {
            if (!_init)
            {
                Init();
            }

            _targetProgress = isVisible? 0 : 1;
            
            // Transparent shaders go in as soon as the fade to invisible starts. Going visible
            // keeps them until ChangeWeaponRenderers sees progress reach 0.
            if (!isVisible)
            {
                SetTransparentShaders();
            }
        }

        /// <summary>
        /// At progress 0 the original shaders come back. Otherwise the _Progress float maps
        /// progress 0..1 onto -1..1, so 0.25 gives -0.5.
        /// </summary>
        private void ChangeWeaponRenderers()
        {   
            if (_progress <= 0)
            {
                SetOriginalShaders();
                return;
            }
            
            foreach (var r in _originalMeshRenderers)
            {
                // Renderer.materials returns a new array, so the edited array is assigned back to
                // the renderer.
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.SetFloat(Progress, Mathf.Lerp(-1f, 1f, _progress));
                }
                r.materials = mats;
            }
            
            foreach (var r in _originalSkinnedMeshRenderers)
            {
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.SetFloat(Progress, Mathf.Lerp(-1f, 1f, _progress));
                }
                r.materials = mats;
            }
            
        }

        private void SetOriginalShaders()
        {
            // Returns early until Init has filled all four arrays.
            if (_originalMeshRenderers == null || _originalSkinnedMeshRenderers == null 
                                               || _modifiedMeshRenderers == null || _modifiedSkinnedMeshRenderers == null)
                   {
                       return;
                   }
            
            // index runs across all materials of all renderers, matching the flattened order in
            // which Init recorded the shaders.
            var index = 0;
            foreach (var r in _originalMeshRenderers)
            {
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.shader = _originalMeshShader[index];
                    index++;
                }
                r.materials = mats;
            }
            
            index = 0;
            foreach (var r in _originalSkinnedMeshRenderers)
            {
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.shader = _originalSkinnedMeshShader[index];
                    index++;
                }
                r.materials = mats;
            }
            
            // Backdrop clones are hidden again once the character is fully visible.
            foreach (var renderer in _modifiedMeshRenderers)
            {
                renderer.enabled = false;
            }

            foreach (var renderer in _modifiedSkinnedMeshRenderers)
            {
                renderer.enabled = false;
            }
        }
        
        private void SetTransparentShaders()
        {
            if (_originalMeshRenderers == null || _originalSkinnedMeshRenderers == null 
                                               || _modifiedMeshRenderers == null || _modifiedSkinnedMeshRenderers == null)
            {
                return;
            }

            foreach (var r in _originalMeshRenderers)
            {
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.shader = transparentShader;
                    mat.SetFloat(TextureMultiplier, 1);
                }

                r.materials = mats;
            }

            foreach (var r in _originalSkinnedMeshRenderers)
            {
                var mats = r.materials;
                foreach (var mat in mats)
                {
                    mat.shader = transparentShader;
                    mat.SetFloat(TextureMultiplier, 1);
                }

                r.materials = mats;
            }
            
            // Backdrop clones stay shown for the whole fade; for non-allies these arrays are
            // empty.
            foreach (var renderer in _modifiedMeshRenderers)
            {
                renderer.enabled = true;
            }

            foreach (var renderer in _modifiedSkinnedMeshRenderers)
            {
                renderer.enabled = true;
            }
        }

        /// <summary>
        /// Used only for extraInvisibleObjects: these get the transparent shader once in Init, and
        /// SetOriginalShaders does not touch them.
        /// </summary>
        private void SetInvisibleShader(GameObject target)
        {
            foreach (var renderer in target.GetComponentsInChildren<Renderer>())
            {
                foreach (var mat in renderer.materials)
                {
                    mat.shader = transparentShader;
                }
            }
        }
        
        private void Init()
        {
            // Set first, so Init runs only on the first visibility change.
            _init = true;

            foreach (var obj in extraInvisibleObjects)
            {
                SetInvisibleShader(obj);
            }
            
            foreach (var part in replaceInvisibleMaterials)
            {
                part.Init();
            }
            
            // The lists cover every MeshRenderer and SkinnedMeshRenderer under root, collected
            // before any clones exist.
            _originalMeshRenderers = root.GetComponentsInChildren<MeshRenderer>();
            _originalSkinnedMeshRenderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();

            var shaders = new List<Shader>();
            foreach (var r in _originalMeshRenderers)
            {
                foreach (var mat in r.materials)
                {
                    shaders.Add(mat.shader);
                }
            }
            _originalMeshShader = shaders.ToArray();
            
            shaders.Clear();
            foreach (var r in  _originalSkinnedMeshRenderers)
            {
                foreach (var mat in r.materials)
                {
                    shaders.Add(mat.shader);
                }
            }
            _originalSkinnedMeshShader = shaders.ToArray();
            
            // Non-allies get empty backdrop arrays, so the null guards in the shader setters still
            // pass and only the original renderers change.
            if (!_isAllyPlayer)
            {
                _modifiedMeshRenderers = new MeshRenderer[0];
                _modifiedSkinnedMeshRenderers = new SkinnedMeshRenderer[0];
                return;
            }

            var tempMeshRenderers = new List<MeshRenderer>();
            foreach (var r in _originalMeshRenderers)
            {
                // Each clone sits beside its source under the same parent, starts disabled and has
                // every material slot set to backdropMat. Clones are made after the renderer
                // arrays were taken, so they never appear in them.
                var copyObject = Instantiate(r.gameObject, r.transform.parent);
                var copyRenderer = copyObject.GetComponent<MeshRenderer>();
                copyRenderer.enabled = false;
                var materials = copyRenderer.materials;
                for (var i = 0; i < materials.Length; i++)
                {
                    materials[i] = backdropMat;
                }
                copyRenderer.materials = materials;
                tempMeshRenderers.Add(copyRenderer);
            }
            _modifiedMeshRenderers = tempMeshRenderers.ToArray();
            
            var tempSkinnedRenderers = new List<SkinnedMeshRenderer>();
            foreach (var r in _originalSkinnedMeshRenderers)
            {
                var copyObject = Instantiate(r.gameObject, r.transform.parent);
                var copyRenderer = copyObject.GetComponent<SkinnedMeshRenderer>();
                copyRenderer.enabled = false;
                var materials = copyRenderer.materials;
                for (var i = 0; i < materials.Length; i++)
                {
                    materials[i] = backdropMat;
                }
                copyRenderer.materials = materials;
                tempSkinnedRenderers.Add(copyRenderer);
            }
            _modifiedSkinnedMeshRenderers = tempSkinnedRenderers.ToArray();
        }
    }
}
