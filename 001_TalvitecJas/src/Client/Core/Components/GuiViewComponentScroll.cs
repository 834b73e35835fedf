/*
 * Scrolls a ScrollRect whenever the model's target transform changes, so that target is brought
 * into view with a configurable offset. The move is worked out from content and target positions
 * in viewport-local space and written to the content's anchoredPosition, only on axes the
 * ScrollRect allows. Nothing is scrolled at init; only later changes move the content.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentScroll : GuiViewComponentBase<ModelComponentTransform>
    {
        [SerializeField] private ScrollRect scroll;
        [SerializeField] private Vector2 offset;
        [SerializeField] private bool anySide;
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Target.OnValueChanged.AddSubscription(HandleMove);
        }

        private void HandleMove(object sender, GenericEventArg<Transform> args)
        {
            var scrollRect = scroll.viewport;
            var scrollContent = scroll.content;
            
            var target = args.Value;

            var contentPosition = scrollContent.anchoredPosition;
            
            Vector3 move;

            if (anySide)
            {
                // Content position minus target position, both in viewport space, plus offset;
                // this becomes the new anchoredPosition.
                move = scrollRect.InverseTransformPoint(scrollContent.position) - scrollRect.InverseTransformPoint(target.position) + new Vector3(offset.x,offset.y);

                // A positive x here means the content would move left of where it is now.
                var deltaMove = contentPosition - (Vector2) move; 
                
                if (scroll.horizontal)
                {
                    if (deltaMove.x > 0)
                    {
                        // In that case the target is shifted a viewport width further. Example:
                        // current x 0 and move -300 give delta 300, so x becomes -300 plus the
                        // viewport width.
                        move += new Vector3(scrollRect.rect.width, 0);
                    }
                }
            }
            else
            {
                move = scrollRect.InverseTransformPoint(scrollContent.position) - scrollRect.InverseTransformPoint(target.position) + new Vector3(offset.x,offset.y);

            }
            
            // Axes the ScrollRect cannot scroll keep their current coordinate.
            scrollContent.anchoredPosition =
                new Vector2(scroll.horizontal ? move.x : contentPosition.x,
                   scroll.vertical ? move.y : contentPosition.y);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Target.OnValueChanged.RemoveSubscription(HandleMove);
        }
    }
}
