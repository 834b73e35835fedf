/*
 * Stores a rented flag in the "rented" attribute of an item's backing data; an item without the
 * attribute reads as not rented.
 */
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rent {
    public static class RentableItemMixin {
        static readonly BundleKey RentedAttr = "rented";

        public static bool IsRented(this IRentableItem item) {
            return item.BackedItem.FindAsBool(RentedAttr).GetOrElse(false);
        }

        public static void SetRented(this IRentableItem item, bool value) {
            item.BackedItem[RentedAttr] = value;
        }
    }
}
