/*
 * Toggles groups of GameObjects from an int value. Each group tests the value against its
 * condition and sets its targets' active state to activeValue on a match, or to the opposite
 * otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class
        GuiViewComponentGameObjectActivateWithIntCondition : GuiViewComponentIntBase
    {
        [Serializable]
        private class GroupConfig
        {
            public Condition condition;
            public List<GameObject> targets;
            public bool activeValue;
        }

        [SerializeField]
        private List<GroupConfig> groupConfigs;

        protected override void SetValue(int value)
        {
            foreach (var group in groupConfigs)
            {
                // For example, with activeValue false, a matching value hides the targets and a
                // non-matching value shows them.
                var needSwitch = group.condition.Check(value) ? group.activeValue : !group.activeValue;
                foreach (var target in group.targets)
                {
                    target.SetActive(needSwitch);
                }
            }
        }
    }
}
