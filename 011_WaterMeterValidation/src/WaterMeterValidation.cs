/*
 * Checks configuration structures bound for a water meter against range and allowed-value tables.
 * Each method returns Success (0) when every field passes, and Failure (1) at the first field that
 * fails. Most setters come in pairs: an IntPtr overload copies the unmanaged block into its
 * managed struct with Marshal.PtrToStructure (aliased here as Flags), then hands it to the struct
 * overload, which holds the checks. Limits come from WaterMeterLimits and the per-meter validation
 * managers, whose Check methods return 0 for an accepted value, so every test compares against 0.
 * All checks are skipped while the shared DisableValidation flag is true, which is its initial
 * value.
 */
using System;
using System.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Flags = System.Runtime.InteropServices.Marshal;
using System.Globalization;

namespace WaterMeter.Validation
{
    /// <summary>
    /// Holds no state besides DisableValidation, and every member is static, so callers use it
    /// without an instance.
    /// </summary>
    public class WaterMeterValidation
    {
        /// <summary>
        /// Return codes shared by every validator; Success is 0, matching the 0 that the limit
        /// Check methods return on a pass.
        /// </summary>
        public const int Success = 0;
        public const int Failure = 1;

        /// <summary>
        /// The pointer must address memory laid out as SYS_TICKS; PtrToStructure copies it into a
        /// managed struct before the checks run.
        /// </summary>
        public static int VELMERA_SetSystemTick_Validate(IntPtr ptr) => VELMERA_SetSystemTick_Validate(Flags.PtrToStructure<SYS_TICKS>(ptr));

        public static int VELMERA_SetSystemTick_Validate(SYS_TICKS sysTicks)
        {
            // This early return comes first in each validator, so while the flag is set none of
            // the limit lookups below run.
            if (DisableValidation) return Success;

            // Both tick fields are checked against the Sonata limits regardless of meter; a
            // failing system tick returns before the measure tick is examined.
            if ((WaterMeterLimits.GetSystemTickLimit(MeterType.Sonata).Check(sysTicks.sys_tick) != 0)) return Failure;
            if ((WaterMeterLimits.GetMeasureTickLimit(MeterType.Sonata).Check(sysTicks.mes_tick) != 0)) return Failure;

            return Success;
        }

        /// <summary>
        /// Pointer overload for the device identity; of its fields only the calibration date is
        /// validated.
        /// </summary>
        public static int VELMERA_SetMeterIDInfo_Validate(IntPtr ptr) => VELMERA_SetMeterIDInfo_Validate(Flags.PtrToStructure<DEV_ID>(ptr));

        public static int VELMERA_SetMeterIDInfo_Validate(DEV_ID devId)
        {
            if (DisableValidation) return Success;

            // The date is read as a number of day, month and year digits, so a leading zero on the
            // day is lost when it is turned into text; for example 10324 becomes "10324".
            string calibDate = devId.calib_date.ToString();

            // Only one zero is restored: "10324" becomes "010324", which parses as day 01, month
            // 03, year 24. A value of four or fewer digits stays shorter than six characters and
            // fails the exact parse.
            if (calibDate.Length < 6)
                calibDate = "0" + calibDate;

            // The parsed date is discarded; only whether the digits form a real calendar date
            // matters, so 310224 (31 February) fails. The fixed en-US culture keeps the parse
            // independent of the machine's regional settings.
            if (!DateTime.TryParseExact(calibDate, "ddMMyy", new CultureInfo("en-US"), DateTimeStyles.None,
              out var parsedDate)) return Failure;
            return Success;
        }

        public static int VELMERA_EventsMode_Validate(IntPtr evtOnOffPtr) => VELMERA_EventsMode_Validate(Flags.PtrToStructure<EVT_ONOFF>(evtOnOffPtr));

        public static int VELMERA_EventsMode_Validate(EVT_ONOFF evtOnOff)
        {
            // The braces below only form a block; the on_off flag is tested against the Sonata
            // limit for every meter.
            if (DisableValidation) return Success;
            {
                if ((WaterMeterLimits.GetEventOnOffLimit(MeterType.Sonata).Check(evtOnOff.on_off) != 0)) return Failure;
            }
            return Success;
        }

        public static int VELMERA_SetCommTimeOut_Validate(IntPtr commTimeOutPtr) => VELMERA_SetCommTimeOut_Validate(Flags.PtrToStructure<COMM_TIMEOUT>(commTimeOutPtr));

        public static int VELMERA_SetCommTimeOut_Validate(COMM_TIMEOUT commTimeOut)
        {
            if (DisableValidation) return Success;

            // time_interval is checked against the Sonata communication timeout limit.
            if ((WaterMeterLimits.GetCommunicationTimeoutLimit(MeterType.Sonata).Check(commTimeOut.time_interval) != 0)) return Failure;

            return Success;
        }

        public static int VELMERA_SetGeometryMeasurement_Validate(MeterType meterType, GEOMETRY geomtry)
        {
            if (DisableValidation) return Success;

            // Values above 255 are checked as 255 before the cast to byte, so a diameter of 300
            // fails rather than passing as 44. The diameter limit depends on meterType, while
            // the length limit is always the Sonata one.
            if ((WaterMeterLimits.GetGeomtryDiameterLimit(meterType).Check((byte)Math.Min(geomtry.diameter, byte.MaxValue)) != 0)) return Failure;
            if ((WaterMeterLimits.GetGeomtryLengthLimit(MeterType.Sonata).Check((byte)Math.Min(geomtry.length, byte.MaxValue)) != 0)) return Failure;

            return Success;
        }

        public static int VELMERA_SetGeometryMeasurement_Validate(MeterType meterType, IntPtr ptr) =>
            VELMERA_SetGeometryMeasurement_Validate(meterType, Flags.PtrToStructure<GEOMETRY>(ptr));

        public static int Set4_20mParams_Validate(IntPtr ptr) => Set4_20mParams_Validate(Flags.PtrToStructure<Q4_20_PARAM>(ptr));

        public static int Set4_20mParams_Validate(Q4_20_PARAM q420Param)
        {
            if (DisableValidation) return Success;

            // Starts as Failure and changes only when all four fields pass; && stops at the first
            // failed Check, so later fields are not examined.
            var result = Failure;

            if (WaterMeterLimits.Q4_20_PARAM_Limit.min.Check(q420Param.min) == 0 &&
                WaterMeterLimits.Q4_20_PARAM_Limit.max.Check(q420Param.max) == 0 &&
                WaterMeterLimits.Q4_20_PARAM_Limit.min_Low.Check(q420Param.min_Low) == 0 &&
                WaterMeterLimits.Q4_20_PARAM_Limit.min_High.Check(q420Param.min_High) == 0)
            {
                result = Success;
            }

            return result;
        }

        public static int SetAllegroConfig_Validate(ALLEGRO_CONFIG config)
        {
            if (DisableValidation) return Success;

            var result = Failure;

            // The transmit interval and alarm mask come from the Sonata part of the config, and
            // resolution and units from the common part. The enum fields are cast to int because
            // the Allegro allowed-value sets are checked as integers.
            if (AllegroValidationManager.InterfacePeriodLimit.Check(config.sonata_config.txIntervalInSeconds) == 0 &&
                AllegroValidationManager.ResolutionValues.Check((int)config.common_config.DisplayResolution) == 0 &&
                AllegroValidationManager.ModuleUnitsValues.Check((int)config.common_config.DisplayUnits) == 0 &&
                AllegroValidationManager.Alarms.Check(config.sonata_config.uAlarmEnable) == 0)
            {
                result = Success;
            }
            return result;
        }

        /// <summary>
        /// Copies the whole ALLEGRO_CONFIG, including its Sonata and common parts, before the
        /// checks read from both.
        /// </summary>
        public static int SetAllegroConfig_Validate(IntPtr ptr) => SetAllegroConfig_Validate(Flags.PtrToStructure<ALLEGRO_CONFIG>(ptr));

        public static int SetCalibParameters_Validate(CALIB_PARAM_MCU calibParamMcu)
        {
            if (DisableValidation) return Success;

            var result = Failure;

            // Only DSOS and DZC are checked here, each against its own fixed limit.
            if (WaterMeterLimits.CALIB_PARAM_MCU_Limit.DSOS.Check(calibParamMcu.DSOS) == 0 &&
                WaterMeterLimits.CALIB_PARAM_MCU_Limit.DZC.Check(calibParamMcu.DZC) == 0)
            {
                result = Success;
            }

            return result;
        }

        public static int SetCalibParameters_Validate(IntPtr ptr) => SetCalibParameters_Validate(Flags.PtrToStructure<CALIB_PARAM_MCU>(ptr));

        public static int SetCommMode_Validate(MeterType meterType, COMM_MODE commMode)
        {
            if (DisableValidation) return Success;

            // The mode enum is cast once to int because both managers' OutputTypes sets check
            // integer values.
            int mode = (int)commMode.mode;
            var result = Failure;

            // Neptune reuses the Sonata output types, and any meter type other than the three
            // listed passes without a check. For example, Allegro with a mode absent from the
            // Allegro set fails even if Sonata allows it.
            if ((meterType == MeterType.Allegro && AllegroValidationManager.OutputTypes.Check(mode) == 0) ||
                (meterType == MeterType.Sonata && SonataValidationManager.OutputTypes.Check(mode) == 0) ||
                (meterType == MeterType.Neptune && SonataValidationManager.OutputTypes.Check(mode) == 0) ||
                (meterType != MeterType.Allegro && meterType != MeterType.Sonata && meterType != MeterType.Neptune))
            {
                result = Success;
            }
            return result;
        }

        /// <summary>
        /// Copies COMM_MODE and defers to the struct overload, where the meter type chooses which
        /// output-type set applies.
        /// </summary>
        public static int SetCommMode_Validate(MeterType meterType, IntPtr ptr)
        {
            return SetCommMode_Validate(meterType, Flags.PtrToStructure<COMM_MODE>(ptr));
        }

        public static int SetDisplayProperties_Validate(MeterType meterType, DISPL_PROP displayProp)
        {
            if (DisableValidation) return Success;

            // Precision and alternate-timer limits depend on the meter type and are checked for
            // every type before the display-mode rules below.
            if ((WaterMeterLimits.GetAccumulatorPrecisionLimit(meterType).Check(displayProp.precision) != 0)) return Failure;

            if ((WaterMeterLimits.GetToggleAlternateTimerLimit(meterType).Check(displayProp.alt_mode_timer)) != 0) return Failure;

            // Sonata accepts any display mode. Neptune is matched against the Sonata display-mode
            // set, Allegro against its own, and other meter types pass.
            if (meterType == MeterType.Sonata) return Success;
            if (meterType == MeterType.Neptune && !SonataValidationManager.DisplayModes.Contains((DisplayMode)displayProp.displ_mode)) return Failure;
            if (meterType == MeterType.Allegro && !AllegroValidationManager.DisplayModes.Contains((DisplayMode)displayProp.displ_mode)) return Failure;
            return Success;
        }

        public static int SetDisplayProperties_Validate(MeterType meterType, IntPtr ptr) => SetDisplayProperties_Validate(meterType, Flags.PtrToStructure<DISPL_PROP>(ptr));

        public static int SetEncoderConfig_Validate(ENCODER_CONFIG encoderConfig)
        {
            if (DisableValidation) return Success;

            var result = Failure;

            // All thirteen encoder fields must lie within their ENCODER_CONFIG limits; the first
            // out-of-range field ends the chain and the method returns Failure.
            if (WaterMeterLimits.ENCODER_CONFIG_Limit.fVsenseThreshold.Check(encoderConfig.fVsenseThreshold) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uch2W_ClockFreq.Check(encoderConfig.uch2W_ClockFreq) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uch2W_PulseWidth.Check(encoderConfig.uch2W_PulseWidth) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchExtPowerAndEncFormat.Check(encoderConfig.uchExtPowerAndEncFormat) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchFlowType.Check(encoderConfig.uchFlowType) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchFlowUnit.Check(encoderConfig.uchFlowUnit) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchManufacturerId.Check(encoderConfig.uchManufacturerId) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchNumOfDigits.Check(encoderConfig.uchNumOfDigits) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchPointPosition.Check(encoderConfig.uchPointPosition) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchTPOR.Check(encoderConfig.uchTPOR) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uchVolumeType.Check(encoderConfig.uchVolumeType) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.uiSendFlags.Check(encoderConfig.uiSendFlags) == 0 &&
                WaterMeterLimits.ENCODER_CONFIG_Limit.ushBatteryAccessThreshold.Check(encoderConfig.ushBatteryAccessThreshold) == 0)
            {
                result = Success;
            }
            return result;
        }

        public static int SetEncoderConfig_Validate(IntPtr ptr) => SetEncoderConfig_Validate(Flags.PtrToStructure<ENCODER_CONFIG>(ptr));

        /// <summary>
        /// Accepts every ENCODER_INTERFACE without checking DisableValidation; the pointer overload
        /// still copies the struct, so its pointer must address a readable block.
        /// </summary>
        public static int SetEncoderInterface_Validate(ENCODER_INTERFACE encoderInterface) => Success;

        public static int SetEncoderInterface_Validate(IntPtr ptr) => SetEncoderInterface_Validate(Flags.PtrToStructure<ENCODER_INTERFACE>(ptr));

        public static int SetEncoderMode_Validate(IntPtr ptr) => SetEncoderMode_Validate(Flags.PtrToStructure<ENCODER_MODE>(ptr));

        public static int SetEncoderMode_Validate(ENCODER_MODE encoderMode)
        {
            if (DisableValidation) return Success;

            // Only the output-pulse count is limited, using a table that does not depend on meter
            // type.
            if ((WaterMeterLimits.ENCODER_MODE_Limits.uchEncoderOutPulses.Check(encoderMode.uchEncoderOutPulses) != 0)) return Failure;

            return Success;
        }

        public static int SetEncoderParams_Validate(ENCODER_PARAM encoderParam)
        {
            if (DisableValidation) return Success;

            var result = Failure;

            // All five ENCODER_PARAM fields must pass; the table is fixed rather than chosen by
            // meter type.
            if (WaterMeterLimits.ENCODER_PARAM_Limits.EachAlarm_Minutes.Check(encoderParam.EachAlarm_Minutes) == 0 &&
                WaterMeterLimits.ENCODER_PARAM_Limits.uchAlarmsDisEn.Check(encoderParam.uchAlarmsDisEn) == 0 &&
                WaterMeterLimits.ENCODER_PARAM_Limits.uchCounterType.Check(encoderParam.uchCounterType) == 0 &&
                WaterMeterLimits.ENCODER_PARAM_Limits.uchResolution.Check(encoderParam.uchResolution) == 0 &&
                WaterMeterLimits.ENCODER_PARAM_Limits.ushTimeUpdateMode.Check(encoderParam.ushTimeUpdateMode) == 0)
            {
                result = Success;
            }


            return result;
        }

        public static int SetEncoderParams_Validate(IntPtr ptr) => SetEncoderParams_Validate(Flags.PtrToStructure<ENCODER_PARAM>(ptr));

        public static int SetEncoderPulses_Validate(MeterType meterType, ENCODER_PULSES encodePulses)
        {
            if (DisableValidation) return Success;

            // The limit set is fetched once and reused for the four field checks below, so the
            // meter type decides every range they use.
            WaterMeterLimits.ENCODER_PULSES_Limit encoderPulsesLimit = WaterMeterLimits.Get_ENCODER_PULSES_Limit(meterType);

            var result = Failure;

            if (encoderPulsesLimit.Resolution.Check(encodePulses.Resolution) == 0 &&
                encoderPulsesLimit.uchPulseMode.Check(encodePulses.uchPulseMode) == 0 &&
                encoderPulsesLimit.uchUnit.Check(encodePulses.uchUnit) == 0 &&
                encoderPulsesLimit.ushPulseWidth.Check(encodePulses.ushPulseWidth) == 0)
            {
                result = Success;
            }

            return result;
        }

        public static int SetEncoderPulses_Validate(MeterType meterType, IntPtr ptr) => SetEncoderPulses_Validate(meterType, Flags.PtrToStructure<ENCODER_PULSES>(ptr));

        public static int SetEventType_Validate(MeterType meterType, OCTAVE_EVENT_TYPE eventType)
        {
            if (DisableValidation) return Success;
            {
                // Only event_type is checked, against a single table; meterType does not change
                // the result.
                if ((WaterMeterLimits.OCTAVE_EVENT_TYPE_Limit.event_type.Check(eventType.event_type) != 0)) return Failure;
            }
            return Success;
        }

        public static int SetEventType_Validate(MeterType meterType, IntPtr ptr) => SetEventType_Validate(meterType, Flags.PtrToStructure<OCTAVE_EVENT_TYPE>(ptr));

        public static int SetFlowAlarms_Validate(MeterType meterType, DisplayUnit units, FLOW_ALARM flowAlarm)
        {
            if (DisableValidation) return Success;

            // The limit is chosen by both meter type and display unit, so the same alarm value can
            // pass in one unit and fail in another.
            if ((WaterMeterLimits.GetFlowAlarmHighLimit(meterType, units).Check(flowAlarm.fra_up) != 0)) return Failure;
            if ((WaterMeterLimits.GetFlowAlarmHighLimit(meterType, units).Check(flowAlarm.fra_low) != 0)) return Failure;

            return Success;
        }

        public static int SetFlowAlarms_Validate(MeterType meterType, DisplayUnit units, IntPtr ptr) => SetFlowAlarms_Validate(meterType, units, Flags.PtrToStructure<FLOW_ALARM>(ptr));

        public static int SetFlowLimits_Validate(MeterType meterType, DisplayUnit units, FLOW_LIMIT flowLimits)
        {
            if (DisableValidation) return Success;

            // Lower, upper and reverse limits are each checked against the range for this meter
            // type and unit, looked up again for every field.
            if ((WaterMeterLimits.GetFlowLimits(meterType, units).Check(flowLimits.frl_low) != 0)) return Failure;
            if ((WaterMeterLimits.GetFlowLimits(meterType, units).Check(flowLimits.frl_up) != 0)) return Failure;
            if ((WaterMeterLimits.GetFlowLimits(meterType, units).Check(flowLimits.frl_reverse) != 0)) return Failure;

            return Success;
        }

        public static int SetFlowLimits_Validate(MeterType meterType, DisplayUnit units, IntPtr ptr) => SetFlowLimits_Validate(meterType, units, Flags.PtrToStructure<FLOW_LIMIT>(ptr));

        public static int SetPulseParameters_Validate(MeterType meterType, PULSE_PAR pulsePar)
        {
            if (DisableValidation) return Success;

            var result = Failure;

            // Entries 0 and 1 of pulse_mode and pulse_width are each checked against their own
            // Sonata table whatever meterType is passed, so both arrays must hold at least two
            // entries.
            if (SonataValidationManager.PulseOneModeValues.Check((int)pulsePar.pulse_mode[0]) == 0
                && SonataValidationManager.PulseTwoModeValues.Check((int)pulsePar.pulse_mode[1]) == 0
                && SonataValidationManager.PulseOneWidthLimit.Check(pulsePar.pulse_width[0]) == 0
                && SonataValidationManager.PulseTwoWidthLimit.Check(pulsePar.pulse_width[1]) == 0
                && SonataValidationManager.PulseUnitValues.Check((int)pulsePar.pulse_units) == 0)
            {
                result = Success;
            }

            return result;
        }

        public static int SetPulseParameters_Validate(MeterType meterType, IntPtr ptr) => SetPulseParameters_Validate(meterType, Flags.PtrToStructure<PULSE_PAR>(ptr));

        public static int SetHoliday_Validate(MeterType meterType, E_HOLIDAY eHoliday)
        {
            if (DisableValidation) return Success;

            // Holiday limits are chosen per meter type; mode and ucEnDis_Com must both pass.
            WaterMeterLimits.E_HOLIDAY_Limits eHolidayLimit = WaterMeterLimits.Get_E_HOLIDAY_Limits(meterType);

            var result = Failure;

            if (eHolidayLimit.mode.Check(eHoliday.mode) == 0 &&
                eHolidayLimit.ucEnDis_Com.Check(eHoliday.ucEnDis_Com) == 0)
            {
                result = Success;
            }

            return result;
        }

        public static int SetHoliday_Validate(MeterType meterType, IntPtr ptr) => SetHoliday_Validate(meterType, Flags.PtrToStructure<E_HOLIDAY>(ptr));

        public static int SetRTCDataTime_Validate(RTC_DATE_TIME rtcDateTime)
        {
            if (DisableValidation) return Success;

            // Weekday must be 1 to 7 and month 1 to 12. The month test has to come before
            // DaysInMonth, which throws ArgumentOutOfRangeException for a month outside that
            // range.
            if (rtcDateTime.RTC_DATE_Struct.RTC_WeekDay < 1 || rtcDateTime.RTC_DATE_Struct.RTC_WeekDay > 7) return Failure;

            if (rtcDateTime.RTC_DATE_Struct.RTC_Month < 1 || rtcDateTime.RTC_DATE_Struct.RTC_Month > 12) return Failure;

            if (rtcDateTime.RTC_DATE_Struct.RTC_Date < 1) return Failure;

            // RTC_Year is taken as an offset from 2000, so leap years are honoured: year 24, month
            // 2 allows dates up to 29, and year 23 only up to 28. Hours, minutes and seconds are
            // not checked.
            if (rtcDateTime.RTC_DATE_Struct.RTC_Date > DateTime.DaysInMonth(rtcDateTime.RTC_DATE_Struct.RTC_Year + 2000,
                rtcDateTime.RTC_DATE_Struct.RTC_Month)) return Failure;

            return Success;
        }

        public static int SetRTCDataTime_Validate(IntPtr ptr) => SetRTCDataTime_Validate(Flags.PtrToStructure<RTC_DATE_TIME>(ptr));

        public static int SetSecurityPasswords_Validate(SECURITY_PASSWORDS securityPassword)
        {
            if (DisableValidation) return Success;

            // Each of the first four password entries must be non-empty. The array must hold at
            // least four entries, since indexing past its end throws instead of returning Failure.
            if ((securityPassword.SecLevelPassword[0].PasswordValue.Length > 0) &&
                (securityPassword.SecLevelPassword[1].PasswordValue.Length > 0) &&
                (securityPassword.SecLevelPassword[2].PasswordValue.Length > 0) &&
                (securityPassword.SecLevelPassword[3].PasswordValue.Length > 0))
            {
                return Success;
            }

            return Failure;
        }

        public static int SetSecurityPasswords_Validate(IntPtr ptr) => SetSecurityPasswords_Validate(Flags.PtrToStructure<SECURITY_PASSWORDS>(ptr));

        public static int SetSecurityConfig_Validate(IntPtr ptr) => SetSecurityConfig_Validate(Flags.PtrToStructure<SECURITY_CONFIG>(ptr));

        public static int SetSecurityConfig_Validate(SECURITY_CONFIG securityConfig)
        {
            if (DisableValidation) return Success;

            var result = Failure;
            // Entries 0 to 3 of the table must each be at least 0x0C00; all four must hold, so the
            // order of the comparisons does not change the result.
            uint[] securityTable = securityConfig.SecurityTable;

            if (securityTable[2] >= 0x0C00 && securityTable[0] >= 0x0C00 &&
                securityTable[3] >= 0x0C00 && securityTable[1] >= 0x0C00)
            {
                result = Success;
            }

            return result;
        }

        public static int SetTable3ExtendedParams_Validate(IntPtr ptr) => SetTable3ExtendedParams_Validate(Flags.PtrToStructure<TABLE3_EX_PARAM>(ptr));

        public static int SetTable3ExtendedParams_Validate(TABLE3_EX_PARAM table3Param)
        {
            if (DisableValidation) return Success;

            // size is checked against the Sonata extended-table limit, and a passing Check returns
            // Success directly.
            if (WaterMeterLimits.GetTable3ExtendedParamsLimit(MeterType.Sonata).Check(table3Param.size) == 0) return Success;
            return Failure;
        }

        public static int SetTable3Point_Validate(TABLE3_POINT table3Point)
        {
            if (DisableValidation) return Success;

            // Idx values from 0 to 23 pass; 24 or more fails.
            if (table3Point.Idx >= 24) return Failure;
            return Success;
        }

        public static int SetTable3Point_Validate(IntPtr ptr) => SetTable3Point_Validate(Flags.PtrToStructure<TABLE3_POINT>(ptr));

        public static int SetTable3Params_Validate(IntPtr ptr) => SetTable3Params_Validate(Flags.PtrToStructure<TABLE3_PARAM>(ptr));

        public static int SetTable3Params_Validate(TABLE3_PARAM table3Param)
        {
            if (DisableValidation) return Success;

            // Uses the Sonata Table3 limit, which is looked up separately from the extended-params
            // limit above.
            if (WaterMeterLimits.GetTable3ParamsLimit(MeterType.Sonata).Check(table3Param.size) == 0) return Success;
            return Failure;
        }
        /// <summary>
        /// Public and mutable, so one assignment affects every validator for every caller in the
        /// process. It starts true, so until some code sets it to false each method returns Success
        /// without inspecting its input.
        /// </summary>
        public static bool DisableValidation = true;
    }
}
