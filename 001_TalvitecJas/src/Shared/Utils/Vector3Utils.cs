using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    /// <summary>
    /// Helpers for the horizontal XZ plane and for tolerant vector comparison.
    /// </summary>
    public static class Vector3Utils
    {
        /// <summary>
        /// Distance with height ignored.
        /// </summary>
        public static float LateralDistance(this Vector3 a, Vector3 b) => Vector3.Distance(a.ToLateral(), b.ToLateral());

        /// <summary>
        /// Возвращает нормализованный горизонтальный вектор (y = 0)
        /// </summary>
        public static Vector3 ToLateralNormalized(this Vector3 vector) => new Vector3(vector.x, 0, vector.z).normalized;

        /// <summary>
        /// Возвращает горизонтальный вектор (y = 0)
        /// </summary>
        public static Vector3 ToLateral(this Vector3 vector) => new Vector3(vector.x, 0, vector.z);

        /// <summary>
        /// Проверяет, что длинна вектора равна или почти равна 0
        /// </summary>
        public static bool IsAlmostZero(this Vector2 vector, float epsilon = 0.01f) =>
            vector.x < epsilon && vector.x > -epsilon &&
            vector.y < epsilon && vector.y > -epsilon;

        /// <summary>
        /// Проверяет, что длинна вектора равна или почти равна 0
        /// </summary>
        public static bool IsAlmostZero(this Vector3 vector, float epsilon = .01f)
        {
            // A per-axis box test with strict bounds, not a length test. (0.009, 0.009, 0.009)
            // passes although its length is about 0.0156.
            return vector.x < epsilon && vector.x > -epsilon
                && vector.y < epsilon && vector.y > -epsilon
                && vector.z < epsilon && vector.z > -epsilon;
        }
        
        /// <summary>
        /// Получить, почти равны ли векторы
        /// </summary>
        public static bool AlmostEqual(this Vector3 a, Vector3 b, float epsilon = .01f)
        {
            // Each axis of the difference must be under epsilon on its own.
            return (a - b).IsAlmostZero(epsilon);
        }
    }
}
