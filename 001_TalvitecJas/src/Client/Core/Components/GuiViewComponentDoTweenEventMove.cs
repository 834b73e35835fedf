/*
 * Plays a DOTween local move on every model event. Each target jumps to its from pivot's local
 * position and tweens to its to pivot's local position, using its own duration and ease. Running
 * tweens on the targets are killed before each play and again on Uninit.
 */
using System.Collections.Generic;
using DG.Tweening;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentDoTweenEventMove : GuiViewComponentBase<ModelComponentEvent<EventsSystem.Args.GameEventArgs>>
    {
        [SerializeField]
        private List<Settings> moveTargets;

        protected override void CustomInit()
        {
            base.CustomInit();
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
            foreach (var target in moveTargets)
            {
                // Snapping to the start point first means every play starts from the same place,
                // wherever the last tween left the target.
                target.moveTarget.localPosition = target.pivotFrom.localPosition;
                target.moveTarget.DOLocalMove(target.pivotTo.localPosition, target.duration, false)
                    .SetEase(target.ease);
            }
        }

        private void StopTween()
        {
            foreach (var target in moveTargets)
            {
                // DOKill(false) stops the tween without completing it, so the target stays where
                // it was.
                target.moveTarget.DOKill(false);
            }
        }

        /// <summary>
        /// Only the pivots' localPosition is read, so their values are in the pivots' own parent
        /// space and are applied in moveTarget's parent space.
        /// </summary>
        [System.Serializable]
        private class Settings
        {
            public RectTransform pivotFrom;
            public RectTransform pivotTo;
            public RectTransform moveTarget;
            public Ease ease;
            public float duration = 0.5f;
        }
    }
}
