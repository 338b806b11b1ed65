/*
 * Fixes the settings of one recording session at construction, with read-only properties. The user
 * level can override the requested recording type, and the mode decides whether an interval is
 * kept.
 */
using Octave.WaterMeter.Security;

namespace Octave.WaterMeter.Recording
{
    public class RecordingConfiguration
    {
        /// <summary>
        /// Sentinel stored in RecordingInterval whenever the mode is not Auto.
        /// </summary>
        public const int InfiniteRecording = -1;
        public const int SecondInMinutes = 60;

        public int FolderMaxSize { get; private set; }

        public int FileMaxSize { get; private set; }

        public string RecordingFolder { get; private set; }

        public string FileBaseName { get; private set; }

        public int RecordingInterval { get; private set; }

        public RecordingMode RecordingMode { get; private set; }

        public RecordingType RecordingType { get; private set; }

        public int RecordingOutputInterval { get; private set; }

        public RecordingConfiguration(int pFolderMaxSize, int pFileMaxSize, string pRecordingFolder, string pFileBaseName, int pRecordingInterval, RecordingMode pRecordingMode, RecordingType pRecordingType, int pRecordingOutputInterval, UserLevel pUserLevel)
        {
            FolderMaxSize = pFolderMaxSize;
            FileMaxSize = pFileMaxSize;
            RecordingFolder = pRecordingFolder;
            FileBaseName = pFileBaseName;
            RecordingMode = pRecordingMode;
            // A Distributor always gets OutputStream, whatever type was requested.
            RecordingType = pUserLevel == UserLevel.Distributor ? RecordingType.OutputStream : pRecordingType;
            RecordingOutputInterval = pRecordingOutputInterval;
            // Starts as -1 and is replaced only in Auto mode.
            RecordingInterval = InfiniteRecording;
            if (RecordingMode == RecordingMode.Auto)
            {
                // Scaled by 60: for example, 5 becomes 300. Very large inputs overflow int without
                // an error.
                RecordingInterval = pRecordingInterval*SecondInMinutes;
            }
        }
    }
}
