/*
 * Plays a show animation with DOTween when Init is called: the target snaps to a start scale and
 * tweens to the configured scale. Any earlier tween is killed first, and Uninit kills the running
 * tween.
 */
using DG.Tweening;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentStartDoTweenScale : MonoBehaviour, IGuiViewAnimationComponent
    {
        [SerializeField] private Transform target;
        [SerializeField] private ScalerSettings showState;
        
        /// <summary>
        /// Scale the target snaps to before tweening; the default is 0.8 on every axis.
        /// </summary>
        [SerializeField] private Vector3 startScale = Vector3.one * 0.8f;
        
        private Tween _tween;
        
        public void Init(IProcessAggregator processAggregator)
        {
            // Killing the old tween first stops two tweens fighting over localScale if Init is
            // called again.
            StopTween();
            
            target.localScale = startScale;
            _tween = target.DOScale(showState.scale, showState.duration);
            
            // The settings choose between a built-in ease type and a custom curve; only one of
            // them is applied.
            if (showState.useEase)
            {
                _tween.SetEase(showState.ease);
            }
            else
            {
                _tween.SetEase(showState.easeCurve);
            }
            
        }

        public void Uninit()
        {
            StopTween();
        }

        private void StopTween()
        {
            if (_tween != null)
            {
                _tween.Kill();
                _tween = null;
            }
        }
    }
}
