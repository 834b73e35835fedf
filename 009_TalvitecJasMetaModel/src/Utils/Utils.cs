/*
 * Clamps a float into [min, max]: Clamp(5, 0, 3) gives 3, Clamp(-1, 0, 3) gives 0, and NaN passes
 * through because both comparisons are false.
 */
namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class Utils
    {
        public static float Clamp(this float value, float min, float max)
        {
            if (value < min)
            {
                value = min;
            }
            else if(value > max)
            {
                value = max;
            }

            return value;
        }
    }
}
