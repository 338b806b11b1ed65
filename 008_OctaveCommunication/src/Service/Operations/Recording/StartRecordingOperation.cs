/*
 * Configures a meter's recording through the adapter and then starts it, as one operation. The
 * constructor only stores its eight arguments. DoOperation sends them in a fixed sequence of seven
 * adapter calls: store sizes, folder, file base name, event interval, start, event type, and
 * finally events mode switched on. After each call the response goes to
 * CheckForErrorAndUpdateStatus. A true result ends the sequence at once, so no later call is made.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Recording
{
    /// <summary>
    /// Start recording operation class
    /// </summary>
    public class StartRecordingOperation : OperationBase
    {
        /// <summary>
        /// Values are captured at construction and never changed. Each is passed unaltered to one
        /// adapter call in DoOperation, and the file and folder sizes share a single call.
        /// </summary>
        private readonly int m_recordingFileSize;
        private readonly int m_recordingFolderSize;
        private readonly string m_recordingFolder;
        private readonly uint m_recordingTypeMask;
        private readonly int m_recordingInterval;
        private readonly string m_fileBaseName;
        /// <summary>
        /// Sent through SetRecordingEventInterval. This is separate from m_recordingInterval, which
        /// goes with the type mask to StartRecording.
        /// </summary>
        private readonly int m_recordingOutputInterval;
        private readonly ushort m_eventType;

        /// <summary>
        /// StartRecordingOperation consturctor
        /// </summary>
        /// <param name="pRecordingFileSize">record file size</param>
        /// <param name="pRecordingFolderSize">recording folder size</param>
        /// <param name="pRecordingFolder">recording folder</param>
        /// <param name="pRecordingTypeMask">recording type mask</param>
        /// <param name="pRecordingInterval">recording interval</param>
        /// <param name="pFileBaseName">file base name</param>
        /// <param name="pRecordingOutputInterval">output interval</param>
        /// <param name="pEventType">event type</param>
        public StartRecordingOperation(int pRecordingFileSize,
                                       int pRecordingFolderSize,
                                       string pRecordingFolder,
                                       uint pRecordingTypeMask,
                                       int pRecordingInterval,
                                       string pFileBaseName,
                                       int pRecordingOutputInterval,
                                       ushort pEventType)
        {
            m_recordingFileSize = pRecordingFileSize;
            m_recordingFolderSize = pRecordingFolderSize;
            m_recordingFolder = pRecordingFolder;
            m_recordingTypeMask = pRecordingTypeMask;
            m_recordingInterval = pRecordingInterval;
            m_fileBaseName = pFileBaseName;
            m_recordingOutputInterval = pRecordingOutputInterval;
            m_eventType = pEventType;
        }

        /// <summary>
        /// do the required operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">tao adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // The storage limits, folder and base name are all set before StartRecording is
            // called, so recording begins with them already in place.
            GeneralResponse localResponse = pOctaveCommAdapter.SetRecordingStoreSizes(m_recordingFileSize, m_recordingFolderSize);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            localResponse = pOctaveCommAdapter.SetRecordingFolder(m_recordingFolder);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            localResponse = pOctaveCommAdapter.SetRecordingBaseName(m_fileBaseName);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            localResponse = pOctaveCommAdapter.SetRecordingEventInterval(m_recordingOutputInterval);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            // Calls already made are not undone when a later step fails. If this call succeeds but
            // SetEventType fails, recording has been started while this operation leaves the event
            // type and events mode unset.
            localResponse = pOctaveCommAdapter.StartRecording(m_recordingTypeMask, m_recordingInterval);
            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            localResponse = pOctaveCommAdapter.SetEventType(new MeterEventTypeDTO { EventType = m_eventType });
            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            // The last step's response is still passed to CheckForErrorAndUpdateStatus. Its return
            // value is ignored because no step follows that it could skip.
            localResponse = pOctaveCommAdapter.SetEventsMode(true);
            CheckForErrorAndUpdateStatus(localResponse);
        }
    }
}
