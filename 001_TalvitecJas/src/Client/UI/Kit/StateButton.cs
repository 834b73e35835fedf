/*
 * Button whose visual state is shown by switching child GameObjects on and off instead of tinting
 * or sprite swaps. For each assigned state object, DoStateTransition sets it active exactly when
 * the new selection state matches it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.Kit
{
    public sealed class StateButton : Button
    {
        [SerializeField]
        private GameObject _defaultState;

        [SerializeField]
        private GameObject _hoveredState;

        [SerializeField]
        private GameObject _pressedState;

        [SerializeField]
        private GameObject _disabledState;

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // In edit mode nothing is toggled, so the objects keep whatever active flags they have
            // in the editor.
            if (!Application.isPlaying)
            {
                return;
            }

            if (_defaultState != null)
            {
                // Selected counts as the default look, so a focused but not hovered button shows
                // the default object.
                _defaultState.SetActive(state is SelectionState.Normal or SelectionState.Selected);
            }

            if (_hoveredState != null)
            {
                _hoveredState.SetActive(state is SelectionState.Highlighted);
            }

            if (_pressedState != null)
            {
                _pressedState.SetActive(state is SelectionState.Pressed);
            }

            if (_disabledState != null)
            {
                _disabledState.SetActive(state is SelectionState.Disabled);
            }
        }
    }
}
