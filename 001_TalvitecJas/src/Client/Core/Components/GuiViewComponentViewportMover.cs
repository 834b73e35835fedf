/*
 * Keeps a screen-space UI element over a world-space target. A coroutine registered through the
 * factory runs once per frame, projecting the model's target position plus an offset through the
 * model's camera. Uninit stops the coroutine.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentViewportMover : GuiViewComponentBase<ModelComponentViewportMover>
    {
        [SerializeField, FormerlySerializedAs("_factory")] private ViewFactoryForComponents factory; 
        [SerializeField,FormerlySerializedAs("_offset")] private Vector3 offset;
        [SerializeField, Tooltip("То что будет двигаться"), FormerlySerializedAs("_moveTarget")] private Transform moveTarget;
        
        /// <summary>
        /// Handle of the running coroutine, kept so CustomUninit can stop it.
        /// </summary>
        private ICoroutineProcessor _process;

       
        private IEnumerator MoveProcess()
        {
            // The loop has no exit of its own; it ends only when the processor is stopped.
            while (true)
            {                
                
                // Frames where the camera or target is unset are skipped, so the element keeps its
                // last position.
                if (Model.camera != null  && Model.Target.Value != null)
                {
                    Vector3 target = Model.Target.Value.position + offset;
                    // WorldToScreenPoint returns pixel coordinates, which are assigned directly as
                    // the element's position.
                    Vector3 position = Model.camera.WorldToScreenPoint(target);
                    moveTarget.position = position;
                }

                yield return null;
            }
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            _process = factory.RegisterIEnumerateProcessor(MoveProcess());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            if (_process != null)
            {
                _process.Stop();
                _process = null;
            }
        }
    }
}
