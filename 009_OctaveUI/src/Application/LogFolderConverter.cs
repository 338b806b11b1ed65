/*
 * log4net pattern converter that writes the common application log folder path wherever its
 * pattern is used.
 */
using System.IO;
using log4net.Util;
using Octave.Infra.Files;

namespace Octave.UI.Application
{
    public class LogFolderConverter : PatternConverter
    {
        #region Methods

        #region Protected

        /// <summary>
        /// pState is unused, so every call produces the same folder path.
        /// </summary>
        protected override void Convert(TextWriter pWriter, object pState)
        {
            pWriter.Write(FileSystem.CommonApplicationLogFolderPath);
        }

        #endregion

        #endregion
    }
}
