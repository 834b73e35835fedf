/*
 * Evaluates designer-configured float and bool conditions. Any always matches, Less and Greater
 * are strict, and Eq uses a tolerance of 0.01. An unknown condition value throws
 * ArgumentOutOfRangeException.
 */
using System;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public static class ConditionsUtils
    {
        public static bool IsMatch(float value, FloatCase predicate)
        {
            switch (predicate.condition)
            {
                case FloatCase.Condition.Any:
                    return true;
                case FloatCase.Condition.Less:
                    return value < predicate.value;
                case FloatCase.Condition.Greater:
                    return value > predicate.value;
                case FloatCase.Condition.Eq:
                    return FloatUtils.AlmostEqual(value, predicate.value, 0.01f);
                default:
                    throw new ArgumentOutOfRangeException(nameof(predicate), predicate, null);
            }
        }

        public static bool IsMatch(bool value, BoolCase predicate)
        {
            switch (predicate)
            {
                case BoolCase.Any:
                    return true;
                case BoolCase.True:
                    return value;
                case BoolCase.False:
                    return !value;
                default:
                    throw new ArgumentOutOfRangeException(nameof(predicate), predicate, null);
            }
        }
    }
}
