/*
 * View-model state for the M-Bus output page and the pulse-alarm settings. Nearly every setter
 * follows one pattern: store the value in its m_ field, call Dirty() so the page counts as
 * changed, and raise PropertyChanged through a lambda. A few setters do more.
 * SelectedMbusUpdateMode toggles which alarm-time inputs are visible, SelectedMbusPulseUnit and
 * SelectedMbusPulseResolution recompute the pulse-width limits, and SelectedMbusMode only accepts
 * the mode the current meter already reports. The read-only visibility properties are derived from
 * SelectedOutputType and SelectedMbusMode each time they are read, so they depend on their inputs
 * raising notifications for them.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using log4net;
using Octave.UI.Converters;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Storing the mode also sets the three alarm-time visibility flags. Example: Twice gives
        /// first=true, second=true, period=false, while Period gives only period=true.
        /// </summary>
        public UpdateMode SelectedMbusUpdateMode
        {
            get { return m_selectedMbusUpdateMode; }
            set
            {
                m_selectedMbusUpdateMode = value;
                Dirty();
                RaisePropertyChanged(()=>SelectedMbusUpdateMode);
                switch (value)
                {
                    // None leaves all three flags as they were, so the inputs shown for the
                    // previous mode stay visible.
                    case UpdateMode.None:
                        break;
                    case UpdateMode.Once:
                        MbusFirstAlarmVisible = true;
                        MbusSecondAlarmVisible = false;
                        MbusPeriodAlarmVisible = false;
                        break;
                    case UpdateMode.Period:
                        MbusFirstAlarmVisible = false;
                        MbusSecondAlarmVisible = false;
                        MbusPeriodAlarmVisible = true;
                        break;
                    case UpdateMode.Twice:
                        MbusFirstAlarmVisible = true;
                        MbusSecondAlarmVisible = true;
                        MbusPeriodAlarmVisible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// None of the three visibility flags calls Dirty(), so showing or hiding inputs never
        /// marks the settings as changed.
        /// </summary>
        public bool MbusFirstAlarmVisible
        {
            get { return m_mbusFirstAlarmVisible; }
            set
            {
                m_mbusFirstAlarmVisible = value;
                RaisePropertyChanged(()=>MbusFirstAlarmVisible);
            }
        }

        public bool MbusSecondAlarmVisible
        {
            get { return m_mbusSecondAlarmVisible; }
            set
            {
                m_mbusSecondAlarmVisible = value;
                RaisePropertyChanged(()=>MbusSecondAlarmVisible);
            }
        }

        public bool MbusPeriodAlarmVisible
        {
            get { return m_mbusPeriodAlarmVisible; }
            set
            {
                m_mbusPeriodAlarmVisible = value;
                RaisePropertyChanged(() => MbusPeriodAlarmVisible);
            }
        }

        /// <summary>
        /// The setter stores any byte without checking it against MbusInMinuteshLimit. Range
        /// checking is left to whatever consumes that limit.
        /// </summary>
        public byte MbusInMinutes
        {
            get { return m_mbusInMinutes; }
            set
            {
                m_mbusInMinutes = value;
                Dirty();
                RaisePropertyChanged(()=>MbusInMinutes);
            }
        }

        /// <summary>
        /// Replacing a limit object raises a notification but does not call Dirty(), so limits are
        /// not treated as user edits. The other Limit properties in this class behave the same way.
        /// </summary>
        public Limit<Byte> MbusInMinuteshLimit
        {
            get { return m_mbusInMinuteshLimit; }
            set
            {
                m_mbusInMinuteshLimit = value;
                RaisePropertyChanged(() => MbusInMinuteshLimit);
            }
        }

        /// <summary>
        /// The first and second times are full DateTime values stored as given. This setter does
        /// not restrict them to a time-of-day part.
        /// </summary>
        public DateTime MbusFirstTime
        {
            get { return m_mbusFirstTime; }
            set
            {
                m_mbusFirstTime = value;
                Dirty();
                RaisePropertyChanged(()=>MbusFirstTime);
            }
        }

        public DateTime MbusSecondTime
        {
            get { return m_mbusSecondTime; }
            set
            {
                m_mbusSecondTime = value;
                Dirty();
                RaisePropertyChanged(()=>MbusSecondTime);
            }
        }

        /// <summary>
        /// A plain stored value with no cascade, unlike the pulse unit and resolution setters
        /// below.
        /// </summary>
        public ModulePulseMode SelectedMbusPulseMode
        {
            get { return m_selectedMbusPulseMode; }
            set
            {
                m_selectedMbusPulseMode = value;
                Dirty();
                RaisePropertyChanged(()=>SelectedMbusPulseMode);
            }
        }

        /// <summary>
        /// The width is not clamped to MbusHighWidthLimit here. A change of unit or resolution
        /// replaces the limit but leaves this value untouched.
        /// </summary>
        public ushort MbusHighWidth
        {
            get { return m_mbusHighWidth; }
            set
            {
                m_mbusHighWidth = value;
                Dirty();
                RaisePropertyChanged(() => MbusHighWidth);
            }
        }

        public Limit<UInt16> MbusHighWidthLimit
        {
            get { return m_mbusHighWidthLimit; }
            set
            {
                m_mbusHighWidthLimit = value;
                RaisePropertyChanged(()=>MbusHighWidthLimit);
            }
        }

        /// <summary>
        /// The order of steps matters. First the resolution list is rebuilt for the new unit. The
        /// width limits are then computed from the new unit and whatever
        /// SelectedMbusPulseResolution holds after InitMbusPulsesResolution returns.
        /// </summary>
        public ModulVolumeUnit SelectedMbusPulseUnit
        {
            get { return m_selectedMbusPulseUnit; }
            set
            {
                m_selectedMbusPulseUnit = value;
                Dirty();
                InitMbusPulsesResolution(m_selectedMbusPulseUnit);
                UpdateMbusPulseWidthLimits(m_selectedMbusPulseUnit, SelectedMbusPulseResolution);
                // MbusHighWidth itself is unchanged, but raising it makes bound controls read it
                // again against the limits just recomputed.
                RaisePropertyChanged(() => MbusHighWidth);
                RaisePropertyChanged(() => SelectedMbusPulseUnit);
            }
        }

        /// <summary>
        /// The limits are recomputed with the current unit and the new resolution. The resolution
        /// list is not rebuilt here; only a unit change does that.
        /// </summary>
        public Resolution SelectedMbusPulseResolution
        {
            get{ return m_selectedMbusPulseResolution; }
            set
            {
                m_selectedMbusPulseResolution = value;
                Dirty();
                UpdateMbusPulseWidthLimits(SelectedMbusPulseUnit, m_selectedMbusPulseResolution);
                RaisePropertyChanged(()=>MbusHighWidth);
                RaisePropertyChanged(()=>SelectedMbusPulseResolution);
            }
        }

        /// <summary>
        /// Notifies only, without Dirty(), so rebuilding the choice list does not mark the page as
        /// changed.
        /// </summary>
        public ObservableCollection<Resolution> MbusPulsesResolutionValues
        {
            get { return m_mbusPulsesResolutionValues; }
            set
            {
                m_mbusPulsesResolutionValues = value;
                RaisePropertyChanged(()=>MbusPulsesResolutionValues);
            }
        }

        /// <summary>
        /// The setter never calls Dirty(), so picking a mode here does not by itself mark the
        /// settings as changed.
        /// </summary>
        public MbusModeType SelectedMbusMode
        {
            get
            {
                return m_selectedMbusModeType;
            }
            set
            {
                // Requires a current meter. The result is dereferenced straight away, so a null
                // meter or a null MbusInterface would throw.
                var mWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // Any value other than the meter's current mode type is dropped. The method
                // returns with the field unchanged and no PropertyChanged raised. Example: if the
                // meter reports MbusOnly and MbusPulses is chosen, the property keeps returning
                // MbusOnly.
                if (mWaterMeter.MbusInterface.MbusMode.ModeType != value) return;
                m_selectedMbusModeType = value;
                RaisePropertyChanged(()=>SelectedMbusMode);
                // These two calls run only after a mode has been accepted, and only after the mode
                // change has been raised.
                InitMbusPollingPeriodLimit();
                UpdateMbusViewsVisibility();
            }
        }

        /// <summary>
        /// Like the other lists of choices, replacing the list does not call Dirty().
        /// </summary>
        public ObservableCollection<MbusModeType> MbusModeValues
        {
            get { return m_mbusModeValues; }
            set
            {
                m_mbusModeValues = value;
                RaisePropertyChanged(()=>MbusModeValues);
            }
        }

        /// <summary>
        /// Each M-Bus alarm flag from here through MbusMeasFailAlarmsSelected, twelve in all,
        /// follows the same pattern: store the flag, call Dirty(), raise its own name.
        /// </summary>
        public bool MbusAlarmServiceSelected
        {
            get { return m_mbusAlarmServiceSelected; }
            set
            {
                m_mbusAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(()=>MbusAlarmServiceSelected);
            }
        }

        public bool MbusAlarmLowBatterySelected
        {
            get { return m_mbusAlarmLowBatterySelected; }
            set
            {
                m_mbusAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmLowBatterySelected);
            }
        }

        public bool MbusAlarmWatchdogSelected
        {
            get { return m_mbusAlarmWatchdogSelected; }
            set
            {
                m_mbusAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmWatchdogSelected);
            }
        }

        public bool MbusAlarmTamperSelected
        {
            get { return m_mbusAlarmTamperSelected; }
            set
            {
                m_mbusAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmTamperSelected);
            }
        }

        public bool MbusAlarmLeakageSelected
        {
            get { return m_mbusAlarmLeakegeSelected; }
            set
            {
                m_mbusAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmLeakageSelected);
            }
        }

        public bool MbusAlarmWaterBurstSelected
        {
            get { return m_mbusAlarmWaterBurstSelected; }
            set
            {
                m_mbusAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmWaterBurstSelected);
            }
        }

        public bool MbusAlarmDryPipeSelected
        {
            get { return m_mbusAlarmDryPipeSelected; }
            set
            {
                m_mbusAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// The property name puts "Alarm" after FlowRate, while its backing field puts it before.
        /// Bindings must use the property name as written.
        /// </summary>
        public bool MbusFlowRateAlarmSelected
        {
            get { return m_mbusAlarmFlowRateSelected; }
            set
            {
                m_mbusAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusFlowRateAlarmSelected);
            }
        }

        public bool MbusAlarmReverseSelected
        {
            get { return m_mbusAlarmReverseSelected; }
            set
            {
                m_mbusAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmReverseSelected);
            }
        }

        public bool MbusAlarmUnitsChangeSelected
        {
            get { return m_mbusUnitsChangeSelected; }
            set
            {
                m_mbusUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusAlarmUnitsChangeSelected);
            }
        }

        public bool MbusAlarmCriticalSelected
        {
            get { return m_mbusCriticalSelected; }
            set
            {
                m_mbusCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(()=>MbusAlarmCriticalSelected);
            }
        }

        public bool MbusMeasFailAlarmsSelected
        {
            get { return m_mbusMeasFailSelected; }
            set
            {
                m_mbusMeasFailSelected = value;
                Dirty();
                RaisePropertyChanged(()=>MbusMeasFailAlarmsSelected);
            }
        }

        /// <summary>
        /// Also raises MbusPollingPeriodEnable, because that computed property reads
        /// MbusWorkingMode and has no setter of its own to announce the change.
        /// </summary>
        public ModbusMbusWorkMode MbusWorkingMode
        {
            get { return m_mbusWorkingMode; }
            set
            {
                m_mbusWorkingMode = value;
                Dirty();
                RaisePropertyChanged(()=>MbusWorkingMode);
                RaisePropertyChanged(()=>MbusPollingPeriodEnable);
            }
        }

        /// <summary>
        /// Unlike MbusModeValues and MbusPulsesResolutionValues, replacing this list calls Dirty(),
        /// so assigning it marks the page as changed.
        /// </summary>
        public ObservableCollection<ModbusMbusWorkMode> MbusWorkingModeValues
        {
            get { return m_mbusWorkingModeValues; }
            set
            {
                m_mbusWorkingModeValues = value;
                Dirty();
                RaisePropertyChanged(()=>MbusWorkingModeValues);
            }
        }

        /// <summary>
        /// The setter does not check the value against MbusPollingPeriodLimit. Whether it can be
        /// edited is shown by MbusPollingPeriodEnable.
        /// </summary>
        public byte MbusPollingPeriod
        {
            get { return m_mbusPollingPeriod; }
            set
            {
                m_mbusPollingPeriod = value;
                Dirty();
                RaisePropertyChanged(()=>MbusPollingPeriod);
            }
        }

        private void EnsureHighFlowLimit()
        {
        }

        /// <summary>
        /// Notifies only and does not call Dirty(). SelectedMbusMode calls
        /// InitMbusPollingPeriodLimit once it accepts a mode.
        /// </summary>
        public Limit<byte> MbusPollingPeriodLimit
        {
            get { return m_mbusPollingPeriodLimit; }
            set
            {
                m_mbusPollingPeriodLimit = value;
                RaisePropertyChanged(()=>MbusPollingPeriodLimit);
            }
        }
        /// <summary>
        /// The id is kept as text, stored as typed without parsing, although its limit is typed as
        /// uint.
        /// </summary>
        public string MbusDeviceId
        {
            get { return m_mbusDeviceId; }
            set
            {
                m_mbusDeviceId = value;
                Dirty();
                RaisePropertyChanged(() => MbusDeviceId);
            }
        }
        /// <summary>
        /// The limit is a Limit&lt;uint&gt; while MbusDeviceId is a string, so comparing the two
        /// needs a conversion outside this setter.
        /// </summary>
        public Limit<uint> MbusDeviceIdLimit
        {
            get { return m_mbusDeviceIdLimit; }
            set
            {
                m_mbusDeviceIdLimit = value;
                RaisePropertyChanged(() => MbusDeviceIdLimit);
            }
        }
        /// <summary>
        /// Each MbusTelegram* flag from here through MbusTelegramFlow, nine in all, uses the same
        /// store, Dirty(), notify pattern. This first one is written on a single line.
        /// </summary>
        public bool MbusTelegramAlarms
        {
            get { return m_mbusTelegramAlarms; }
            set { m_mbusTelegramAlarms = value; Dirty(); RaisePropertyChanged(()=>MbusTelegramAlarms); }
        }
        public bool MbusTelegramTemperature
        {
            get { return m_mbusTelegramTemperature; }
            set
            {
                m_mbusTelegramTemperature = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramTemperature);
            }
        }

        public bool MbusTelegramSupplierInfo
        {
            get { return m_mbusTelegramSupplierInfo; }
            set
            {
                m_mbusTelegramSupplierInfo = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramSupplierInfo);
            }
        }
        public bool MbusTelegramFwVolume
        {
            get { return m_mbusTelegramFwVolume; }
            set
            {
                m_mbusTelegramFwVolume = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramFwVolume);
            }
        }
        public bool MbusTelegramBwVolume
        {
            get { return m_mbusTelegramBwVolume; }
            set
            {
                m_mbusTelegramBwVolume = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramBwVolume);
            }
        }
        public bool MbusTelegramRtcMeter
        {
            get { return m_mbusTelegramRtcMeter; }
            set
            {
                m_mbusTelegramRtcMeter = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramRtcMeter);
            }
        }

        public bool MbusTelegramNetUnsignedVol
        {
            get { return m_mbusTelegramNetUnsignedVol; }
            set
            {
                m_mbusTelegramNetUnsignedVol = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramNetUnsignedVol);
            }
        }
        public bool MbusTelegramNetSignedVol
        {
            get { return m_mbusTelegramNetSignedVol; }
            set
            {
                m_mbusTelegramNetSignedVol = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramNetSignedVol);
            }
        }
        public bool MbusTelegramFlow
        {
            get { return m_mbusTelegramFlow; }
            set
            {
                m_mbusTelegramFlow = value;
                Dirty();
                RaisePropertyChanged(()=>MbusTelegramFlow);
            }
        }

        /// <summary>
        /// These computed visibility getters are never raised by the setters shown here. Bindings
        /// see a change only when something else raises their names, such as the
        /// UpdateMbusViewsVisibility call after a mode is accepted.
        /// </summary>
        public bool MbusOutputViewVisible
        {
            get
            {
                return SelectedOutputType == OutputType.Mbus;
            }
        }
        /// <summary>
        /// True only when both conditions hold. Example: output Mbus with mode MbusPulses gives
        /// true, while output Mbus with mode MbusOnly gives false.
        /// </summary>
        public bool MbusPulseViewVisible
        {
            get
            {
                return SelectedOutputType == OutputType.Mbus && SelectedMbusMode == MbusModeType.MbusPulses;
            }
        }
        /// <summary>
        /// Returns false in every case, so any view bound to this property stays hidden.
        /// </summary>
        public bool MbusPulseAlarmViewVisible
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// True for output Mbus combined with either MbusPulses or MbusOnly. Any other mode, or any
        /// other output type, gives false.
        /// </summary>
        public bool MbusViewVisible
        {
            get
            {
                return SelectedOutputType == OutputType.Mbus && (SelectedMbusMode == MbusModeType.MbusPulses || SelectedMbusMode == MbusModeType.MbusOnly); 
            }
        }
        /// <summary>
        /// Returns a constant false whatever the state.
        /// </summary>
        public bool MbusParametersVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both conditions must hold: the security-level check must allow the polling-period field,
        /// and the working mode must be Polling. Example: with permission granted but any other
        /// working mode, the result is false.
        /// </summary>
        public bool MbusPollingPeriodEnable
        {
            get
            {
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.MbusConfiguratioPollingPeriod) && 
                    MbusWorkingMode == ModbusMbusWorkMode.Polling;
            }
        }

        /// <summary>
        /// A mode change also refreshes PulseAlrmOnVisible, and then reassigns the period and
        /// repeat time to themselves.
        /// </summary>
        public AlarmOverPulseMode SelectedPulseAlarmMode
        {
            get
            {
                return m_selectedPulseAlarmMode;
            }
            set
            {
                m_selectedPulseAlarmMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedPulseAlarmMode);
                RaisePropertyChanged(() => PulseAlrmOnVisible);
                // These self-assignments run both setters again. Each one calls Dirty() and raises
                // its own property, so bindings read the unchanged values again after the mode
                // switch.
                PulseAlarmPeriod = PulseAlarmPeriod;
                PulseAlarmRepeatTime = PulseAlarmRepeatTime;
            }
        }

        /// <summary>
        /// A stored byte with no range check. PulseAlarmPeriodLimit is kept separately and is not
        /// applied in this setter.
        /// </summary>
        public Byte PulseAlarmPeriod
        {
            get
            {
                return m_pulseAlarmPeriod;
            }
            set
            {
                m_pulseAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmPeriod);
            }
        }

        /// <summary>
        /// Notifies without calling Dirty(), the same as the other limit properties.
        /// </summary>
        public Limit<Byte> PulseAlarmPeriodLimit
        {
            get { return m_pulseAlarmPeriodLimit; }
            set
            {
                m_pulseAlarmPeriodLimit = value;
                RaisePropertyChanged(() => PulseAlarmPeriodLimit);
            }
        }

        /// <summary>
        /// Also re-run by the SelectedPulseAlarmMode setter. That setter reassigns the current
        /// value, so this setter also fires without a user edit.
        /// </summary>
        public byte PulseAlarmRepeatTime
        {
            get { return m_pulseAlarmRepeatTime; }
            set
            {
                m_pulseAlarmRepeatTime = value;
                Dirty();
                RaisePropertyChanged(()=>PulseAlarmRepeatTime);
            }
        }

        /// <summary>
        /// A notify-only limit that this setter never applies to PulseAlarmRepeatTime.
        /// </summary>
        public Limit<Byte> PulseAlarmRepeatTimeLimit
        {
            get { return m_pulseAlarmRepeatTimeLimit; }
            set
            {
                m_pulseAlarmRepeatTimeLimit = value;
                RaisePropertyChanged(()=>PulseAlarmRepeatTimeLimit);
            }
        }

        /// <summary>
        /// Each pulse alarm flag from here through PulseMeasFailAlarmsSelected mirrors the twelve
        /// M-Bus alarm flags, each with its own backing field.
        /// </summary>
        public bool PulseAlarmServiceSelected
        {
            get { return m_pulseAlarmServiceSelected; }
            set
            {
                m_pulseAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(()=>PulseAlarmServiceSelected);
            }
        }

        public bool PulseAlarmLowBatterySelected
        {
            get { return m_pulseAlarmLowBatterySelected; }
            set
            {
                m_pulseAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmLowBatterySelected);
            }
        }

        public bool PulseAlarmWatchdogSelected
        {
            get { return m_pulseAlarmWatchdogSelected; }
            set
            {
                m_pulseAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmWatchdogSelected);
            }
        }

        public bool PulseAlarmTamperSelected
        {
            get { return m_pulseAlarmTamperSelected; }
            set
            {
                m_pulseAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Reads and writes m_pulseAlarmLeakegeSelected, a field separate from the M-Bus leakage
        /// flag, so the two settings change independently.
        /// </summary>
        public bool PulseAlarmLeakageSelected
        {
            get { return m_pulseAlarmLeakegeSelected; }
            set
            {
                m_pulseAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmLeakageSelected);
            }
        }

        public bool PulseAlarmWaterBurstSelected
        {
            get { return m_pulseAlarmWaterBurstSelected; }
            set
            {
                m_pulseAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmWaterBurstSelected);
            }
        }

        public bool PulseAlarmDryPipeSelected
        {
            get { return m_pulseAlarmDryPipeSelected; }
            set
            {
                m_pulseAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmDryPipeSelected);
            }
        }

        public bool PulseFlowRateAlarmSelected
        {
            get { return m_pulseAlarmFlowRateSelected; }
            set
            {
                m_pulseAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseFlowRateAlarmSelected);
            }
        }

        public bool PulseAlarmReverseSelected
        {
            get { return m_pulseAlarmReverseSelected; }
            set
            {
                m_pulseAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmReverseSelected);
            }
        }

        public bool PulseAlarmUnitsChangeSelected
        {
            get { return m_pulseUnitsChangeSelected; }
            set
            {
                m_pulseUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmUnitsChangeSelected);
            }
        }

        public bool PulseAlarmCriticalSelected
        {
            get { return m_pulseCriticalSelected; }
            set
            {
                m_pulseCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(()=>PulseAlarmCriticalSelected);
            }
        }

        public bool PulseMeasFailAlarmsSelected
        {
            get { return m_pulseMeasFailSelected; }
            set
            {
                m_pulseMeasFailSelected = value;
                Dirty();
                RaisePropertyChanged(()=>PulseMeasFailAlarmsSelected);
            }
        }

        /// <summary>
        /// True only for AlarmOverPulseMode.On. It is raised by the SelectedPulseAlarmMode setter,
        /// so it follows that property and not SelectedModbusPulseAlarmMode.
        /// </summary>
        public bool PulseAlrmOnVisible
        {
            get
            {
                return SelectedPulseAlarmMode == AlarmOverPulseMode.On;
            }
        }

        /// <summary>
        /// Unlike SelectedPulseAlarmMode, this setter raises no visibility property and does not
        /// refresh the period or repeat-time values.
        /// </summary>
        public AlarmOverPulseMode SelectedModbusPulseAlarmMode
        {
            get { return m_selectedModbusPulseAlarmMode; }
            set
            {
                m_selectedModbusPulseAlarmMode = value;
                Dirty();
                RaisePropertyChanged(()=>SelectedModbusPulseAlarmMode);
            }
        }

    }
}
