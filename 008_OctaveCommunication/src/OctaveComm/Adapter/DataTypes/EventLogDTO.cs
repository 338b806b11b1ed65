/*
 * Holds a list of event log items and writes them as text lines, optionally shifting each meter
 * timestamp onto the local clock.
 */
using Octave.Communication.Service.Operations.MeterLogs;
using System;
using System.Collections.Generic;
using System.IO;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EventLogDTO : Log.BaseLog
    {
        public EventLogDTO()
        {
            ListDataEventLogItemDTO = new List<BaseEventLogItemDTO>();
        }

        public EventLogDTO(LogTime time, LogFormat format) :
            base(time, format)
        {
            ListDataEventLogItemDTO = new List<BaseEventLogItemDTO>();
        }

        public List<BaseEventLogItemDTO> ListDataEventLogItemDTO { get; set; }

        public override void WriteLog(StreamWriter file, RTCDateTimeDTO rtcMeterNow, DateTime dateTime, Func<RTCDateTimeDTO, DateTime> func)
        {
            // An empty list writes only a marker line and a blank line, with no header.
            if (ListDataEventLogItemDTO.Count == 0)
            {
                file.WriteLine("*** NO EVENTS LOGS ***");
                file.WriteLine($" ");
                return;
            }
                
            file.WriteLine($" ");
            file.WriteLine("Date Time\tType\tStatus\r\n");

            // The meter's current time comes from func once, before the loop, so every item is
            // shifted against the same instant.
            DateTime DtMeterNow = func(rtcMeterNow);
            DateTime DtLocalNow = DateTime.Now;
            foreach (var itemEventLog in ListDataEventLogItemDTO)
            {
                DateTime dateTimeLog = itemEventLog.StampDateTime;

                // In Local mode, a stamp earlier than the meter's current time keeps its age. With
                // meter now 10:00, stamp 09:30 and local now 10:05, it prints as 09:35. Stamps
                // that are not earlier than meter now stay unchanged.
                if (LogTime == LogTime.Local)
                {
                    if (DtMeterNow > dateTimeLog)
                    {
                        TimeSpan dTime = DtMeterNow.Subtract(dateTimeLog);
                        dateTimeLog = DtLocalNow.Subtract(dTime);
                    }
                }
                var sb = itemEventLog.ToString(LogFormat, dateTimeLog);
                file.WriteLine($"{sb}");                
            }
            file.WriteLine(file.NewLine);
        }
    }
}
