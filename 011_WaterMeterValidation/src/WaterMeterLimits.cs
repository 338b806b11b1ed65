/*
 * Central table of validation limits for water meter settings, built on Limit<T>. Some settings
 * groups are nested classes with instance fields, handed out fresh by a Get_ method. Others are
 * static classes whose Limit fields are shared by every caller, so changing Min, Max or Values on
 * one of them affects all later checks everywhere. Unit-dependent flow bounds are computed through
 * UnitsConverter. Separate methods build the list of display units each meter model may offer, and
 * a helper writes such a list to an XML file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace WaterMeter.Validation
{
    public class WaterMeterLimits
    {
        #region ENCODER_PULSES

        /// <summary>
        /// Fields here are per instance, so each ENCODER_PULSES_Limit owns its Limit objects and
        /// edits to it stay local.
        /// </summary>
        public class ENCODER_PULSES_Limit
        {
            public Limit<byte> uchPulseMode = new Limit<byte>(0, 3);
            /// <summary>
            /// Values 1500 and 2000 are accepted even though they lie above the 2 to 0x1c8 range,
            /// because Check lets listed values through.
            /// </summary>
            public Limit<ushort> ushPulseWidth = new Limit<ushort>(2, 0x1c8) { Values = new List<ushort> { 1500, 2000 } };
            public Limit<byte> uchUnit = new Limit<byte>(0, 0xa);
            public Limit<ushort> Resolution = new Limit<ushort>(0, 8);
        }

        /* ENCODER_PULSES limits*/
        public static WaterMeterLimits.ENCODER_PULSES_Limit Get_ENCODER_PULSES_Limit(MeterType meterType)
        {
            // A new object is built on each call, so a caller can adjust its limits without
            // touching anyone else's.
            return new ENCODER_PULSES_Limit();
        }
        #endregion ENCODER_PULSES

        #region E_HOLIDAY
        public class E_HOLIDAY_Limits
        {
            public Limit<byte> mode = new Limit<byte>(0, 3);
            /// <summary>
            /// ucEnDis_Com accepts 0 through 0x17, which is 23.
            /// </summary>
            public Limit<byte> ucEnDis_Com = new Limit<byte>(0, 0x17);
        }
        public static E_HOLIDAY_Limits Get_E_HOLIDAY_Limits(MeterType meterType)
        {
            return new E_HOLIDAY_Limits();
        }
        #endregion E_HOLIDAY

        #region COMM_MODE
        public class COMM_MODE_Limits
        {
            /// <summary>
            /// mode accepts 0 through 0x10, which is 16.
            /// </summary>
            public Limit<uint> mode = new Limit<uint>(0, 0x10);
        }
        public static COMM_MODE_Limits Get_COMM_MODE_Limits(MeterType meterType)
        {
            return new COMM_MODE_Limits();
        }
        #endregion COMM_MODE

        #region Q4_20_PARAM_Limit
        /// <summary>
        /// All four bounds are static and shared, and each allows -10000 up to 9999 inclusive. No
        /// format is given, so ToString prints default double text.
        /// </summary>
        public static class Q4_20_PARAM_Limit
        {
            public static Limit<double> min = new Limit<double>(-10000, 9999);
            public static Limit<double> max = new Limit<double>(-10000, 9999);
            public static Limit<double> min_Low = new Limit<double>(-10000, 9999);
            public static Limit<double> min_High = new Limit<double>(-10000, 9999);
        }
        #endregion

        #region CALIB_PARAM_MCU_Limit
        public static class CALIB_PARAM_MCU_Limit
        {
            /// <summary>
            /// The ends -1 and 1 are themselves In, because Check rejects only values strictly past
            /// a bound.
            /// </summary>
            public static Limit<double> DSOS = new Limit<double>(-1, 1);
            public static Limit<double> DZC = new Limit<double>(-1, 1);
        }
        #endregion CALIB_PARAM_MCU_Limit

        #region COMMUNICATION

        /// <summary>
        /// 0 to 255 spans every byte, so checking a byte against this limit always gives In.
        /// </summary>
        public static Limit<byte> GetCommunicationTimeoutLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<byte>(0, 255);
        }

        #endregion COMMUNICATION

        #region ENCODER_CONFIG

        public static class ENCODER_CONFIG_Limit
        {
            public static Limit<byte> uchExtPowerAndEncFormat = new Limit<byte>(0, 2);
            public static Limit<byte> uchTPOR = new Limit<byte>(10, 100);
            public static Limit<byte> uch2W_ClockFreq = new Limit<byte>(40, 60);
            public static Limit<float> fVsenseThreshold = new Limit<float>(0, 99999);
            /// <summary>
            /// Limits built with the parameterless constructor have Min and Max of 0. Until they
            /// are reassigned, only 0 or a listed value passes; this holds for each such field in
            /// this class.
            /// </summary>
            public static Limit<byte> uch2W_PulseWidth = new Limit<byte>();
            public static Limit<ushort> ushBatteryAccessThreshold = new Limit<ushort>();

            public static Limit<byte> uchPointPosition = new Limit<byte>(0, 5);
            public static Limit<byte> uchNumOfDigits = new Limit<byte>(1, 8);
            public static Limit<byte> uchManufacturerId = new Limit<byte>();
            public static Limit<byte> uchVolumeUnit = new Limit<byte>();
            public static Limit<byte> uchFlowUnit = new Limit<byte>(0, 4);
            public static Limit<ushort> uiSendFlags = new Limit<ushort>(0, 3);
            public static Limit<byte> uchFlowType = new Limit<byte>();
            public static Limit<byte> uchVolumeType = new Limit<byte>();
        }
        #endregion ENCODER_CONFIG

        #region ENCODER_PARAM
        public static class ENCODER_PARAM_Limits
        {
            public static Limit<byte> ushTimeUpdateMode = new Limit<byte>(0, 2);
            /// <summary>
            /// Minutes run 1 to 59, so 0 gives Below and 60 gives Above.
            /// </summary>
            public static Limit<byte> EachAlarm_Minutes = new Limit<byte>(1, 59);
            public static Limit<byte> uchCounterType = new Limit<byte>(0, 4);
            /// <summary>
            /// uchAlarmsDisEn accepts 1 to 128, so 0 gives Below.
            /// </summary>
            public static Limit<byte> uchAlarmsDisEn = new Limit<byte>(1, 128);
            public static Limit<byte> uchResolution = new Limit<byte>(0, 7);
        }
        #endregion ENCODER_PARAM

        #region ENCODER_MODE
        public static class ENCODER_MODE_Limits
        {
            public static Limit<byte> uchEncoderOutPulses = new Limit<byte>(0, 3);
        }
        #endregion

        #region OCTAVE_EVENT_TYPE
        public static class OCTAVE_EVENT_TYPE_Limit
        {
            public static Limit<ushort> event_type = new Limit<ushort>(0, 3);
        }
        #endregion OCTAVE_EVENT_TYPE

        #region RTC_DATE

        public static class RTC_DATE_Limit
        {
            public static int Get_RTC_Year_Limit()
            {
                // Gives the current year minus 2000, so the result is zero or positive and changes
                // with the system clock.
                return DateTime.Now.Year - 2000;
            }
            /// <summary>
            /// The year has no Limit object here; callers get only a number from
            /// Get_RTC_Year_Limit.
            /// </summary>
            public static Limit<byte> RTC_WeekDayLimit = new Limit<byte>(1, 7);
            public static Limit<byte> RTC_MonthLimit = new Limit<byte>(1, 12);
            /// <summary>
            /// The day is checked without regard to month, so 31 is In for any month.
            /// </summary>
            public static Limit<byte> RTC_DayOfMonth = new Limit<byte>(1, 31);
        }
        #endregion

        #region GENERIC

        public static Limit<byte> GetEventOnOffLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<byte>(0, 1);
        }

        /// <summary>
        /// Min and Max are both 1, so only 1 is In; 0 gives Below and 2 gives Above.
        /// </summary>
        public static Limit<ushort> GetSystemTickLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<ushort>(1, 1);
        }

        /// <summary>
        /// Uses the same single-value range as the system tick.
        /// </summary>
        public static Limit<ushort> GetMeasureTickLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<ushort>(1, 1);
        }
        #endregion Generic

        #region Alarms

        /// <summary>
        /// Converts 10000 through UnitsConverter.FromMeterHour into the requested unit, then
        /// formats it with F3 and parses it back, which rounds the bound to three decimals. For
        /// example, a converted 123.45678 becomes 123.457. Both steps use the current culture, so
        /// the parse reads the same separator the format wrote.
        /// </summary>
        public static Limit<double> GetFlowAlarmHighLimit(MeterType meterType, DisplayUnit units)
        {
            double maxFlow = Convert.ToDouble(UnitsConverter.FromMeterHour(units, 10000).ToString("F3"));
            return new Limit<double>(0, maxFlow, "F3");
        }
        #endregion Alarms

        #region Measurements

        #region Flow

        /// <summary>
        /// Gives the same bound and format as GetFlowAlarmHighLimit but computes it separately, so
        /// a change to one does not reach the other.
        /// </summary>
        public static Limit<double> GetFlowLimits(MeterType meterType, DisplayUnit units)
        {
            double maxFlow = Convert.ToDouble(UnitsConverter.FromMeterHour(units, 10000).ToString("F3"));
            return new Limit<double>(0, maxFlow, "F3");
        }
        #endregion Flow

        #endregion Measurements

        #region OCTAVE_PARAM
        public static Limit<uint> GetTable3ExtendedParamsLimit(MeterType meterType = MeterType.Sonata)
        {
            // Accepts 1 to 23 inclusive; 0 gives Below and 24 gives Above.
            return new Limit<uint>(1, 23);
        }

        public static Limit<uint> GetTable3ParamsLimit(MeterType meterType = MeterType.Sonata)
        {
            // Uses the same 1 to 23 range as the extended parameters.
            return new Limit<uint>(1, 23);
        }

        public static Limit<byte> GetGeomtryLengthLimit(MeterType meterType = MeterType.Sonata)
        {
            // Length and diameter each accept 1 to 250, so 0 gives Below.
            return new Limit<byte>(1, 250);
        }

        public static Limit<byte> GetGeomtryDiameterLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<byte>(1, 250);
        }

        public static Limit<byte> GetAccumulatorPrecisionLimit(MeterType meterType = MeterType.Sonata)
        {
            return new Limit<byte>(0, 5);
        }

        /// <summary>
        /// A 4-digit LCD lowers the top precision from 5 to 3, so a precision of 4 is Above there
        /// but In for every other LCD type.
        /// </summary>
        public static Limit<byte> GetAccumulatorPrecisionLimit(MeterType meterType, LCDType lcd)
        {
            byte max = 5;
            if (lcd == LCDType.Type_4_Digit_LCD)
                max = 3;
            return new Limit<byte>(0, max);
        }

        public static Limit<byte> GetToggleAlternateTimerLimit(MeterType meterType = MeterType.Allegro)
        {
            // Accepts 0 to 10 inclusive.
            return new Limit<byte>(0, 10);
        }
        #endregion OCTAVE_PARAM

        public static ObservableCollection<DisplayUnit> GetOctaveDisplayUnits(SecLevel userLevel, HolidayMode holidayMode)
        {
            // Starts from every DisplayUnit in the order Enum.GetValues returns them. A new
            // collection is built per call, so callers may edit it freely.
            ObservableCollection<DisplayUnit> DisplayUnits = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>());
            DisplayUnits.Remove(DisplayUnit.SEPERATOR_B);
            DisplayUnits.Remove(DisplayUnit.PERCENT);
            DisplayUnits.Remove(DisplayUnit.mA);

            // In either fixed holiday mode, the list becomes exactly FlowRateM3HVolumem3 followed
            // by SEPERATOR_B. SEPERATOR_B comes back here even though it was removed above.
            if (holidayMode == HolidayMode.En_FixedReadingOnLcd || holidayMode == HolidayMode.En_FixedFlow)
            {
                DisplayUnits.Clear();
                DisplayUnits.Add(DisplayUnit.FlowRateM3HVolumem3);
                DisplayUnits.Add(DisplayUnit.SEPERATOR_B);
            }

            return DisplayUnits;
        }

        public static ObservableCollection<DisplayUnit> GetAllegroDisplayUnits(LCDType lcdType, SecLevel userLevel, HolidayMode holidayMode)
        {
            // Allegro starts by dropping eight units, SEPERATOR_B among them, so its list never
            // offers the separator.
            ObservableCollection<DisplayUnit> DisplayUnits = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>());
            DisplayUnits.Remove(DisplayUnit.N_m3);
            DisplayUnits.Remove(DisplayUnit.Lb);
            DisplayUnits.Remove(DisplayUnit.Rsvd1);
            DisplayUnits.Remove(DisplayUnit.Rsvd2);
            DisplayUnits.Remove(DisplayUnit.Rsvd3);
            DisplayUnits.Remove(DisplayUnit.PERCENT);
            DisplayUnits.Remove(DisplayUnit.mA);
            DisplayUnits.Remove(DisplayUnit.SEPERATOR_B);

            if (holidayMode == HolidayMode.En_FixedFlow || holidayMode == HolidayMode.En_FixedReadingOnLcd)
            {
                DisplayUnits.Remove(DisplayUnit.Rsvd3);
                DisplayUnits.Remove(DisplayUnit.PERCENT);
                DisplayUnits.Remove(DisplayUnit.mA);
                DisplayUnits.Remove(DisplayUnit.I2);
                DisplayUnits.Remove(DisplayUnit.I3);
                DisplayUnits.Remove(DisplayUnit.I);
            }
            else if (lcdType == LCDType.Type_7_Digit_LCD)
            {
                DisplayUnits.Remove(DisplayUnit.Rsvd3);
                DisplayUnits.Remove(DisplayUnit.PERCENT);
                DisplayUnits.Remove(DisplayUnit.mA);
            }
            return DisplayUnits;
        }

        public static ObservableCollection<DisplayUnit> GetSonataDisplayUnits(LCDType lcdType, SecLevel userLevel, HolidayMode holidayMode)
        {
            // Sonata first drops only N_m3, Lb, Rsvd1, Rsvd2 and Rsvd3, so PERCENT, mA and
            // SEPERATOR_B are still present for the branches below.
            ObservableCollection<DisplayUnit> DisplayUnits = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>());
            DisplayUnits.Remove(DisplayUnit.N_m3);
            DisplayUnits.Remove(DisplayUnit.Lb);
            DisplayUnits.Remove(DisplayUnit.Rsvd1);
            DisplayUnits.Remove(DisplayUnit.Rsvd2);
            DisplayUnits.Remove(DisplayUnit.Rsvd3);

            // Fixed holiday modes also remove PERCENT, mA, I2, I3 and I. This branch is checked
            // before the LCD type, so a 7-digit LCD in a fixed mode loses all five.
            if (holidayMode == HolidayMode.En_FixedFlow || holidayMode == HolidayMode.En_FixedReadingOnLcd)
            {
                DisplayUnits.Remove(DisplayUnit.Rsvd3);
                DisplayUnits.Remove(DisplayUnit.PERCENT);
                DisplayUnits.Remove(DisplayUnit.mA);
                DisplayUnits.Remove(DisplayUnit.I2);
                DisplayUnits.Remove(DisplayUnit.I3);
                DisplayUnits.Remove(DisplayUnit.I);
            }
            else if (lcdType == LCDType.Type_7_Digit_LCD)
            {
                // A 7-digit LCD outside the fixed modes loses PERCENT and mA but keeps I2, I3 and
                // I.
                DisplayUnits.Remove(DisplayUnit.Rsvd3);
                DisplayUnits.Remove(DisplayUnit.PERCENT);
                DisplayUnits.Remove(DisplayUnit.mA);
            }
            return DisplayUnits;
        }

        public static void RecordDisplayUnitsHelper(MeterType meterType, SecLevel userLevel, HolidayMode holidayMode, ObservableCollection<DisplayUnit> DisplayUnits)
        {
            // The file name joins the three enum names with underscores, has no extension and is
            // relative to the current working directory.
            string path = string.Format("{0}_{1}_{2}", meterType, userLevel, holidayMode);
            XmlSerializer x = new XmlSerializer(typeof(ObservableCollection<DisplayUnit>));
            // StreamWriter replaces any existing file of that name. The using block closes the
            // file even if Serialize throws.
            using (StreamWriter sw = new StreamWriter(path))
            {
                x.Serialize(sw, DisplayUnits);
            }
        }
    }
}
