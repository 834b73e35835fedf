/*
 * Combines a serialized list of conditions with logical AND, stopping at the first one that fails;
 * an empty list returns the configured default instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    [System.Serializable]
    public class AndCondition : Condition
    {
        [SerializeField] private List<Condition> conditions = null;
        [SerializeField] private bool defaultValue;

        public override bool Check(int value)
        {
            // With no child conditions the result is defaultValue, not the usual AND identity of
            // true.
            if (conditions.Count == 0)
                return defaultValue;

            foreach (var c in conditions)
            {
                if (!c.Check(value))
                    return false;
            }

            return true;
        }
    }
}
