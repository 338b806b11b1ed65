/*
 * Exposes the wireless M-Bus and external encoder output settings as bindable view-model
 * properties, each backed by a private field. Editable values follow one pattern: the setter
 * stores the value, calls Dirty, and raises PropertyChanged. Option lists and Limit ranges raise
 * PropertyChanged without calling Dirty. Computed enable and visibility flags combine the selected
 * mode or DeviceVersion with SecurityLevelToIsEnabledConverter checks, so setters that change an
 * input also raise a notification for the flag that reads it. The encoder digit limit and
 * resolution list are derived from the current meter's DisplayProperties.Precision, which is
 * fetched from MeterServiceManager through IOCContainer.
 */
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.Properties;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// The header choice is expected to be one of the items in WmbusHeaderDataValues. The
        /// setter does not check membership; it stores whatever it is given and marks the settings
        /// as edited.
        /// </summary>
        public WmbusHeaderData WmbusHeaderDataSelected {
            get => m_wmbusHeaderData;
            set
            {
                m_wmbusHeaderData = value;
                Dirty();
                RaisePropertyChanged(() => WmbusHeaderDataSelected);

            }
        }

        /// <summary>
        /// Replacing this option list only raises PropertyChanged. It is not counted as an edit, so
        /// filling the lists while loading does not call Dirty.
        /// </summary>
        public ObservableCollection<WmbusHeaderData> WmbusHeaderDataValues
        {
            get => m_wmbusHeaderDataValues;
            set
            {
                m_wmbusHeaderDataValues = value;
                RaisePropertyChanged(() => WmbusHeaderDataValues);
            }
        }

        /// <summary>
        /// The supplier text is stored as given. Nothing here checks its length or format before
        /// Dirty is called.
        /// </summary>
        public string WmbusSupplierInfo
        {
            get => m_wmbusSupplierInfo;
            set
            {
                m_wmbusSupplierInfo = value;
                Dirty();
                RaisePropertyChanged(() => WmbusSupplierInfo);
            }
        }

        /// <summary>
        /// The setter does not compare the value against WmbusTxPowerLimit. The range is exposed
        /// for the bound control to enforce, and an out-of-range byte is stored unchanged.
        /// </summary>
        public byte WmbusTxPower
        {
            get => m_wmbusTxPower;
            set
            {
                m_wmbusTxPower = value;
                Dirty();
                RaisePropertyChanged(() => WmbusTxPower);
            }
        }
        public Limit<byte> WmbusTxPowerLimit
        {
            get => m_wmbusTxPowerLimit;
            set
            {
                m_wmbusTxPowerLimit = value;
                RaisePropertyChanged(() => WmbusTxPowerLimit);
            }
        }
        /// <summary>
        /// The key is kept as a plain string exactly as entered, and any conversion happens outside
        /// these properties.
        /// </summary>
        public string WmbusEncryptionKey
        {
            get => m_wmbusEncryptionKey;
            set
            {
                m_wmbusEncryptionKey = value;
                Dirty();
                RaisePropertyChanged(() => WmbusEncryptionKey);
            }
        }
        /// <summary>
        /// This and the following WmbusDT flags are independent booleans. Each one marks the
        /// settings edited on its own, and no setter in this group changes another.
        /// </summary>
        public bool WmbusDTAlarms
        {
            get => m_wmbusDTAlarms;
            set
            {
                m_wmbusDTAlarms = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTAlarms);
            }
        }
        public bool WmbusDTSupplierInfo
        {
            get => m_wmbusDTSupplierInfo;
            set
            {
                m_wmbusDTSupplierInfo = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTSupplierInfo);
            }
        }
        public bool WmbusDTRtcMeter
        {
            get => m_wmbusDTRtcMeter;
            set
            {
                m_wmbusDTRtcMeter = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTRtcMeter);
            }
        }
        public bool WmbusDTForwardVolume
        {
            get => m_wmbusDTForwardVolume;
            set
            {
                m_wmbusDTForwardVolume = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTForwardVolume);
            }
        }
        public bool WmbusDTNetUnsignedVolume
        {
            get => m_wmbusDTNetUnsignedVolume;
            set
            {
                m_wmbusDTNetUnsignedVolume = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTNetUnsignedVolume);
            }
        }
        public bool WmbusDTFlow
        {
            get => m_wmbusDTFlow;
            set
            {
                m_wmbusDTFlow = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDTFlow);
            }
        }
        /// <summary>
        /// The chosen mode should come from WmbusTxEnableValues. The setter accepts any
        /// WmbusTxEnableMode value.
        /// </summary>
        public WmbusTxEnableMode WmbusTxEnable
        {
            get => m_wmbusTxEnable;
            set
            {
                m_wmbusTxEnable = value;
                Dirty();
                RaisePropertyChanged(() => WmbusTxEnable);
            }
        }
        public ObservableCollection<WmbusTxEnableMode> WmbusTxEnableValues
        {
            get => m_wmbusTxEnableValues;
            set
            {
                m_wmbusTxEnableValues = value;
                RaisePropertyChanged(() => WmbusTxEnableValues);
            }
        }
        /// <summary>
        /// Like the transmit power, the interval is stored without checking it against
        /// WmbusTxIntervalLimit, which only publishes the allowed range to the view.
        /// </summary>
        public uint WmbusTxInterval
        {
            get => m_wmbusTxInterval;
            set
            {
                m_wmbusTxInterval = value;
                Dirty();
                RaisePropertyChanged(() => WmbusTxInterval);
            }
        }
        public Limit<uint> WmbusTxIntervalLimit
        {
            get => m_wmbusTxIntervalLimit;
            set
            {
                m_wmbusTxIntervalLimit = value;
                RaisePropertyChanged(() => WmbusTxIntervalLimit);
            }
        }
        /// <summary>
        /// This setter also raises WmbusSelfActivationVolumeEnable because that computed flag reads
        /// this mode. Without the extra notification, the volume field's enabled state would stay
        /// stale after the mode changes.
        /// </summary>
        public WmbusSelfActiveMode WmbusSelfActiveMode
        {
            get => m_wmbusSelfActiveMode;
            set
            {
                m_wmbusSelfActiveMode = value;
                Dirty();
                RaisePropertyChanged(() => WmbusSelfActiveMode);
                RaisePropertyChanged(() => WmbusSelfActivationVolumeEnable);
            }
        }
        public ObservableCollection<WmbusSelfActiveMode> WmbusSelfActiveModeValues
        {
            get => m_wmbusSelfActiveModeValues;
            set
            {
                m_wmbusSelfActiveModeValues = value;
                RaisePropertyChanged(() => WmbusSelfActiveModeValues);
            }
        }
        /// <summary>
        /// The volume is editable only while WmbusSelfActivationVolumeEnable is true. A value set
        /// here is still stored and marks the settings edited, whatever the mode.
        /// </summary>
        public float WmbusSelfActivationVolume
        {
            get => m_wmbusSelfActivationVolume;
            set
            {
                m_wmbusSelfActivationVolume = value;
                Dirty();
                RaisePropertyChanged(() => WmbusSelfActivationVolume);
            }
        }
        public Limit<float> WmbusSelfActivationVolumeLimit
        {
            get => m_wmbusSelfActivationVolumeLimit;
            set
            {
                m_wmbusSelfActivationVolumeLimit = value;
                RaisePropertyChanged(() => WmbusSelfActivationVolumeLimit);
            }
        }
        /// <summary>
        /// This and the following Selected flags are separate alarm choices. Each is stored
        /// independently, and none of them is cleared or set by another setter in this group.
        /// </summary>
        public bool WmbusMeasurementFailSelected
        {
            get => m_wmbusMeasurementFailSelected;
            set
            {
                m_wmbusMeasurementFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusMeasurementFailSelected);
            }
        }
        public bool WmbusLowBatterySelected
        {
            get => m_wmbusLowBatterySelected;
            set
            {
                m_wmbusLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusLowBatterySelected);
            }
        }
        public bool WmbusLeakageSelected
        {
            get => m_wmbusLeakageSelected;
            set
            {
                m_wmbusLeakageSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusLeakageSelected);
            }
        }
        public bool WmbusReverseFlowSelected
        {
            get => m_wmbusReverseFlowSelected;
            set
            {
                m_wmbusReverseFlowSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusReverseFlowSelected);
            }
        }
        public bool WmbusTamperSelected
        {
            get => m_wmbusTamperSelected;
            set
            {
                m_wmbusTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusTamperSelected);
            }
        }
        public bool WmbusPipeBurstSelected
        {
            get => m_wmbusPipeBurstSelected;
            set
            {
                m_wmbusPipeBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusPipeBurstSelected);
            }
        }
        public bool WmbusFlowRateSelected
        {
            get => m_wmbusFlowRateSelected;
            set
            {
                m_wmbusFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusFlowRateSelected);
            }
        }

        public bool WmbusCriticalChangeSelected
        {
            get => m_wmbusCriticalChangeSelected;
            set
            {
                m_wmbusCriticalChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => WmbusCriticalChangeSelected);
            }
        }
        public bool WmbusOutputViewVisible  {get{ return false; } }

        /// <summary>
        /// The activation volume is editable only when the mode is On and the user's
        /// security level allows this field.
        /// </summary>
        public bool WmbusSelfActivationVolumeEnable => WmbusSelfActiveMode == WmbusSelfActiveMode.On && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.WmbusSelfActivationVolume);
        /// <summary>
        /// Both conditions must hold. A privileged-visible user is still blocked if the security
        /// level denies the WmbusDeviceId field, and the reverse also holds.
        /// </summary>
        public bool WmbusDeviceIdEnable => PrivilegeUserVisible && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.WmbusDeviceId);

        /// SONATA EXT ENCODER
        public string ExtEncAmrSerialNumber
        {
            get => m_extEncAmrSerialNumber;
            set
            {
                m_extEncAmrSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncAmrSerialNumber);
            }
        }
        public DisplayUnit ExtEncSelectedEncoderUnits
        {
            get => m_extEncSelectedEncoderUnits;
            set
            {
                m_extEncSelectedEncoderUnits = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncSelectedEncoderUnits);
            }
        }
        public Format ExtEncSelectedFormat
        {
            get => m_extEncSelectedFormat;
            set
            {
                m_extEncSelectedFormat = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncSelectedFormat);
            }
        }
        /// <summary>
        /// Changing the message type drives several follow-up steps in order. It notifies the
        /// digits-enable flag, recomputes the digit limit for the current
        /// SelectedParametersResolution, decides whether the extended section is shown, and then
        /// re-applies dependent fields.
        /// </summary>
        public EncoderExtMessageType ExtEncMessageType
        {
            get => m_extEncMessageType;
            set
            {
                m_extEncMessageType = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncMessageType);
                RaisePropertyChanged(() => ExtEncExtNumDigitsEnable);
                // The limit is recomputed before visibility and the re-applied fields. This way,
                // the number-of-digits control sees the new range when ExtEncNumberOfDigits is
                // re-raised below.
                ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(SelectedParametersResolution);
                // For device versions from 5_60_07 through 5_70_99 inclusive, the extended section
                // appears for Extended messages. For all other versions it appears only for
                // ExtendedMM.
                if(DeviceVersion >= DeviceVersion.SonataVersion_5_60_07 && DeviceVersion <= DeviceVersion.SonataVersion_5_70_99 )
                {
                    ExtEncExtMessageVisible = m_extEncMessageType == EncoderExtMessageType.Extended;
                }
                else
                {
                    ExtEncExtMessageVisible = m_extEncMessageType == EncoderExtMessageType.ExtendedMM;
                }
                // Assigning each property to itself runs its setter again. That calls Dirty and
                // raises PropertyChanged for these five fields, so bound controls refresh after
                // the message type changes.
                ExtEncAmrSerialNumber = ExtEncAmrSerialNumber;
                ExtEncNumberOfDigits = ExtEncNumberOfDigits;
                ExtEncUnitsSelected = ExtEncUnitsSelected;
                ExtEncVolumeSelected = ExtEncVolumeSelected;
                ExtEncPressureSelected = ExtEncPressureSelected;
            }
        }

        /// <summary>
        /// Builds the resolution choices from the meter's display precision. The lowest allowed
        /// value is 4 minus Precision, cast to Resolution, and only enum values at or above it are
        /// kept, in the order Enum.GetValues returns. For example, Precision 1 gives a minimum of
        /// 3, so every Resolution whose underlying value is below 3 is dropped.
        /// </summary>
        private ObservableCollection<Resolution> GetResolutions()
        {
            MeterServiceManager serviceManager = IOCContainer.Get<MeterServiceManager>();
            IWaterMeter wm = serviceManager.GetCurrentWaterMeter();
            sbyte minAllowedNumberOfDigits = (sbyte)(4 - (sbyte)wm.DisplayProperties.Precision);
            // The zero start value is replaced immediately. Only the computed minimum is used in
            // the filter.
            Resolution minAllowed = 0;
            minAllowed = (Resolution)minAllowedNumberOfDigits;
            return new ObservableCollection<Resolution>((Enum.GetValues(typeof(Resolution)).
                Cast<Resolution>()).Where(r => r >= minAllowed));
        }
        /// <summary>
        /// Refreshes the published digit range from the currently selected resolution, so the range
        /// follows resolution changes made elsewhere in the class.
        /// </summary>
        private void UpdateExtEncNumberOfDigitsLimit()
        {
            ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(SelectedParametersResolution);
        }

        /// <summary>
        /// For Encoder output on device versions up to and including 5_60_07, the range is fixed at
        /// 1 to 9. Otherwise the maximum is 9 minus the resolution's exponent plus the display
        /// precision. For example, resolution value 4 maps to exponent 0, so with Precision 2 the
        /// range is 1 to 7. Resolution value 6 maps to exponent 2, giving 1 to 5.
        /// </summary>
        private Limit<byte> GetExtEncNumberOfDigitsLimit(Resolution resolution)
        {
            MeterServiceManager serviceManager = IOCContainer.Get<MeterServiceManager>();
            IWaterMeter wm = serviceManager.GetCurrentWaterMeter();
            // The table is indexed by the resolution's integer value, so that value must lie
            // between 0 and 8. Any other value throws IndexOutOfRangeException.
            sbyte[] exp = { -4, -3, -2, -1, 0, 1, 2, 3, 4 };
            byte maxValue = 9;
            if (SelectedOutputType == SonataOutputType.Encoder && DeviceVersion <= DeviceVersion.SonataVersion_5_60_07)
            {
                return new Limit<byte>(1, maxValue, "");
            }
            else
            {
                // The sum is computed in int and then cast to byte, so a result outside 0 to 255
                // wraps instead of failing.
                return new Limit<byte>(1, (byte)(maxValue - (exp[(int)resolution] + wm.DisplayProperties.Precision)), "");
            }
        }

        public ObservableCollection<EncoderExtMessageType> ExtEncMessageTypeValues
        {
            get => m_extEncMessageTypeValues;
            set
            {
                m_extEncMessageTypeValues = value;
                RaisePropertyChanged(() => ExtEncMessageTypeValues);
            }
        }
        /// <summary>
        /// The digit count is stored without checking it against ExtEncNumberOfDigitsLimit. A value
        /// left over from an earlier limit stays until the view or the user changes it.
        /// </summary>
        public byte ExtEncNumberOfDigits
        {
            get => m_extEncNumberOfDigits;
            set
            {
                m_extEncNumberOfDigits = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncNumberOfDigits);
            }
        }
        public Limit<byte> ExtEncNumberOfDigitsLimit
        {
            get => m_extEncNumberOfDigitsLimit;
            set
            {
                m_extEncNumberOfDigitsLimit = value;
                RaisePropertyChanged(() => ExtEncNumberOfDigitsLimit);
            }
        }
        /// <summary>
        /// TPOR and the W2 pulse width below are signed shorts. Both are stored as given, with no
        /// range published in this part of the class.
        /// </summary>
        public short ExtEncTPOR
        {
            get => m_extEncTpor;
            set
            {
                m_extEncTpor = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncTPOR);
            }
        }

        public short ExtEncW2PulseWidth
        {
            get => m_extEncW2PulseWidth;
            set
            {
                m_extEncW2PulseWidth = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncW2PulseWidth);
            }
        }

        public Manufacturer ExtEncSelectedManufacturer
        {
            get => m_extEncSelectedManufacturer;
            set
            {
                m_extEncSelectedManufacturer = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncSelectedManufacturer);
            }
        }

        public bool ExtEncUnitsSelected
        {
            get => m_extEncUnitsSelected;
            set
            {
                m_extEncUnitsSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncUnitsSelected);
            }
        }

        /// <summary>
        /// On device versions before 5_60_31, turning current flow off also clears the alarm and
        /// max-flow choices. Those are cleared through their own setters, so each one calls Dirty
        /// and raises its own notification. Turning it on changes neither.
        /// </summary>
        public bool ExtEncCurrentFlowSelected
        {
            get => m_extEncCurrentFlowSelected;
            set
            {
                m_extEncCurrentFlowSelected = value;
                if (DeviceVersion < DeviceVersion.SonataVersion_5_60_31 && !value)
                {
                    ExtEncAlarmSelected = false;
                    ExtEncMaxFlowSelected = false;
                }

                Dirty();
                RaisePropertyChanged(() => ExtEncCurrentFlowSelected);
                // The two enable flags are re-raised here so bound controls re-query them. Their
                // getters check only the security level for ExtEncSendFlags.
                RaisePropertyChanged(() => IsExtEncAlarmSelectedEnabled);
                RaisePropertyChanged(() => IsMeasurementFailEnabled);
            }
        }

        /// <summary>
        /// Depends only on whether the user's security level allows the ExtEncSendFlags field. It
        /// does not depend on the current-flow choice.
        /// </summary>
        public bool IsExtEncAlarmSelectedEnabled
        {
            get => SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncSendFlags);
        }

        /// <summary>
        /// Uses the same ExtEncSendFlags check as IsExtEncAlarmSelectedEnabled, so both flags are
        /// always equal.
        /// </summary>
        public bool IsMeasurementFailEnabled
        {
            get => SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncSendFlags);
        }

        public bool ExtEncAlarmSelected
        {
            get => m_extEncAlarmSelected;
            set
            {
                m_extEncAlarmSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncAlarmSelected);
            }
        }
        public bool ExtEncPressureSelected
        {
            get => m_extEncPressureSelected;
            set
            {
                m_extEncPressureSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncPressureSelected);
            }
        }
        public bool ExtEncTemperatureSelected
        {
            get => m_extEncTemperatureSelected;
            set
            {
                m_extEncTemperatureSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncTemperatureSelected);
            }
        }
        public bool ExtEncVolumeSelected
        {
            get => m_extEncVolumeSelected;
            set
            {
                m_extEncVolumeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncVolumeSelected);
            }
        }
        /// <summary>
        /// The backing field name lacks an l, but this property is the one cleared together with
        /// ExtEncAlarmSelected by the current-flow setter.
        /// </summary>
        public bool ExtEncMaxFlowSelected
        {
            get => m_extEncMaxFowSelected;
            set
            {
                m_extEncMaxFowSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncMaxFlowSelected);
            }
        }
        public PressureValueType ExtEncPressureUnits
        {
            get => m_extEncPressureUnits;
            set
            {
                m_extEncPressureUnits = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncPressureUnits);
            }
        }

        /// <summary>
        /// Supplies the choices for ExtEncPressureUnits. Replacing the list does not reset or check
        /// the selected unit.
        /// </summary>
        public ObservableCollection<PressureValueType> ExtEncPressureUnitsValues
        {
            get => m_extEncPressureUnitsValues;
            set
            {
                m_extEncPressureUnitsValues = value;
                RaisePropertyChanged(() => ExtEncPressureUnitsValues);
            }
        }

        public TemperatureMode ExtEncTemperatureUnits
        {
            get => m_extEncTemperatureUnits;
            set
            {
                m_extEncTemperatureUnits = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncTemperatureUnits);
            }
        }
        /// <summary>
        /// Backed by m_temperatureUnitsValues, which has no ExtEnc prefix. Any code that fills the
        /// list by field name must use that field.
        /// </summary>
        public ObservableCollection<TemperatureMode> ExtEncTemperatureUnitsValues
        {
            get => m_temperatureUnitsValues;
            set
            {
                m_temperatureUnitsValues = value;
                RaisePropertyChanged(() => ExtEncTemperatureUnitsValues);
            }
        }

        /// <summary>
        /// Set from the message-type setter according to device version. Setting it here only
        /// raises PropertyChanged and does not count as an edit.
        /// </summary>
        public bool ExtEncExtMessageVisible
        {
            get => m_extEncExtMessageVisible;
            set
            {
                m_extEncExtMessageVisible = value;
                RaisePropertyChanged(() => ExtEncExtMessageVisible);
            }
        }
        /// <summary>
        /// Unlike ExtEncExtMessageVisible, this flag checks only for ExtendedMM, for every device
        /// version, and also requires the security level to allow ExtEncNumberOfDigits.
        /// </summary>
        public bool ExtEncExtNumDigitsEnable => SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncNumberOfDigits) && ExtEncMessageType == EncoderExtMessageType.ExtendedMM;


        public bool ExtEncMFPercentageSelected
        {
            get => m_extEncMFPercentageSelected;
            set
            {
                m_extEncMFPercentageSelected = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncMFPercentageSelected);
            }
        }

        /// <summary>
        /// Device versions 5_3 and later show the EncoderConfiguration resource as the section
        /// title. Earlier versions show ExtendedEncoderConfiguration.
        /// </summary>
        public string ExtendedEncoderConfiguration => (DeviceVersion >= DeviceVersion.SonataVersion_5_3) ? Resources.EncoderConfiguration : Resources.ExtendedEncoderConfiguration;

        /// <summary>
        /// Units are never editable on device version 5_3 or later, whatever the security level.
        /// Before that version, the security check for ExtEncoderUnits decides.
        /// </summary>
        public bool IsUnitsEnabled
        {
            get
            {
                if (DeviceVersion >= DeviceVersion.SonataVersion_5_3)
                {
                    return false;
                }

                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncoderUnits);
            }
        }
        /// <summary>
        /// Backed by the shared m_time field. Setting it marks the settings edited like any other
        /// editable value here.
        /// </summary>
        public DateTime LoraTime
        {
            get => m_time;
            set
            {
                m_time = value;
                Dirty();
                RaisePropertyChanged(() => LoraTime);
            }
        }

    }
}
