/*
 * Produces random test values from one shared Random and fresh GUIDs. Blueprint randomly picks
 * either a single bundle or a list of at least one bundle. List and Set take a generator delegate,
 * so any of these properties can fill a collection.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;


namespace Talvitec.Meta.Engine.TestKit
{
    public static class RandomKit
    {
        private static readonly Random Rnd = new();


        public static PlayerId PlayerId => new PlayerId(String);

        public static Blueprint Blueprint =>
            Bool
                ? new Blueprint(BlueprintId, Bundle, Set(() => Tag))
                : new Blueprint(BlueprintId, List(() => Bundle, 1), Set(() => Tag));

        public static bool Bool => Rnd.Next(2) != 0;

        public static string String => Guid.NewGuid().ToString("N");

        public static BlueprintId BlueprintId => BlueprintId.ValueOf(String);
        
        public static Tag Tag => Tag.ValueOf(Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Empty half the time; otherwise a Bundle with five fixed entries keyed by both strings
        /// and ints, whose "bool" value is drawn at random.
        /// </summary>
        public static BundleSnapshot Bundle =>
            Bool
                ? BundleSnapshot.Empty
                : new Bundle
                  {
                      [(BundleKey)"int"] = (BundleValue)1,
                      [(BundleKey)"str"] = (BundleValue)"str",
                      [(BundleKey)"bool"] = (BundleValue)Bool,
                      [(BundleKey)1] = (BundleValue)1,
                      [(BundleKey)2] = (BundleValue)2
                  }.CreateSnapshot();

        public static List<T> List<T>(Func<T> generator, int min = 0, int max = 10)
        {
            // Random.Next excludes max, so the defaults give 0 to 9 items, and Blueprint's min of
            // 1 gives 1 to 9.
            var count = Rnd.Next(min, max);
            var list = new List<T>(count);
            for (var i = 0; i < count; i++)
                list.Add(generator());
            return list;
        }

        public static HashSet<T> Set<T>(Func<T> generator, int min = 0, int max = 10)
        {
            // Duplicates from the generator collapse, so the set can hold fewer items than the
            // drawn count.
            return new HashSet<T>(List(generator, min, max));
        }
    }
}
