/*
 * Recolors a capturable beacon's materials and plays capture effects from the server's beacon
 * points. Handle runs as a process, looks up the server beacon by beaconId and, when the absolute
 * points change, blends the color from neutral toward friend or enemy by points over the meta
 * description's capacity; negative points mean team B is capturing, others team A. When the
 * reported owner changes to a new team, finish effects play and the looping capture effects run
 * out. InitializeView must run before Handle.
 */
using Entitas;
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Beacons
{
    public class BeaconUnityView : LocalDynamicEnvironmentObject
    {
        [SerializeField] 
        private string changeableColorProperty = "_ShapeColor";

        [Space(4)]
        [SerializeField] 
        private ParticleSystem[] _captureVfx;

        [Space(6)]
        [Header("Capture Colors")]
        [SerializeField] 
        [ColorUsage(false, true)] 
        private Color neutral = Color.white;
        [SerializeField] 
        [ColorUsage(false, true)] 
        private Color friend = Color.blue;
        [SerializeField] 
        [ColorUsage(false, true)] 
        private Color enemy = Color.red;
        [SerializeField] 
        private Renderer[] renderersWithChangeableColorProperty;

        [Space(4)]
        [SerializeField] 
        private ParticleSystem[] _captureFinishVfx;
        
        [Space(6)]
        [Header("Capture Finish Colors")]
        [SerializeField] 
        [ColorUsage(false, true)] 
        private Color _vfxRed = Color.red;
        [SerializeField] 
        [ColorUsage(false, true)] 
        private Color _vfxBlue = Color.blue;
        [SerializeField] 
        private Renderer[] _vfxRenderersWithChangeableColorProperty;

        /// <summary>
        /// Keys the server and meta beacon lookups in Handle; NonSerialized keeps Unity from saving
        /// it with the object.
        /// </summary>
        [NonSerialized]
        public uint beaconId;

        /// <summary>
        /// Starts at 10, so a first reading of exactly 10 points counts as unchanged and is
        /// skipped.
        /// </summary>
        private float _lastAbsPoints = 10.0f;
        private int _changeableColorId;
        private HashSet<Material> _materialsToModify;
        private HashSet<Material> _vfxMaterialsToModify;
        /// <summary>
        /// The last owner seen, compared in TryPlayCaptureFinishEffect so the finish effects play
        /// once per change of owner.
        /// </summary>
        private Talvitec.Meta.Engine.Core.Commons.Maybe<Team> _currentBeaconOwner;
        private bool _captureVfxPlaying;    

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
        
            _changeableColorId = Shader.PropertyToID(changeableColorProperty);

            _materialsToModify = new HashSet<Material>();

            foreach (var materialHolder in renderersWithChangeableColorProperty)
            {
                // Reading Renderer.material gives that renderer its own material instance.
                // Renderers without the color property are skipped, and the set drops duplicate
                // instances. OnDestroy destroys these instances.
                if (!materialHolder || !materialHolder.material || !materialHolder.material.HasProperty(_changeableColorId))
                {
                    continue;
                }

                _materialsToModify.Add(materialHolder.material);
            }
            
            _vfxMaterialsToModify = new HashSet<Material>();

            foreach (var materialHolder in _vfxRenderersWithChangeableColorProperty)
            {
                if (!materialHolder || !materialHolder.material || !materialHolder.material.HasProperty(_changeableColorId))
                {
                    continue;
                }

                _vfxMaterialsToModify.Add(materialHolder.material);
            }
        }

        public override ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            var serverBeaconEntity = contexts.server.GetEntityWithBeacon(beaconId);
            if (serverBeaconEntity == null || !serverBeaconEntity.hasBeaconState)
            {
                return ProcessState.Continue;
            }

            var beaconState = serverBeaconEntity.beaconState;
            var points = beaconState.points;

            float absPoints = Mathf.Abs(points);
            // Nothing is recolored while the absolute points stay the same within
            // Mathf.Approximately.
            if (Mathf.Approximately(absPoints, _lastAbsPoints))
            {
                return ProcessState.Continue;
            }
            _lastAbsPoints = absPoints;

            // Near-zero points reset the color to neutral and return early, so capture effects are
            // neither started nor stopped and the recorded owner is not updated.
            if (absPoints < 0.01f)
            {
                SetColor(neutral);
                return ProcessState.Continue;
            }

            var beaconMetaEntity = contexts.meta.GetEntityWithBeacon(beaconId);
            var description = beaconMetaEntity.beaconDescription;
            var capacity = description.pointsCapacity;

            // Example: capacity 100 and points -50 give team B and t 0.5, a color halfway from
            // neutral to friend when the local player is on team B, otherwise to enemy.
            var capturedBy = points < 0.0f ? Team.B : Team.A;

            // Holds the local player's team; capture by that team counts as friendly.
            var beaconOwner = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id).team.value;
            Color pointsColor = capturedBy == beaconOwner ? friend : enemy;

            float t = absPoints / capacity;
            Color color = Color.Lerp(neutral, pointsColor, t);
            SetColor(color);
            // Capture effects start on any non-neutral change; the finish check compares against
            // the previous owner before _currentBeaconOwner is updated.
            TryPlayCaptureEffect();
            TryPlayCaptureFinishEffect(beaconState.owner ,capturedBy == beaconOwner ? _vfxBlue : _vfxRed);
            _currentBeaconOwner = beaconState.owner;
            
            return ProcessState.Continue;
        }

        private void TryPlayCaptureEffect()
        {
            if (_captureVfxPlaying)
            {
                return;
            }
            
            foreach (var particleSystem in _captureVfx)
            {
                var main = particleSystem.main;
                main.loop = true;
                particleSystem.Play();
            }

            _captureVfxPlaying = true;
        }

        private void TryPlayCaptureFinishEffect(Talvitec.Meta.Engine.Core.Commons.Maybe<Team> team, Color color)
        {
            // No owner, or the same owner as last time, means no capture has just finished.
            if (team == Talvitec.Meta.Engine.Core.Commons.Maybe<Team>.None || team == _currentBeaconOwner)
            {
                return;
            }
            
            foreach (var material in _vfxMaterialsToModify)
            {
                material.SetColor(_changeableColorId, color);
            }
            
            foreach (var particleSystem in _captureFinishVfx)
            {
                particleSystem.Play();
            }

            // Looping is switched off rather than stopping the systems, so running capture
            // particles end on their own; clearing _captureVfxPlaying lets TryPlayCaptureEffect
            // start them again on the next capture.
            foreach (var particleSystem in _captureVfx)
            {
                var main = particleSystem.main;
                main.loop = false;
                _captureVfxPlaying = false;
            }
        }

        private void SetColor(Color color)
        {
            foreach (var material in _materialsToModify)
            {
                material.SetColor(_changeableColorId, color);
            }
        }

        /// <summary>
        /// Destroys the per-renderer material instances collected in InitializeView; the null
        /// checks cover a view destroyed before InitializeView ran.
        /// </summary>
        private void OnDestroy()
        {
            if (_materialsToModify != null)
            {
                foreach (var material in _materialsToModify)
                {
                    if (material != null)
                    {
                        Destroy(material);
                    }
                }
            }
            
            if (_vfxMaterialsToModify != null)
            {
                foreach (var material in _vfxMaterialsToModify)
                {
                    if (material != null)
                    {
                        Destroy(material);
                    }
                }
            }
        }
    }
}
