/*
 * log4net pattern converter that writes the common application log folder path into a formatted
 * pattern.
 */
using System.IO;
using log4net.Util;
using Octave.Infra.Files;

namespace Octave.UI.Application
{
    public class LogFileConverter : PatternConverter
    {
        #region Methods

        #region Protected

        /// <summary>
        /// Ignores pState, so every call writes the same path.
        /// </summary>
        protected override void Convert(TextWriter pWriter, object pState)
        {
            pWriter.Write(FileSystem.CommonApplicationLogFolderPath);
        }

        #endregion

        #endregion
    }
}
