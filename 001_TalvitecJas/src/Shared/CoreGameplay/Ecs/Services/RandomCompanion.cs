/*
 * Picks a list element using the absolute value of rnd.Int() modulo items.Count as the index; an
 * empty list makes the modulo throw.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public static class RandomCompanion
    {
        public static T OneOf<T>(this IRandomService rnd, IReadOnlyList<T> items) {
            var index = System.Math.Abs(rnd.Int()) % items.Count;
            return items[index];
        }
    }
}
