/*
 * Tests an int against a configured value using the selected comparison type.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ComparisonCondition : Condition
    {
        [SerializeField] private ComparisionType comparisionType;
        [SerializeField] private int value = 0;

        public override bool Check(int checkValue)
        {
            switch (comparisionType)
            {
                case ComparisionType.Equal:
                    return value == checkValue;
                case ComparisionType.NotEqual:
                    return value != checkValue;
                case ComparisionType.Greater:
                    // The configured value is the left operand; e.g. value 5 with Greater and
                    // checkValue 3 gives 5 > 3, true.
                    return value > checkValue;
                case ComparisionType.GreaterOrEqual:
                    return value >= checkValue;
                case ComparisionType.Less:
                    return value < checkValue;
                case ComparisionType.LessOrEqual:
                    return value <= checkValue;
                default:
                    // An enum value that none of the cases handle throws rather than returning a
                    // result.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
