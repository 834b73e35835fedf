/*
 * Plays a DOTween punch scale on every target each time the model event fires. Init records each
 * target's scale. Before a new punch and on Uninit, running tweens are killed and the recorded
 * scales restored, so repeated events do not build on each other.
 */
using System.Collections.Generic;
using DG.Tweening;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentDoTweenEventPunchScale : GuiViewComponentBase<ModelComponentEvent<EventsSystem.Args.GameEventArgs>>
    {
        [SerializeField]
        private List<ScalerSettings> targets;

        /// <summary>
        /// Entry i holds the scale of targets[i], recorded in CustomInit.
        /// </summary>
        private readonly List<Vector3> _originalScales = new List<Vector3>();

        protected override void CustomInit()
        {
            base.CustomInit();
            _originalScales.Clear();
            foreach(var target in targets)
            {
                _originalScales.Add(target.target.localScale);
            }
            Model.OnEvent.AddSubscription(HandleEvent);
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveSubscription(HandleEvent);
            StopTween();
        }

        private void HandleEvent(object sender, EventsSystem.Args.GameEventArgs args)
        {
            StopTween();
            foreach (var target in targets)
            {
                // The punch is added on top of the restored scale: vibrato sets how many
                // oscillations occur, and elasticity sets how far they swing back past the base
                // scale.
                target.target.DOPunchScale(target.punch, target.duration, target.vibrato, target.elasticity);
            }
        }

        private void StopTween()
        {
            for (int i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                target.target.DOKill(false);
                // A killed punch can leave the target partly scaled, so the recorded scale is put
                // back.
                target.target.localScale = _originalScales[i];
            }
        }

        [System.Serializable]
        private class ScalerSettings
        {
            public Transform target;
            public Vector3 punch = Vector3.one;
            public float duration = 0.5f;
            public int vibrato = 10;
            public float elasticity = 1f;
        }
    }
}
