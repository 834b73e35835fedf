/*
 * Condition that is true when any child condition is true for the value, with a serialized default
 * for an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    [Serializable]
    public class OrCondition : Condition
    {
        [SerializeField] private List<Condition> conditions;
        [SerializeField] private bool defaultValue;
        
        public override bool Check(int value)
        {
            if (conditions.Count == 0)
            {
                return defaultValue;
            }

            // Children are checked in order and the loop stops at the first true one. Example:
            // with [false, true, X], X is never checked and the result is true; when none is true,
            // false is returned.
            var result = false;

            foreach (var condition in conditions)
            {
                result = condition.Check(value);
                
                if (result)
                {
                    break;
                }
            }

            return result;

        }
    }
}
