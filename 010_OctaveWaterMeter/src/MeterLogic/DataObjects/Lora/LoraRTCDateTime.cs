using System;
using System.Reflection;
using log4net;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Lora
{
    /// <summary>
    /// A LoRa-Version of RTC-time-date object
    /// </summary>
    /// <remarks>
    /// The difference is the ability to support timeZones
    /// </remarks>
    public class LoraRTCDateTime
    {
        /// <summary>
        /// One logger shared by all instances, named after this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Cached result of BuildDateTime; it is refreshed only by Update and the copy constructor,
        /// so setting RTCDate or RTCTime directly leaves it stale.
        /// </summary>
        private DateTime m_systemDateTime;

        public static LoraRTCDateTime From(LoraTimeStampDTO pRtcDateTimeDTO)
        {
            return new LoraRTCDateTime(pRtcDateTimeDTO);
        }
        /// <summary>
        /// Constructor from integration DTO to data object
        /// </summary>
        /// <param name="pRTCDateTimeDTO">LoRa time stamp integration DTO</param>
        /// <remarks>
        /// The constructor is use to creates the data object that is flat (int, date, string)
        /// From the data object is easer to understand and it is completely Agnostic object for the application.
        /// in case of integration data change the only place to make code changes are in the DTOs and the Convertor.
        /// </remarks>
        public LoraRTCDateTime(LoraTimeStampDTO pRTCDateTimeDTO)
        {
            Update(pRTCDateTimeDTO);
        }

        /// <summary>
        /// Copy constructor of LoRa RTC DateTime
        /// </summary>
        /// <remarks>Use new instance of date and time in the copied object</remarks>
        /// <param name="pLoraRTCDateTime">The LoRa timestamp object to copy from</param>
        public LoraRTCDateTime(LoraRTCDateTime pLoraRTCDateTime)
        {
            // The date and time parts are cloned so later changes to the source do not reach the
            // copy.
            TimeZoneInfo = pLoraRTCDateTime.TimeZoneInfo;
            TimeZoneOffset = pLoraRTCDateTime.TimeZoneOffset;
            RTCTime = new LoraRTCTime(pLoraRTCDateTime.RTCTime);
            RTCDate = new RTCDate(pLoraRTCDateTime.RTCDate);
            DayLight = pLoraRTCDateTime.DayLight;
            IsValid = pLoraRTCDateTime.IsValid;
            BuildDateTime();
        }

        /// <summary>
        /// Gets or sets the time zone info.
        /// </summary>
        public byte TimeZoneInfo { get; set; }

        /// <summary>
        /// Gets or sets the time zone for the timeStamp
        /// </summary>
        public sbyte TimeZoneOffset { get; set; }

        /// <summary>
        /// Gets the time zone offset is minutes
        /// </summary>
        public double TimeZoneOffsetInMinutes
        {
            get
            {
                // The offset counts quarter hours, so it is multiplied by 15.
                return TimeZoneOffset * 15;
            }
        }

        /// <summary>
        /// Gets or sets the RTC LoRa time object
        /// </summary>
        public LoraRTCTime RTCTime { get; set; }

        /// <summary>
        /// Gets or sets the RTC LoRa date object
        /// </summary>
        public RTCDate RTCDate { get; set; }

        /// <summary>
        /// Gets the RTC common .NET Date and Time object
        /// </summary>
        public DateTime SystemDateTime
        {
            get
            {
                return m_systemDateTime;
            }
        }

        /// <summary>
        /// Gets or sets the day light mode status
        /// </summary>
        /// <remarks>Day light (Summer time) mode, indicates the summer or winter time</remarks>
        public LoraDayLightMode DayLight { get; set; }

        /// <summary>
        /// Set the data validity
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Builds the C# DateTime object from date and time object
        /// </summary>
        private void BuildDateTime()
        {
            try
            {
                // The device year counts from 2000, so 24 becomes 2024; seconds are dropped and
                // the result has unspecified kind.
                m_systemDateTime = new DateTime(RTCDate.Year + 2000, (int)RTCDate.Month, (int)RTCDate.Date, (int)RTCTime.Hours, (int)RTCTime.Mintues, 0);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                Log.Debug(argumentOutOfRangeException.Message, argumentOutOfRangeException);
                // An impossible device date, such as month 0, falls back to the local current
                // time, so SystemDateTime never throws but may not match the device.
                m_systemDateTime = DateTime.Now;
            }
            catch (Exception exception)
            {
                Log.Debug(exception.Message, exception);
                m_systemDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Convert this instance of LoRa RTC (includes date and time and time zone info)
        /// to DTO object that is needed to pass to OctaveComm integration layer.
        /// </summary>
        /// <returns>LoRa time stamp DTO instance</returns>
        /// <remarks>
        /// The integration layer is independent for making integration between the Data access layer to the data object layer.
        /// There for it needs this method to perform the transition for a internal object to the DTO. 
        /// </remarks>
        public LoraTimeStampDTO ToDTO()
        {
                // The flat fields are copied from the nested DTOs, so both forms in the result
                // always agree.
                var rtcDTO = RTCDate.ToDTO();
                var rtcTimeDTO = RTCTime.ToDTO();
            return new LoraTimeStampDTO(true)
            {
                RTCDateDTO = rtcDTO,
                RTCTimeDTO = rtcTimeDTO,
                Minute = rtcTimeDTO.RTC_Minutes,
                Hour = rtcTimeDTO.RTC_Hours,
                Seconds = rtcTimeDTO.RTC_Seconds,
                Month = rtcDTO.RTC_Month,
                Day = rtcDTO.RTC_Date,
                Year = rtcDTO.RTC_Year,
                TimeZoneOffset = TimeZoneOffset,
                TimeZone = TimeZoneInfo,
                WeekDay = rtcDTO.RTC_WeekDay,
                DST = (DayLight == LoraDayLightMode.Enable ? true : false),

                IsValid = IsValid
            };
        
        }

        /// <summary>
        /// Updates this instance of data object with the DTO.
        /// </summary>
        /// <param name="pRTCDateTimeDTO">LoRa time stamp integration DTO</param>
        /// <remarks>
        /// This method is an end of 'pipeline' in the OctaveComm.
        /// It means that after update is done, raw communication data (serial protocol format) is not exists
        /// and only data objects exists.
        /// </remarks>
        public void Update(LoraTimeStampDTO pRTCDateTimeDTO)
        {
            // Prepare time zone info
            TimeZoneInfo = pRTCDateTimeDTO.TimeZone;
            TimeZoneOffset = pRTCDateTimeDTO.TimeZoneOffset;
            // DST maps to 1 or 0 of LoraDayLightMode, Enable and Disable.
            DayLight = (LoraDayLightMode)(pRTCDateTimeDTO.DST ? 1 : 0);

            // Prepare date from timestamp data
            RTCDate = DataObjects.RTCDate.From(new RTCDateDTO()
                {
                    RTC_Month = (byte)pRTCDateTimeDTO.Month,
                    RTC_Date = (byte)pRTCDateTimeDTO.Day,
                    RTC_WeekDay = (byte)pRTCDateTimeDTO.WeekDay,
                    RTC_Year = (byte)pRTCDateTimeDTO.Year
                });

            // Prepare time from timestamp data
            RTCTime = LoraRTCTime.From(new LoraRTCTimeDTO()
                {
                    RTC_Hours = (byte)pRTCDateTimeDTO.Hour,
                    RTC_Minutes = (byte)pRTCDateTimeDTO.Minute,
                    RTC_Seconds = pRTCDateTimeDTO.Seconds
                }); 
            // The clock is rebuilt last, after both parts are set, since BuildDateTime reads them.
            IsValid = pRTCDateTimeDTO.IsValid;
            BuildDateTime();
        }

        /// <summary>
        /// compare between LoRa RTC objects
        /// </summary>
        /// <returns>time and date are same</returns>
        public static bool Equals(LoraRTCDateTime obj1, LoraRTCDateTime obj2)
        {
            // Time zone, daylight mode and validity are not compared.
            bool isEqual = (LoraRTCTime.Equals(obj1.RTCTime, obj2.RTCTime) && DataObjects.RTCDate.Equals(obj1.RTCDate, obj2.RTCDate));

            return isEqual;
        }

        /// <summary>
        /// Not equals LoRa objects
        /// </summary>
        /// <returns>time and date aren't same</returns>
        public static bool NotEquals(LoraRTCDateTime obj1, LoraRTCDateTime obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
