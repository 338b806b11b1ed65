namespace Octave.Communication.OctaveComm.Adapter
{
    using System;

    using Octave.Communication.OctaveComm.Adapter.DataTypes;
    using Octave.Communication.Service.Operations.MeterLogs;

    /// <summary>
    /// EventType starts as Unknown until a subclass or caller assigns a real type.
    /// </summary>
    public abstract class BaseEventLogItemDTO
    {
        public BaseEventLogItemDTO()
        {
            this.EventType = LogsEventType.Unknown;
        }

        public DateTime StampDateTime { get; set; }

        public LogsEventType EventType { get; set; }

        public byte Description { get; set; }

        public abstract string ToString(LogFormat logFormat, DateTime timeStamp);

        /// <summary>
        /// The date order comes from LogFormat; any value other than European falls back to
        /// month-first. Example: 5 March 2024 14:07 gives "05/03/24 14:07" or "03/05/24 14:07". "/"
        /// is the culture's date separator, so the output can differ by locale.
        /// </summary>
        protected string DateTimeToString(LogFormat logFormat, DateTime dateTime)
        {
            string dateTimeString;
            // Set DateTime formats.
            if (logFormat == LogFormat.European)
            {
                dateTimeString = dateTime.ToString("dd/MM/yy H:mm");
            }
            else
            {
                dateTimeString = dateTime.ToString("MM/dd/yy H:mm");
            }
            return dateTimeString;
        }
    }
}
