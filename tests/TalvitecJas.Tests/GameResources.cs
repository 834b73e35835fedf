using System.IO;
using System.Runtime.CompilerServices;

namespace TalvitecJas.Tests
{
    /// <summary>
    /// The game's Resources folder in this repository, found from this file's own path, for the
    /// tests that point the Resources stand-in at it.
    /// </summary>
    internal static class GameResources
    {
        public static readonly string Folder = Path.GetFullPath(Path.Combine(ThisFolder(), "..", "..", "001_TalvitecJas", "Resources"));

        private static string ThisFolder([CallerFilePath] string path = "") => Path.GetDirectoryName(path);
    }
}
