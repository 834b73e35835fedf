using System.IO;

namespace Talvitec.Jas.Client.TA.Editor
{
    /// <summary>
    /// File helpers for the art tools.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Makes sure the directory exists. With isFilePath the path names a file, and the
        /// directory that holds it is created.
        /// </summary>
        public static void CheckAndCreateDirectory(string path, bool isFilePath)
        {
            var directory = isFilePath ? Path.GetDirectoryName(path) : path;
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
