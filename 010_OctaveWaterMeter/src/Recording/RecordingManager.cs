/*
 * Starts and stops recording on the meter through the communication service and tracks whether a
 * recording is active. The flag becomes true only in the start operation's completion callback,
 * and it is cleared at once on stop, before the stop operation is sent. LoadLastRecordingOutput
 * returns the .txt files of the newest recording, treating files created in the same minute as one
 * recording.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Octave.Communication.Service;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Communication.Service.Operations.Recording;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording.Delegates;

namespace Octave.WaterMeter.Recording
{
    public sealed class RecordingManager
    {
        private readonly IMeterCommService m_meterCommService;
        private bool m_recording;

        public RecordingManager(IMeterCommService pMeterCommService)
        {
            m_meterCommService = pMeterCommService;
            m_recording = false;
        }

        public bool Recording
        {
            get { return m_recording; }
        }

        public void StartRecording(RecordingConfiguration pRecordingConfiguration, EventType pSelectedEventType, RecordingStartDelegate pRecordingStartDelegate)
        {
            // The recording type and event type are cast to uint and ushort for the operation.
            var operation = new StartRecordingOperation(pRecordingConfiguration.FileMaxSize, pRecordingConfiguration.FolderMaxSize, pRecordingConfiguration.RecordingFolder, (uint)pRecordingConfiguration.RecordingType,
                                                        pRecordingConfiguration.RecordingInterval,
                                                        pRecordingConfiguration.FileBaseName, pRecordingConfiguration.RecordingOutputInterval, (ushort)pSelectedEventType);

            m_meterCommService.ExecuteOperationAsync(operation, pOperation =>
                {
                    // Set asynchronously, so Recording stays false until the meter confirms, and a
                    // failed start leaves it false. The caller's delegate is optional.
                    m_recording = pOperation.IsOperationSuccessful();
                    if (pRecordingStartDelegate != null)
                    {
                        pRecordingStartDelegate(pOperation.IsOperationSuccessful());
                    }
                });
        }

        public void StopRecording()
        {
            // Cleared before the stop is sent, and no completion callback is given, so Recording
            // reads false even if the stop fails.
            m_recording = false;
            var operation = new StopRecordingOperation();
            m_meterCommService.ExecuteOperationAsync(operation, null);
        }

        public void RecordingCompleted()
        {
            StopRecording();
        }

        public List<string> LoadLastRecordingOutput(string pDirectory)
        {
            if (pDirectory == null)
            {
                throw new ArgumentNullException("pDirectory");
            }
            if (!Directory.Exists(pDirectory))
            {
                throw new DirectoryNotFoundException();
            }

            var files = Directory.GetFiles(pDirectory);
            if (!files.Any())
            {
                return new List<string>();
            }

            // Extension matching is ordinal and case-sensitive, so ".TXT" files are skipped.
            // Sorting by creation time makes each group's key the earliest time in that group.
            var dirList = files.Select(p => new FileInfo(p)).Where(p => p.Exists && p.Extension.Equals(".txt")).OrderBy(p => p.CreationTime).ToList();
            if (!dirList.Any())
            {
                return new List<string>();
            }
            // For example, files created at 10:15:02 and 10:15:58 share a group, while one created
            // at 10:16:01 starts a new group.
            var groupbyFileTime = dirList.GroupBy(p => p.CreationTime, new FileTimeCompare()).ToList();

            // Picks the group whose key is latest, then finds it by exact key. This works because
            // the keys come from real file times.
            DateTime lastRecordingTime = groupbyFileTime.Max(p => p.Key);
            return groupbyFileTime.First(p => p.Key == lastRecordingTime).Select(p => p.FullName).ToList();
        }
    }

    /// <summary>
    /// Two times are equal when they match from year through minute. Seconds and smaller parts are
    /// ignored, and DateTime.Kind is not considered.
    /// </summary>
    public class FileTimeCompare : IEqualityComparer<DateTime>
    {
        public bool Equals(DateTime pX, DateTime pY)
        {
            return pX.Year == pY.Year && pX.Month == pY.Month && pX.Day == pY.Day && pX.Hour == pY.Hour && pX.Minute == pY.Minute;
        }

        public int GetHashCode(DateTime pDateTime)
        {
            // Every key gets the same hash, so grouping depends on Equals alone and each lookup
            // compares against every existing group.
            return 0;
        }
    }
}
