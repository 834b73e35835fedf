/*
 * Shortcuts for string and int BundleLists. Each passes two lambdas: an identity, which lets an
 * element convert to whatever type the list expects, and one that reads a value back with AsString
 * or AsInt. The overloads start from nothing, from a live Bundle or from a BundleSnapshot.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public static class BundleList {
        public static BundleList<string> OfStrings() {
            return new BundleList<string>(a => a, a => a.AsString());
        }

        public static BundleList<string> OfStrings(Bundle bundle) {
            return new BundleList<string>(bundle, a => a, a => a.AsString());
        }

        public static BundleList<string> OfStrings(BundleSnapshot bundle) {
            return new BundleList<string>(bundle, a => a, a => a.AsString());
        }

        public static BundleList<int> OfInts() {
            return new BundleList<int>(a => a, a => a.AsInt());
        }

        public static BundleList<int> OfInts(Bundle bundle) {
            return new BundleList<int>(bundle, a => a, a => a.AsInt());
        }

        public static BundleList<int> OfInts(BundleSnapshot bundle) {
            return new BundleList<int>(bundle, a => a, a => a.AsInt());
        }
    }
}
