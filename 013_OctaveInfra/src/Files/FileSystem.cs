using System;
using System.IO;

namespace Octave.Infra.Files
{
    /// <summary>
    /// File checks and the program's shared folders under the common application data folder.
    /// </summary>
    public static class FileSystem
    {
        private static readonly string CommonApplicationFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Octave");

        public static string CommonApplicationLogFolderPath => Path.Combine(CommonApplicationFolderPath, "Logs");

        public static string CommonApplicationCameraImagesFolderPath => Path.Combine(CommonApplicationFolderPath, "CameraImages");

        public static bool FileExists(string pPath)
        {
            return File.Exists(pPath);
        }
    }
}
