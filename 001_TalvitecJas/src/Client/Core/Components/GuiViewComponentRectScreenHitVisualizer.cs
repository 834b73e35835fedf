/*
 * Fades screen-edge hit indicators according to where hits came from relative to the camera. While
 * the model's hit dictionary has entries, a routine runs each frame. For each indicator it finds
 * the hit whose horizontal direction lies closest to that indicator's angle vector and sets the
 * CanvasGroup alpha from that hit's power and closeness. Adding a hit starts the routine if it is
 * idle. The routine ends itself and clears alpha once the dictionary is empty, and CustomUninit
 * stops it early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentRectScreenHitVisualizer : GuiViewComponentBase<ModelComponentHitInfo>
    {
        /// <summary>
        /// One indicator: its CanvasGroup, the unit-circle direction it represents, and two angle
        /// limits in degrees that shape its weighting.
        /// </summary>
        [Serializable]
        private class ViewHitSettings
        {
            [FormerlySerializedAs("AlphaSetter")]
            public CanvasGroup alphaSetter;
            [FormerlySerializedAs("AngleVector")]
            public Vector2 angleVector;
            /// <summary>
            /// Through InverseLerp(angleMinSize, angleMaxSize, angle), angles of 15 or less give
            /// weight 1 and angles of 30 or more give 0; for example 22.5 gives 0.5.
            /// </summary>
            [FormerlySerializedAs("AngleMaxSize")]
            public float angleMaxSize = 15;
            [FormerlySerializedAs("AngleMinSize")]
            public float angleMinSize = 30;
        }
        
        [FormerlySerializedAs("_factory")]
        [SerializeField]
        private ViewFactoryForComponents factory;
        [FormerlySerializedAs("_hitSettings")]
        [SerializeField]
        private List<ViewHitSettings> hitSettings;
        [FormerlySerializedAs("_alphaBehaviour")]
        [SerializeField]
        private AnimationCurve alphaBehaviour;
        [FormerlySerializedAs("_minInfluenceWeight")]
        [SerializeField]
        private float minInfluenceWeight = 0.3f;
        
        /// <summary>
        /// Handle of the running routine; null means idle, which TryStartProcess checks to avoid
        /// starting a second copy.
        /// </summary>
        private ICoroutineProcessor _process;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.HitDict.OnAddItem.AddSubscription(HandleAddItem);
            TryStartProcess();
        }
        
        private Vector3 GetCameraDirection()
        {
            var cameraForwardVector = Model.camera.transform.forward;
            // Dropping y and normalizing gives a horizontal heading, so camera pitch does not
            // change the angles.
            var cameraDirection = new Vector3(cameraForwardVector.x, 0, cameraForwardVector.z);
            cameraDirection.Normalize();

            return cameraDirection;
        }

        private IEnumerator Process()
        {
            while (Model.HitDict.Count > 0)
            {
                var camDirection = GetCameraDirection();

                for (var i = 0; i < hitSettings.Count; i++)
                {
                    var hitSetting = hitSettings[i];
                    var maxSquareWeightInfluence = 0f;
                    var influencePowerForViewItem = 0f;

                    foreach (var item in Model.HitDict)
                    {
                        var hitFromCameraVector = item.Value.sourcePosition - Model.camera.transform.position;
                        // The hit direction is flattened the same way, so only the horizontal
                        // bearing matters.
                        hitFromCameraVector.Set(hitFromCameraVector.x, 0, hitFromCameraVector.z);
                        var relativeAngleForCamera = Vector3.SignedAngle(camDirection, hitFromCameraVector, Vector3.up);
                        // The signed bearing is mapped onto a unit circle with straight ahead at
                        // (0,1) and a hit 90 degrees to the right at (1,0); against angleVector
                        // (0,1) that right-side hit is 90 degrees off, beyond angleMinSize, so it
                        // gives weight 0.
                        var angleForCircle =
                            Vector2.Angle(new Vector2(Mathf.Sin(relativeAngleForCamera * Mathf.Deg2Rad), Mathf.Cos(relativeAngleForCamera * Mathf.Deg2Rad)),
                                hitSetting.angleVector);

                        var squareInfluenceWeight = Mathf.InverseLerp(hitSetting.angleMinSize,
                            hitSetting.angleMaxSize, angleForCircle);
                        
                        // Strict greater-than keeps the first hit on ties, and a zero weight never
                        // sets the power, so with no hit inside angleMinSize the power stays 0.
                        if (squareInfluenceWeight > maxSquareWeightInfluence)
                        {
                            maxSquareWeightInfluence = squareInfluenceWeight;
                            influencePowerForViewItem = item.Value.power;
                        }
                    }

                    // Alpha is the curve at the winning power times a factor between
                    // minInfluenceWeight and 1; for example weight 0.5 with 0.3 gives 0.65 times
                    // the curve value.
                    hitSetting.alphaSetter.alpha = alphaBehaviour.Evaluate(influencePowerForViewItem) * Mathf.Lerp(minInfluenceWeight, 1, maxSquareWeightInfluence);
                }

                yield return null;
            }
            
            // Reached once the dictionary is empty; resetting _process lets the next added hit
            // start a fresh routine.
            ClearAlpha();
            _process = null;
        }

        private void HandleAddItem(object sender, GenericPairEventArgs<int, HitInfo> args)
        {
            TryStartProcess();
        }

        private void ClearAlpha()
        {
            for (var i = 0; i < hitSettings.Count; i++)
            {
                hitSettings[i].alphaSetter.alpha = 0;
            }
        }

        private void TryStartProcess()
        {
            if (Model.HitDict.Count > 0 && _process == null)
            {
                // The routine runs on the factory's processor, and the returned handle is stored
                // so that uninit can stop it.
                _process = factory.RegisterIEnumerateProcessor(Process());

            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.HitDict.OnAddItem.RemoveSubscription(HandleAddItem);
            if (_process != null)
            {
                _process.Stop();
                _process = null;
            }

            // Alpha is cleared here as well, so the indicators are hidden however the routine
            // ended.
            ClearAlpha();
        }
    }
}
