/*
 * Holds downloaded meter log items and writes them as tab-separated text. DataLogDTO.WriteLog
 * picks a header from the first item's concrete type. It back-dates the first timestamp from a
 * reference time by Duration minutes per item, and scales each item's positive and negative
 * readings by a power of ten chosen by LogPrecision. Each item then formats its own line from
 * those values. BaseLog carries the time mode and date format, BaseDataLogItemDTO supplies date
 * formatting, and DataLogItemErrorDTO prints a failed-packet message in place of readings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.MeterLogs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes.Log
{
    public class DataLogDTO : BaseLog
    {
        public DataLogDTO()
        {
            ListDataLogItemDTO = new List<BaseDataLogItemDTO>();
        }

        public DataLogDTO(LogTime time, LogFormat format, byte logPrecision) : base(time, format)
        {
            LogPrecision = logPrecision;
            ListDataLogItemDTO = new List<BaseDataLogItemDTO>();
        }

        public List<BaseDataLogItemDTO> ListDataLogItemDTO { get; set; }
        public byte LogPrecision { get; set; }
        public ushort Duration { get; set; }

        public string FormatDataLogHeader()
        {
            return "Date Time\tPositive\tNegative";
        }

        public string FormatPressureLogHeader()
        {
            return "Date Time\tPositive\tNegative\tPressure \t Minimum \t Maximum \t Average";
        }
        /// <summary>
        /// Only the first item's type decides the header, so a list that mixes pressure and plain
        /// items gets one header for all of them. The list must not be empty; WriteLog checks this
        /// before calling.
        /// </summary>
        private void WriteLogHeader(StreamWriter file)
        {
            string FormatLogHeader;
            if (ListDataLogItemDTO[0].GetType() == typeof(PressureDataLogItemDTO))
            {
                FormatLogHeader = FormatPressureLogHeader();
            }
            else
            {
                FormatLogHeader = FormatDataLogHeader();
            }
            file.WriteLine(" ");
            file.WriteLine(FormatLogHeader);
        }

        /// <summary>
        /// func turns the meter's RTC reading into a DateTime. dateTime is the timestamp given to
        /// the last item in the list, and earlier items are spaced back from it.
        /// </summary>
        public override void WriteLog(StreamWriter file, RTCDateTimeDTO rtcMeterNow, DateTime dateTime, Func<RTCDateTimeDTO, DateTime> func)
        {
            // An empty list prints a marker and returns before WriteLogHeader runs, since that
            // method would otherwise index item 0.
            if (ListDataLogItemDTO.Count == 0)
            {
                file.WriteLine("*** NO LOGS ***");
                file.WriteLine(" ");
                return;
            }
            file.WriteLine(" ");
            WriteLogHeader(file);

            var meterNow = func(rtcMeterNow);

            double[] logPrecisionLogs = { 1, 10, 100, 1000, 10000, 100000 };

            DateTime adjusetedTimeStamp;
            // In local-time mode, when the meter clock is at or ahead of dateTime, the gap between
            // them is kept but re-anchored to the PC clock. For example, meter now 12:00 and
            // dateTime 11:30 give dateTime = PC now minus 30 minutes.
            if (LogTime == LogTime.Local && meterNow >= dateTime)
            {
                var distanceFromStart = meterNow.Subtract(dateTime);
                dateTime = DateTime.Now.Subtract(distanceFromStart);
            }
            // Example: with 4 items and Duration 15, the start is 45 minutes before dateTime, so
            // the items print at -45, -30, -15 and 0 minutes.
            adjusetedTimeStamp = dateTime.AddMinutes(-((ListDataLogItemDTO.Count - 1) * Duration));
            foreach (var dataLogItemDTO in ListDataLogItemDTO)
            {
                var positive = dataLogItemDTO.Positive;
                var negative = dataLogItemDTO.Negative;
                // LogPrecision is a count of decimal places, so 2 turns a raw 1234 into 12.34.
                // Values of 6 or more leave the readings unscaled.
                if (this.LogPrecision < logPrecisionLogs.Length)
                {
                    positive = positive / logPrecisionLogs[this.LogPrecision];
                    negative = negative / logPrecisionLogs[this.LogPrecision];
                }
                var toString = dataLogItemDTO.ToString(adjusetedTimeStamp, LogFormat, positive, negative);
                file.WriteLine(toString);
                // The timestamp advances for every item, error items included, so a failed packet
                // still uses up one Duration slot.
                adjusetedTimeStamp = adjusetedTimeStamp.AddMinutes(Duration);
            }
            // Passing NewLine to WriteLine ends the block with two line breaks.
            file.WriteLine(file.NewLine);
        }
    }

    /// <summary>
    /// Positive and Negative hold the raw readings. WriteLog scales them and passes the results to
    /// ToString, which each subclass uses to build its line.
    /// </summary>
    public abstract class BaseDataLogItemDTO
    {
        public double Positive { get; set; }
        public double Negative { get; set; }

        /// <summary>
        /// European prints the day first. Hours use the 24-hour clock without a leading zero, as in
        /// "05/03/21 7:05".
        /// </summary>
        public string DateTimeToString(DateTime dateTime, LogFormat format)
        {
            string date;
            if (format == LogFormat.European)
            {
                date = dateTime.ToString("dd/MM/yy") + " " + dateTime.ToString("H:mm");
            }
            else
            {
                // Any format other than European prints the month first.
                date = dateTime.ToString("MM/dd/yy") + " " + dateTime.ToString("H:mm");
            }
            return date;
        }

        public abstract string ToString(DateTime curDateTime, LogFormat logFormat, double positive, double negative);
    }

    /// <summary>
    /// Base for log kinds that write themselves to a stream. LogTime decides whether DataLogDTO
    /// re-anchors timestamps to the PC clock, and LogFormat decides the date order.
    /// </summary>
    public abstract class BaseLog
    {
        public abstract void WriteLog(StreamWriter file, RTCDateTimeDTO rtcMeterNow, DateTime dateTime, Func<RTCDateTimeDTO, DateTime> func);
        public BaseLog()
        {
        }

        public BaseLog(LogTime time, LogFormat format)
        {
            LogTime = time;
            LogFormat = format;
        }
        public RTCDateTimeDTO RTCDateTimeDTO { get; set; }

        public LogTime LogTime { get; set; }
        public LogFormat LogFormat { get; set; }
    }

    /// <summary>
    /// Takes the place of a log item for a packet that failed to download. Its line ignores the
    /// timestamp and readings and reports the packet number, range and response status.
    /// </summary>
    public class DataLogItemErrorDTO : BaseDataLogItemDTO
    {
        private int _packet;
        private int _start;
        private int _end;
        private ResponseStatus _responseStatus;

        public DataLogItemErrorDTO(int packet, int start, int end, ResponseStatus responseStatus)
        {
            _packet = packet;
            _start = start;
            _end = end;
            _responseStatus = responseStatus;
        }

        public override string ToString(DateTime curDateTime, LogFormat logFormat, double positive, double negative)
        {
            return string.Format("Failure to download log packet number {0} , from {1} to {2}, with error {3}", _packet, _start, _end, _responseStatus);
        }
    }
}
