/*
 * Animates the float attribute named by its description, using that name as its prioritized
 * channel. Before a removal request, each frame moves the attribute toward the description's value
 * by a factor from the enter curve at Time. After a request it moves toward the base attribute's
 * value using the exit curve at the time since the request, and it completes once within 0.01.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class CurveAttributeAnimatedCameraInfluence : BaseInfluence, IPrioritizedCameraInfluence
    {
        private string AttributeName { get; }
        private string BaseAttributeName { get; }
        public override string AttributeInfluence => AttributeName;
        public int Priority { get; }
       
        private readonly CurveAttributeAnimatedCameraInfluenceDescription _description;

        public CurveAttributeAnimatedCameraInfluence(CurveAttributeAnimatedCameraInfluenceDescription description)
        {
            _description = description;
            Priority = description.Priority;
            AttributeName = description.ModifyAttributeName;
            BaseAttributeName = description.BaseAttributeName;
        }

        protected override void CustomExecute()
        {
            base.CustomExecute();

            var attribute = AttributeContainer.GetAttributeValue<FloatAttribute>(AttributeName);

            if (RemoveProcess)
            {
                var baseValue = AttributeContainer.GetAttributeValue<FloatAttribute>(BaseAttributeName);

                var t = _description.exitBehaviour.Evaluate(TimeFromRemoveRequest);
                // Lerp clamps its factor to 0..1: a curve value of 5 with DeltaTime 0.02 moves 10
                // toward 20 by a tenth, to 11, and a factor of 1 or more snaps.
                var lerp = Mathf.Lerp(attribute.Value, baseValue.Value, t * DeltaTime);
                attribute.Set(lerp);
                AttributeContainer.SetAttributeValue(AttributeName, attribute);

                if (Mathf.Abs(attribute.Value - baseValue.Value) < 0.01f)
                {
                    AttributeContainer.SetAttributeValue(AttributeName, attribute);
                    Completed = true;
                }
            }
            else
            {
                var t = _description.enterBehaviour.Evaluate(Time);
                var lerp = Mathf.Lerp(attribute.Value, _description.value, t * DeltaTime);
                attribute.Set(lerp);
                AttributeContainer.SetAttributeValue(AttributeName, attribute);
            }
        }
    }
}
