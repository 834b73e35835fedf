/*
 * Moves a message root vertically based on an offset state held in the model. When the state
 * changes, the view looks up that state's y value in offsetDictionary and writes it to
 * offsetTransform's anchored position, keeping x. The offset is applied only on a change; nothing
 * is set at init.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud
{
    public class ModelComponentMessageScreenRootOffset : ModelComponentBase
    {
        /// <summary>
        /// Current offset state; a new value raises OnValueChanged, which the view listens to.
        /// </summary>
        public readonly NotifierProperty<OffsetState> State = new NotifierProperty<OffsetState>();

        public enum OffsetState
        {
            Default,
            ContestZone
        }
    }

    public class GuiViewControllerMessageScreenRootOffset : GuiViewComponentBase<ModelComponentMessageScreenRootOffset>
    {
        [SerializeField] private SerializableDictionary<ModelComponentMessageScreenRootOffset.OffsetState, int> offsetDictionary;
        [SerializeField] private RectTransform offsetTransform;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.State.OnValueChanged.AddSubscription(OnStateChanged);
        }

        protected override void CustomUninit()
        {
            Model.State.OnValueChanged.RemoveSubscription(OnStateChanged);
            base.CustomUninit();
        }

        private void OnStateChanged(object sender, GenericEventArg<ModelComponentMessageScreenRootOffset.OffsetState> args)
        {
            // offsetDictionary needs an entry for every state the model can take, since the lookup
            // uses the indexer.
            SetYOffset(offsetDictionary[args.Value]);
        }

        private void SetYOffset(float offset)
        {
            var pos = offsetTransform.anchoredPosition;
            offsetTransform.anchoredPosition = new Vector2(pos.x, offset);
        }
    }
}
