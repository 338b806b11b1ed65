/*
 * Holds the bindable settings for several meter output modes on one view model: CZ (Contazara)
 * output, CZ units, pulse and 4-20 mA, temperature, and the extended encoder. Most editable
 * setters store the value in a backing field, call Dirty(), and raise PropertyChanged, while
 * option lists and Limit properties only raise notifications. Some setters cascade: the month
 * setters shrink the allowed day range and clamp the day, and ExtEncMessageType recomputes the
 * NumOfDigits limit and the manufacturer. The current meter is read through
 * IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter(). The NumOfDigits limit and the
 * allowed resolutions narrow only for device versions from OctaveVersion_4_02_26 up to, but not
 * including, OctaveVersion_4_02_95.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using PdfSharpCore.Drawing;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Octave.UI.Converters;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Format = Octave.WaterMeter.MeterLogic.DataObjects.Format;
using CzHistogramItem = Octave.WaterMeter.MeterLogic.DataObjects.CzHistogramItem;
using System.Collections.Concurrent;
using Octave.UI.CustomControls;
using Octave.UI.Enums;


namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        #region CZ Output View

        /// <summary>
        /// The setter has no equality check, so assigning the value the property already holds
        /// still calls Dirty() and raises PropertyChanged; the same pattern holds for the other
        /// editable properties below.
        /// </summary>
        public CzSavePeriod CzSelectedSavePeriod
        {
            get { return m_czSelectedSavePeriod; }
            set
            {
                m_czSelectedSavePeriod = value;
                Dirty();
                RaisePropertyChanged(() => CzSelectedSavePeriod);
            }
        }



        /// <summary>
        /// Option lists like this one only raise a notification when replaced; they do not call
        /// Dirty(), because swapping the choices is not an edit of the settings.
        /// </summary>
        public ObservableCollection<DayLightMode> CzDayLightModeValues
        {
            get { return m_czDayLightModeValues; }
            set
            {
                m_czDayLightModeValues = value;
                RaisePropertyChanged(() => CzDayLightModeValues);
            }
        }

        public DayLightMode CzSelectedDayLightMode
        {
            get { return m_czSelectedDayLightMode; }
            set
            {
                m_czSelectedDayLightMode = value;
                Dirty();
                RaisePropertyChanged(() => CzSelectedDayLightMode);
            }
        }

        public ushort CzFrameConfig
        {
            get { return m_czFrameConfig; }
            set
            {
                m_czFrameConfig = value;
                Dirty();
                RaisePropertyChanged(() => CzFrameConfig);
            }
        }

        public ushort CzStatusConfig
        {
            get { return m_czStatusConfig; }
            set
            {
                m_czStatusConfig = value;
                Dirty();
                RaisePropertyChanged(() => CzStatusConfig);
            }
        }

        public byte CzStoreFirstPeriodHour
        {
            get { return m_czStoreFirstPeriodHour; }
            set
            {
                m_czStoreFirstPeriodHour = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreFirstPeriodHour);
            }
        }

        public byte CzStoreFirstPeriodDay
        {
            get { return m_czStoreFirstPeriodDay; }
            set
            {
                m_czStoreFirstPeriodDay = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreFirstPeriodDay);
            }
        }

        public byte CzStoreFirstPeriodMonth
        {
            get { return m_czStoreFirstPeriodMonth; }
            set
            {
                m_czStoreFirstPeriodMonth = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreFirstPeriodMonth);

                // The Max of the existing DaysFirstLimit object is changed in place, so the
                // explicit notification on the next step is what makes bindings re-read the new
                // range.
                DaysFirstLimit.Max = (byte)(GetMaxDayinMonth(CzStoreFirstPeriodMonth));
                RaisePropertyChanged(() => DaysFirstLimit);

                // The clamp goes through the property, not the field, so the corrected day also
                // calls Dirty() and raises its own notification. For example, with day 31 and a
                // new month for which GetMaxDayinMonth returns 30, the day becomes 30; a smaller
                // day is left unchanged.
                if (CzStoreFirstPeriodDay > DaysFirstLimit.Max)
                {
                    CzStoreFirstPeriodDay = DaysFirstLimit.Max;
                }
            }
        }

        public byte CzStoreSecondPeriodHour
        {
            get { return m_czStoreSecondPeriodHour; }
            set
            {
                m_czStoreSecondPeriodHour = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreSecondPeriodHour);
            }
        }

        public byte CzStoreSecondPeriodDay
        {
            get { return m_czStoreSecondPeriodDay; }
            set
            {
                m_czStoreSecondPeriodDay = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreSecondPeriodDay);
            }
        }

        public byte CzStoreSecondPeriodMonth
        {
            get { return m_czStoreSecondPeriodMonth; }
            set
            {
                m_czStoreSecondPeriodMonth = value;
                Dirty();
                RaisePropertyChanged(() => CzStoreSecondPeriodMonth);

                // Mirrors the first-period month setter: the shared DaysSecondLimit object gets
                // its Max updated in place, is re-announced to bindings, and the second-period day
                // is clamped through its setter.
                DaysSecondLimit.Max = (byte)(GetMaxDayinMonth(CzStoreSecondPeriodMonth));
                RaisePropertyChanged(() => DaysSecondLimit);

                if (CzStoreSecondPeriodDay > DaysSecondLimit.Max)
                {
                    CzStoreSecondPeriodDay = DaysSecondLimit.Max;
                }
            }
        }

        /// <summary>
        /// The three CZ alarm volumes are plain doubles; nothing in these setters checks them
        /// against each other or against any limit.
        /// </summary>
        public double CzMaxAlarmVolume
        {
            get { return m_czMaxAlarmVolume; }
            set
            {
                m_czMaxAlarmVolume = value;
                Dirty();
                RaisePropertyChanged(() => CzMaxAlarmVolume);
            }
        }

        public double CzMinAlarmVolume
        {
            get { return m_czMinAlarmVolume; }
            set
            {
                m_czMinAlarmVolume = value;
                Dirty();
                RaisePropertyChanged(() => CzMinAlarmVolume);
            }
        }

        public double CzNightAlarmVolume
        {
            get { return m_czNightAlarmVolume; }
            set
            {
                m_czNightAlarmVolume = value;
                Dirty();
                RaisePropertyChanged(() => CzNightAlarmVolume);
            }
        }

        public ObservableCollection<CzAlarmPeriod> CzAlarmPeriodValues
        {
            get { return m_czAlarmPeriodValues; }
            set
            {
                m_czAlarmPeriodValues = value;
                RaisePropertyChanged(() => CzAlarmPeriodValues);
            }
        }

        public CzAlarmPeriod CzSelectedMaxAlarmPeriod
        {
            get { return m_czSelectedMaxAlarmPeriod; }
            set
            {
                m_czSelectedMaxAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => CzSelectedMaxAlarmPeriod);
            }
        }

        public CzAlarmPeriod CzSelectedMinAlarmPeriod
        {
            get { return m_czSelectedMinAlarmPeriod; }
            set
            {
                m_czSelectedMinAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => CzSelectedMinAlarmPeriod);
            }
        }

        public ObservableCollection<CzAlarmType> CzAlarmTypeValues
        {
            get { return m_czAlarmTypeValues; }
            set
            {
                m_czAlarmTypeValues = value;
                RaisePropertyChanged(() => CzAlarmTypeValues);
            }
        }

        public CzAlarmType CzSelectedMaxAlarmType
        {
            get { return m_czSelectedMaxAlarmType; }
            set
            {
                m_czSelectedMaxAlarmType = value;
                Dirty();
                RaisePropertyChanged(() => CzSelectedMaxAlarmType);
            }
        }

        public double CzMaxAlarmThreshold
        {
            get { return m_czMaxAlarmThreshold; }
            set
            {
                m_czMaxAlarmThreshold = value;
                Dirty();
                RaisePropertyChanged(() => CzMaxAlarmThreshold);
            }
        }

        /// <summary>
        /// Limit properties describe the allowed range for a value and are not settings themselves,
        /// so their setters skip Dirty() and only raise a notification.
        /// </summary>
        public Limit<double> CzMaxAlarmThresholdLimit
        {
            get { return m_czMaxAlarmThresholdLimit; }
            set
            {
                m_czMaxAlarmThresholdLimit = value;
                RaisePropertyChanged(() => CzMaxAlarmThresholdLimit);
            }
        }

        public double CzMinAlarmThreshold
        {
            get { return m_czMinAlarmThreshold; }
            set
            {
                m_czMinAlarmThreshold = value;
                Dirty();
                RaisePropertyChanged(() => CzMinAlarmThreshold);
            }
        }

        public Limit<double> CzMinAlarmThresholdLimit
        {
            get { return m_czMinAlarmThresholdLimit; }
            set
            {
                m_czMinAlarmThresholdLimit = value;
                RaisePropertyChanged(() => CzMinAlarmThresholdLimit);
            }
        }

        public byte CzMaxAlarmScale
        {
            get { return m_czMaxAlarmScale; }
            set
            {
                m_czMaxAlarmScale = value;
                Dirty();
                RaisePropertyChanged(() => CzMaxAlarmScale);
            }
        }

        public Limit<byte> CzMaxAlarmScaleLimit
        {
            get { return m_czMaxAlarmScaleLimit; }
            set
            {
                m_czMaxAlarmScaleLimit = value;
                RaisePropertyChanged(() => CzMaxAlarmScaleLimit);
            }
        }

        public byte CzMinAlarmScale
        {
            get { return m_czMinAlarmScale; }
            set
            {
                m_czMinAlarmScale = value;
                Dirty();
                RaisePropertyChanged(() => CzMinAlarmScale);
            }
        }

        public Limit<byte> CzMinAlarmScaleLimit
        {
            get { return m_czMinAlarmScaleLimit; }
            set
            {
                m_czMinAlarmScaleLimit = value;
                RaisePropertyChanged(() => CzMinAlarmScaleLimit);
            }
        }

        public byte CzNightAlarmStartHour
        {
            get { return m_czNightAlarmStartHour; }
            set
            {
                m_czNightAlarmStartHour = value;
                Dirty();
                RaisePropertyChanged(() => CzNightAlarmStartHour);
            }
        }

        public byte CzNightAlarmEndHour
        {
            get { return m_czNightAlarmEndHour; }
            set
            {
                m_czNightAlarmEndHour = value;
                Dirty();
                RaisePropertyChanged(() => CzNightAlarmEndHour);
            }
        }

        /// <summary>
        /// Only replacing the whole array calls Dirty() and raises a notification; writing a single
        /// element in place bypasses the setter entirely.
        /// </summary>
        public float[] CzHistogramThreshold
        {
            get { return m_czHistogramThreshold; }
            set
            {
                m_czHistogramThreshold = value;
                Dirty();
                RaisePropertyChanged(() => CzHistogramThreshold);
            }
        }

        public Limit<float> CzHistogramThresholdLimit
        {
            get { return m_czHistogramThresholdLimit; }
            set
            {
                m_czHistogramThresholdLimit = value;
                RaisePropertyChanged(() => CzHistogramThresholdLimit);
            }
        }

        /// <summary>
        /// Same as the threshold array: only assigning a new CzHistogramItem array marks the model
        /// edited and notifies bindings; changing an item inside the array does neither.
        /// </summary>
        public CzHistogramItem[] CzHistTimeDistrib
        {
            get { return m_czHistTimeDistrib; }
            set
            {
                m_czHistTimeDistrib = value;
                Dirty();
                RaisePropertyChanged(() => CzHistTimeDistrib);
            }
        }

        /// <summary>
        /// Computed on every read from SelectedOutputType with no backing field, so bindings see a
        /// new value only when a PropertyChanged for this name is raised.
        /// </summary>
        public bool ContazaraOutputViewVisible
        {
            get
            {
                return (SelectedOutputType == OutputType.Contazara);
            }
        }

        #endregion


        #region CZ Units

        /// <summary>
        /// The getter ANDs the stored flag with the security-level check for the CzUnits field, so
        /// setting true does not make the control enabled when that check fails. The setter does
        /// not call Dirty().
        /// </summary>
        public bool CZSelectedUnitsEnabled
        {
            get
            {
                return m_czSelectedUnitsEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(OctaveService.MeterDataFields.MeterFieldType.CzUnits);
            }
            set
            {
                m_czSelectedUnitsEnabled = value;
                RaisePropertyChanged(() => CZSelectedUnitsEnabled);
            }
        }

        /// <summary>
        /// "F3" is the standard .NET fixed-point format string, giving three decimal places; for
        /// example 1.5 renders as "1.500".
        /// </summary>
        public string CZHistogramFormat { get { return "F3"; } }

        #endregion

        #region Q4-20 and Pulse

        public PulseAndQ420Type SelectedPulseAndQ420Type
        {
            get { return m_selectedPulseAndQ420Type; }
            set
            {
                // A value is accepted only when it equals the Type already configured on the
                // current meter; any other value leaves the field untouched and raises no
                // notification. The setter does not call Dirty().
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().PulseAndQ420.Type == value)
                {
                    m_selectedPulseAndQ420Type = value;
                    RaisePropertyChanged(() => SelectedPulseAndQ420Type);

                    // After the field is updated, resolutions are rebuilt first, then pulse
                    // resolutions for the current pulse unit, then view visibility, and finally
                    // PulsesResolutionValues is announced so bindings read the rebuilt list.
                    InitResolution();
                    InitPulsesResolution(m_selectedPulseUnit);
                    UpdatePulsesAndQ420ViewsVisibility();
                    RaisePropertyChanged(() => PulsesResolutionValues);
                }
            }
        }

        public ObservableCollection<PulseAndQ420Type> PulseAndQ420TypeValues
        {
            get { return m_PulseAndQ420TypeValues; }
            set
            {
                m_PulseAndQ420TypeValues = value;
                RaisePropertyChanged(() => PulseAndQ420TypeValues);
            }
        }

        /// <summary>
        /// True only for the pulse and 4-20 mA output when the selected type is anything other than
        /// Q420mAOnly.
        /// </summary>
        public bool Pulse4_20ViewVisible
        {
            get
            {
                return (SelectedOutputType == OutputType.PulseAndMA420) && (SelectedPulseAndQ420Type != PulseAndQ420Type.Q420mAOnly);
            }
        }

        public bool PulseAndQ420OutputViewVisible
        {
            get
            {
                return SelectedOutputType == OutputType.PulseAndMA420;
            }
        }

        /// <summary>
        /// Needs both the pulse and 4-20 mA output and support for the PulseMaxFlow field on the
        /// meter; it is false if either is missing.
        /// </summary>
        public bool PulseAndQ420MaxFlowVisible
        {
            get
            {
                return (PulseAndQ420OutputViewVisible && OctaveService.MeterDataFields.MeterFieldSupportManager.IsFieldSupport(OctaveService.MeterDataFields.MeterFieldType.PulseMaxFlow));
            }
        }

        #endregion

        #region Temperature

        /// <summary>
        /// List of all the Temperature modes
        /// </summary>
        public ObservableCollection<TemperatureMode> TemperatureModes
        {
            get { return m_temperatureModeValues; }
            set
            {
                m_temperatureModeValues = value;
                RaisePropertyChanged(() => TemperatureModes);
            }
        }

        /// <summary>
        /// Changing the mode is a settings edit, so it calls Dirty() before notifying, unlike the
        /// TemperatureModes list above.
        /// </summary>
        public TemperatureMode SelectedTemperatureMode
        {
            get { return m_selectedTemperatureMode; }
            set
            {
                m_selectedTemperatureMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedTemperatureMode);
            }
        }

        #endregion

        #region Ext Encoder Properties

        /// <summary>
        /// The text is stored exactly as given; the ExtEncMessageType setter re-assigns this
        /// property to itself so that it is marked and announced again.
        /// </summary>
        public string ExtEncAmrSerialNumber
        {
            get { return m_extEncAmrSerialNumber; }
            set
            {
                m_extEncAmrSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncAmrSerialNumber);
            }
        }

        public DisplayUnit ExtEncSelectedEncoderUnits
        {
            get { return m_extEncSelectedEncoderUnits; }
            set
            {
                m_extEncSelectedEncoderUnits = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncSelectedEncoderUnits);
            }
        }


        public Format ExtEncSelectedFormat
        {
            get { return m_extEncSelectedFormat; }
            set
            {
                m_extEncSelectedFormat = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncSelectedFormat);
            }
        }

        /// <summary>
        /// Reads the send flags from the meter object, not from this view model, and does nothing
        /// for any output type other than ExtendedEncoder.
        /// </summary>
        public void ValidateExtendedEncodingAlarmsCombination()
        {
            if (SelectedOutputType == OutputType.ExtendedEncoder)
            {
                // Those bits are related. Only two combinations allowed:
                //  - F707 "High Alarm" is not activated, F708 "High Alarm reported through ext ENC" is not activated
                //  - F707 "High Alarm" is activated, F708 "High Alarm reported through ext ENC" is activated
                // Another two combinations are forbidden:
                //  - F707 "High Alarm" is not activated, F708 "High Alarm reported through ext ENC" is activated
                //  - F707 "High Alarm" is activated, F708 "High Alarm reported through ext ENC" is not activated
                var flags = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().EncoderExtInterface.EncoderExtConfig.SendFlags;
                bool isExtEncAlarmFlagSet = flags.HasFlag(EncoderExtSendFlags.Alarms);
                bool isSendOnAlarmFlagSet = flags.HasFlag(EncoderExtSendFlags.F708);

                // The warning fires when exactly one of the two flags is set. For example, Alarms
                // set and F708 clear gives true != false, which shows the warning; when both are
                // set or both are clear, nothing happens.
                if (isExtEncAlarmFlagSet != isSendOnAlarmFlagSet)
                {
                    SystemNotification.ShowWarning("Extended encoder configuration was incorrect and has been automatically fixed. Please save changes.");
                }
            }
        }

        /// <summary>
        /// Setting _validateNumOfDigits here turns on the NumOfDigits warning inside the
        /// ExtEncMessageType setter for every later change of message type.
        /// </summary>
        public void ValidateNumOfDigits()
        {
            _validateNumOfDigits = true;
            if (m_extEncMessageType == EncoderExtMessageType.ExtendedMM && SelectedOutputType == OutputType.ExtendedEncoder)
            {
                // volPrecision is read only to build the warning text; the limit itself is
                // recomputed from SelectedParametersResolution.
                var volPrecision = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Precision;
                ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(SelectedParametersResolution);
                // Any result other than LimitResult.In triggers the warning. The stored digit
                // count is only reported, never corrected, while the limit property has already
                // been replaced.
                if (ExtEncNumberOfDigitsLimit.Check(ExtEncNumberOfDigits) != LimitResult.In)
                {
                    SystemNotification.ShowWarning(
                        $"Configuration mismatch: when volume resolution is {volPrecision} digits and resolution is {SelectedParametersResolution.TranslateEnum()} – NumOfDigits must be between {ExtEncNumberOfDigitsLimit.Min} and {ExtEncNumberOfDigitsLimit.Max}."
                    );
                }
            }
        }

        /// <summary>
        /// Extended Encoder Message Type.
        /// NumOfDigits validation depends on Resolution. When user change resolution, numOfDigits is updated according to new resolution.
        /// </summary>
        public EncoderExtMessageType ExtEncMessageType
        {
            get { return m_extEncMessageType; }
            set
            {
                m_extEncMessageType = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncMessageType);
                // ExtEncExtNumDigitsEnable has no setter call here, so it is announced right after
                // the type change to make bindings re-read it.
                RaisePropertyChanged(() => ExtEncExtNumDigitsEnable);

                // The extended message section is shown for both Extended and ExtendedMM.
                ExtEncExtMessageVisible = (m_extEncMessageType == EncoderExtMessageType.Extended) || (m_extEncMessageType == EncoderExtMessageType.ExtendedMM);

                if (m_extEncMessageType == EncoderExtMessageType.ExtendedMM)
                {
                    if (SelectedOutputType == OutputType.ExtendedEncoder)
                    {
                        var volPrecision = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Precision;
                        ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(SelectedParametersResolution);
                        // Without a prior ValidateNumOfDigits call, _validateNumOfDigits stays
                        // false, so the limit is recomputed but no warning is shown.
                        if (_validateNumOfDigits && ExtEncNumberOfDigitsLimit.Check(ExtEncNumberOfDigits) != LimitResult.In)
                        {
                            SystemNotification.ShowWarning(
                                $"Configuration mismatch: when volume resolution is {volPrecision} digits and resolution is {SelectedParametersResolution.TranslateEnum()} – NumOfDigits must be between {ExtEncNumberOfDigitsLimit.Min} and {ExtEncNumberOfDigitsLimit.Max}."
                            );
                        }
                    }
                    // ExtendedMM always selects Manufacturer.Infinity, even when the output type
                    // is not ExtendedEncoder and the limit block above was skipped.
                    ExtEncSelectedManufacturer = Manufacturer.Infinity;
                }
                else
                {
                    // Every other message type gets the fixed range 1 to 12 and the AelNeptune
                    // manufacturer, whatever the device version.
                    ExtEncNumberOfDigitsLimit = new Limit<byte>(1, 12);
                    ExtEncSelectedManufacturer = Manufacturer.AelNeptune;
                }
                // These self-assignments re-run the setters after the limit and manufacturer
                // change. For ExtEncAmrSerialNumber that calls Dirty() and raises PropertyChanged,
                // so bindings re-read both values against the new state.
                ExtEncAmrSerialNumber = ExtEncAmrSerialNumber;
                ExtEncNumberOfDigits = ExtEncNumberOfDigits;
            }
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Generates resolutions list to extract all not allowed values
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<Resolution> GetResolutions()
        {
            var resolutions = new ObservableCollection<Resolution>();

            // Backward version with new limitation for extended encoder.
            var isBackwardLimit = (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26) && (DeviceVersion < DeviceVersion.OctaveVersion_4_02_95);

            // Any one of these conditions is enough to return the full Resolution list: an output
            // other than ExtendedEncoder, a message type other than ExtendedMM, or a device
            // version outside the restricted window.
            if ((SelectedOutputType != OutputType.ExtendedEncoder) || (ExtEncMessageType != EncoderExtMessageType.ExtendedMM) || !isBackwardLimit)
            {
                // No extra limitation for numOfDigits.
                return new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
            }

            var volPrecision = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Precision;
            // Resolutions whose integer value is below 4 minus the display precision are removed.
            // For example, precision 1 gives minAllowed 3, so only values of 3 or more remain;
            // precision 4 or more gives 0, which keeps every non-negative value.
            int minAllowed = volPrecision < 4 ? (4 - volPrecision) : 0;

            // If we are have limitation for extended encoder and extended encoder output is selected – we remove all not allowed values.
            return new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>().Where(r => (int)r >= minAllowed));
        }

        /// <summary>
        /// Evaluate limit for "NumOfDigits"
        /// </summary>
        /// <param name="resolution">Currently selected resolution</param>
        /// <returns></returns>
        private Limit<byte> GetExtEncNumberOfDigitsLimit(Resolution resolution)
        {
            // Different limit for backward version and for new versions.
            if ((DeviceVersion < DeviceVersion.OctaveVersion_4_02_26) || (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_95))
            {
                // Outside the restricted version window, the range is fixed at 1 to 12 and the
                // resolution argument is ignored.
                return new Limit<byte>(1, 12);
            }

            var volPrecision = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Precision;
            // The upper bound works from the resolution's underlying integer value, the same value
            // GetResolutions filters on.
            var selectedResolution = (int)resolution;

            int max;
            // The upper bound is 13, 12 or 11 minus the resolution for precisions of at most 3,
            // exactly 4, or above 4. For example, precision 3 with resolution value 2 gives 11,
            // and precision 5 with resolution value 4 gives 7.
            if (volPrecision <= 3)
            {
                max = 13 - selectedResolution;
            }
            else if (volPrecision == 4)
            {
                max = 12 - selectedResolution;
            }
            else
            {
                max = 11 - selectedResolution;
            }

            // The floor of 1 keeps the minimum from exceeding the maximum. For example, precision
            // 5 with resolution value 11 computes 0 and is raised to 1.
            if (max < 1)
            {
                max = 1;
            }

            return new Limit<byte>(1, (byte)max);
        }

        /// <summary>
        /// Update "NumOfDigits" according to selected resolution (will be done only if current extended encoder version >= 4)
        /// </summary>
        private void UpdateExtEncNumberOfDigitsLimit()
        {
            // Only ExtendedMM gets a resolution-dependent limit. Other types keep whatever limit
            // the ExtEncMessageType setter assigned, and unlike that setter, no output-type check
            // is made here.
            if (ExtEncMessageType != EncoderExtMessageType.ExtendedMM)
            {
                return;
            }

            ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(SelectedParametersResolution);
        }

        #endregion
    }
}
