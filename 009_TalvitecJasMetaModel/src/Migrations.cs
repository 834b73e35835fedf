/*
 * Stores and reads a player's last migration version in an item with id "migrations", under the
 * key "last". SetLastVersion creates that item first when it is missing. GetLastVersion returns 0
 * when either the item or the key is absent, so a player with nothing stored reads as version 0.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public static class Migrations
    {
        private static readonly ItemId MigrationsItemId = ItemId.ValueOf("migrations");
        private static readonly BundleKey LastMigrationVersionKey = "last";

        public static void SetLastVersion(Player player, int version)
        {
            if (!player.Items.FindById(MigrationsItemId).TryGet(out var item))
            {
                item = player.Items.New(MigrationsItemId.SymbolKey);
            }

            item[LastMigrationVersionKey] = version;
        }

        public static int GetLastVersion(Player player)
        {
            if (!player.Items.FindById(MigrationsItemId).TryGet(out var item))
            {
                return 0;
            }

            if (!item.TryGet(LastMigrationVersionKey, out var value))
            {
                return 0;
            }

            return value.AsInt();
        }
    }
}
