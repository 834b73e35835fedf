/*
 * Reports whether a game mode uses beacons: true only for Tutorial and BeaconRush.
 */
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes {
    public static class GameModeExtensions {
        public static bool HasBeacons(this GameMode mode) {
            return mode == GameMode.Tutorial || mode == GameMode.BeaconRush;
        }
    }
}
