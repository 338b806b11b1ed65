/*
 * Turns one native EVENT_STR meter event into a managed log item and formats it as a tab-separated
 * line. From casts the event type byte to LogsEventType and keeps the description byte. It builds
 * the timestamp from the struct's RTC fields. When those fields do not form a valid date, it falls
 * back to the current local time. ToString then picks one of three line formats depending on the
 * event type and description.
 */
using log4net;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.Operations.MeterLogs;
using System;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EventLogItemDTO : BaseEventLogItemDTO
    {
        /// <summary>
        /// One logger shared by all instances, named after this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const string MsiType = "MSI";
        public const string MsiTypeDescription = "1";
        public const string FoutaType = "FUOTA";
        /// <summary>
        /// Description value that, together with a Dry event type, makes ToString print the MSI
        /// label instead of the enum name.
        /// </summary>
        public const byte MsiCommunicationError = 0xAF;
        public const byte BinaryAlarm = 0x01;

        public LogsEventType EvenType { get; set; }

        internal static EventLogItemDTO From(EVENT_STR pEvStr)
        {
            // The event type byte is cast without a range check, so a value with no matching
            // LogsEventType member is still stored.
            var result = new EventLogItemDTO()
            {
                EvenType = (LogsEventType)pEvStr.bEvenType,
                Description = pEvStr.bDescription,
            };

            try
            {
                // The stored year is an offset added to 2000, and seconds are always set to zero.
                // A month of 0, or a day past the month's end, makes the DateTime constructor
                // throw an ArgumentOutOfRangeException.
                result.StampDateTime = new DateTime(pEvStr.EventTimeStamp.bRTCYear + 2000, pEvStr.EventTimeStamp.bRTCMonth, pEvStr.EventTimeStamp.bRTCDate,
                                         pEvStr.EventTimeStamp.bRTCHours, pEvStr.EventTimeStamp.bRTCMinutes, 0);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // An invalid RTC stamp is replaced by the local time at conversion and logged only
                // at debug level, so the item is still returned.
                result.StampDateTime = DateTime.Now;
                Log.Debug(e.Message, e);
            }

            return result;
        }

        /// <summary>
        /// The time written is the StampDateTime argument passed in. Inside this method that name
        /// refers to the parameter, not the property.
        /// </summary>
        public override string ToString(LogFormat logFormat, DateTime StampDateTime)
        {
            // A Dry event with description 0xAF prints as "<time>\tMSI\t1".
            if (EvenType == LogsEventType.Dry && Description == MsiCommunicationError)
            {
                return string.Format("{0}\t{1}\t{2}", DateTimeToString(logFormat, StampDateTime), MsiType, MsiTypeDescription);
            }

            // A Freeze event whose description is 2 or more prints "FUOTA" with the raw
            // description. A description of 0 or 1 falls through to the general format.
            if (EvenType == LogsEventType.Freeze && Description > 1)
            {
                return string.Format("{0}\t{1}\t{2}", DateTimeToString(logFormat, StampDateTime), FoutaType, Description);
            }

            // Enum.GetName returns null for an undefined event type, and string.Format then writes
            // an empty string in the middle column.
            return string.Format("{0}\t{1}\t{2}", DateTimeToString(logFormat, StampDateTime), Enum.GetName(typeof(LogsEventType), EvenType), Description);
        }
    }
}
