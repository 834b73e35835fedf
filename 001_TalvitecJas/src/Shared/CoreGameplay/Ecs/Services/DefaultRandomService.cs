/*
 * Wraps one System.Random to give raw ints and floats between two bounds, which may be passed in
 * either order.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public sealed class DefaultRandomService : IRandomService
    {
        private readonly Random _random;

        public DefaultRandomService()
        {
            _random = new Random();
        }

        public int Int() {
            return _random.Next();
        }

        public float FloatBetween(float a, float b) {
            var value = (float) _random.NextDouble();
            // Range is the absolute width. For example, FloatBetween(5, 2) gives a range of 3 and
            // a result of 2 + 3 * value, counted up from the lower bound.
            var range = a > b ? a - b: b - a;
            return a > b ? b + range * value : a + range * value;
        }
    }
}
