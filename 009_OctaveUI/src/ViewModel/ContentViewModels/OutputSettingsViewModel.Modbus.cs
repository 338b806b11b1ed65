using Octave.UI;
using Octave.UI.Converters;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.View.UserControls;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// represents the Output Settings Tab in both the configuration and new devices.
    /// </summary>
    /// <seealso cref="Octave.UI.ViewModel.ContentViewModels.ContentViewModelBase" />
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
    
        /// <summary>
        /// Gets or sets the selected modbus flow resolution.
        /// </summary>
        /// <value>
        /// The selected modbus flow resolution.
        /// </value>
        public Resolution SelectedModbusFlowResolution
        {
            get
            {
                return m_selectedModbusFlowResolution;
            }
            set
            {
                m_selectedModbusFlowResolution = value;
                // Every user-editable setting calls Dirty() before raising its change, so the
                // screen is flagged as having unsaved changes even when the same value is assigned
                // again.
                Dirty();
                RaisePropertyChanged(() => SelectedModbusFlowResolution);
            }
        }

        /// <summary>
        /// Gets or sets the modbus flow resolution values.
        /// </summary>
        /// <value>
        /// The modbus flow resolution values.
        /// </value>
        public ObservableCollection<Resolution> ModbusFlowResolutionValues
        {
            get { return m_modbusFlowResolutionValues; }
            set
            {
                m_modbusFlowResolutionValues = value;
                // The value lists are only choices for the UI, so replacing a list does not mark
                // the screen as changed.
                RaisePropertyChanged(() => ModbusFlowResolutionValues);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus volume resolution.
        /// </summary>
        /// <value>
        /// The selected modbus volume resolution.
        /// </value>
        public Resolution SelectedModbusVolumeResolution
        {
            get
            {
                return m_selectedModbusVolumeResolution;
            }
            set
            {
                m_selectedModbusVolumeResolution = value;
                Dirty();
                RaisePropertyChanged(() => SelectedModbusVolumeResolution);
            }
        }

        /// <summary>
        /// Gets or sets the modbus alarm status.
        /// </summary>
        /// <value>
        /// The modbus alarm status.
        /// </value>
        public string ModbusOctaveAlarmStatus
        {
            get
            {
                return m_modbusAlarmStatus;
            }
            set
            {
                // The alarm status is stored as free text and marks the screen as changed like any
                // other setting.
                m_modbusAlarmStatus = value;
                Dirty();
                RaisePropertyChanged(() => ModbusOctaveAlarmStatus);
            }
        }
        /// <summary>
        /// Gets or sets the modbus baud rate.
        /// </summary>
        /// <value>
        /// The modbus baud rate.
        /// </value>
        public ModbusBaudRate ModbusBaudRate
        {
            get
            {
                return m_modbusBaudRate;
            }
            set
            {
                m_modbusBaudRate = value;
                Dirty();
                RaisePropertyChanged(() => ModbusBaudRate);
            }
        }

        /// <summary>
        /// Gets or sets the modbus baud rate values.
        /// </summary>
        /// <value>
        /// The modbus baud rate values.
        /// </value>
        public ObservableCollection<ModbusBaudRate> ModbusBaudRateValues
        {
            get
            {
                return m_modbusBaudRateValues;
            }
            set
            {
                m_modbusBaudRateValues = value;
                RaisePropertyChanged(() => ModbusBaudRateValues);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus update mode.
        /// </summary>
        /// <value>
        /// The selected modbus update mode.
        /// </value>
        public UpdateMode SelectedModbusUpdateMode
        {
            get
            {
                return m_selectedModbusUpdateMode;
            }
            set
            {
                m_selectedModbusUpdateMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedModbusUpdateMode);
                // Only these three update modes change the alarm field visibility. Any other value
                // leaves the three flags as they were, so the fields shown keep matching the last
                // mode that was handled.
                switch (value)
                {
                    // In Once mode only the first alarm field is shown.
                    case UpdateMode.Once:

                        ModbusFirstAlarmVisible = true;
                        ModbusSecondAlarmVisible = false;
                        ModbusPeriodAlarmVisible = false;
                        break;
                    // In Period mode only the period field is shown, and both the first and
                    // second alarm fields are hidden.
                    case UpdateMode.Period:
                        ModbusFirstAlarmVisible = false;
                        ModbusSecondAlarmVisible = false;
                        ModbusPeriodAlarmVisible = true;
                        break;
                    // In Twice mode both alarm time fields are shown and the
                    // period field is hidden.
                    case UpdateMode.Twice:
                        ModbusFirstAlarmVisible = true;
                        ModbusSecondAlarmVisible = true;
                        ModbusPeriodAlarmVisible = false;
                        break;

                }

            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus first alarm visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus first alarm visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusFirstAlarmVisible
        {
            get
            {
                return m_modbusFirstAlarmVisible;
            }
            set
            {
                m_modbusFirstAlarmVisible = value;
                // The visibility flags only drive layout. They never call Dirty(), so they can be
                // set while the screen loads without producing unsaved changes.
                RaisePropertyChanged(() => ModbusFirstAlarmVisible);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus second alarm visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus second alarm visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusSecondAlarmVisible
        {
            get
            {
                return m_modbusSecondAlarmVisible;
            }
            set
            {
                m_modbusSecondAlarmVisible = value;
                RaisePropertyChanged(() => ModbusSecondAlarmVisible);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus period alarm visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus period alarm visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPeriodAlarmVisible
        {
            get
            {
                return m_modbusPeriodAlarmVisible;
            }
            set
            {
                m_modbusPeriodAlarmVisible = value;
                RaisePropertyChanged(() => ModbusPeriodAlarmVisible);
            }
        }

        /// <summary>
        /// Gets or sets the modbus in minutes.
        /// </summary>
        /// <value>
        /// The modbus in minutes.
        /// </value>
        public byte ModbusInMinutes
        {
            get
            {
                return m_modbusInMinutes;
            }
            set
            {
                // The value is a byte, so it can only hold 0 to 255. Any tighter range comes from
                // ModbusInMinutesLimit.
                m_modbusInMinutes = value;
                Dirty();
                RaisePropertyChanged(() => ModbusInMinutes);
            }
        }

        /// <summary>
        /// Gets or sets the modbus in minutes limit.
        /// </summary>
        /// <value>
        /// The modbus in minutes limit.
        /// </value>
        public Limit<byte> ModbusInMinutesLimit
        {
            get
            {
                return m_modbusInMinutesLimit;
            }
            set
            {
                // The limit only bounds input, so setting it does not mark the screen as changed
                // and does not clamp the current ModbusInMinutes.
                m_modbusInMinutesLimit = value;

                RaisePropertyChanged(() => ModbusInMinutesLimit);
            }
        }

        /// <summary>
        /// Gets or sets the modbus first time.
        /// </summary>
        /// <value>
        /// The modbus first time.
        /// </value>
        public DateTime ModbusFirstTime
        {
            get
            {
                return m_modbusFirstTime;
            }
            set
            {
                // Both alarm times are stored as full DateTime values. Which of them is shown
                // depends on SelectedModbusUpdateMode.
                m_modbusFirstTime = value;
                Dirty();
                RaisePropertyChanged(() => ModbusFirstTime);
            }
        }

        /// <summary>
        /// Gets or sets the modbus second time.
        /// </summary>
        /// <value>
        /// The modbus second time.
        /// </value>
        public DateTime ModbusSecondTime
        {
            get
            {
                return m_modbusSecondTime;
            }
            set
            {
                m_modbusSecondTime = value;
                Dirty();
                RaisePropertyChanged(() => ModbusSecondTime);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus pulse mode.
        /// </summary>
        /// <value>
        /// The selected modbus pulse mode.
        /// </value>
        public ModulePulseMode SelectedModbusPulseMode
        {
            get
            {
                return m_selectedModbusPulseMode;
            }
            set
            {
                m_selectedModbusPulseMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedModbusPulseMode);
            }
        }

        /// <summary>
        /// Gets or sets the width of the modbus high.
        /// </summary>
        /// <value>
        /// The width of the modbus high.
        /// </value>
        public ushort ModbusHighWidth
        {
            get
            {
                return m_modbusHighWidth;
            }
            set
            {
                // The value is a ushort, so it can only hold 0 to 65535. The real bounds come from
                // ModbusHighWidthLimit, which is recomputed for each unit and resolution.
                m_modbusHighWidth = value;
                Dirty();
                RaisePropertyChanged(() => ModbusHighWidth);
            }
        }

        /// <summary>
        /// Gets or sets the modbus high width limit.
        /// </summary>
        /// <value>
        /// The modbus high width limit.
        /// </value>
        public Limit<ushort> ModbusHighWidthLimit
        {
            get
            {
                return m_modbusHighWidthLimit;
            }
            set
            {
                // A new limit does not adjust ModbusHighWidth itself. A width outside the new
                // range stays stored until the user edits it.
                m_modbusHighWidthLimit = value;
                RaisePropertyChanged(() => ModbusHighWidthLimit);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus pulse unit.
        /// </summary>
        /// <value>
        /// The selected modbus pulse unit.
        /// </value>
        public ModulVolumeUnit SelectedModbusPulseUnit
        {
            get
            {
                return m_selectedModbusPulseUnit;
            }
            set
            {
                m_selectedModbusPulseUnit = value;
                Dirty();
                // The resolution list depends on the pulse unit, so it is rebuilt first. The width
                // limits that follow then read SelectedModbusPulseResolution, which may have been
                // replaced while the list was rebuilt.
                InitModbusPulsesResolution(m_selectedModbusPulseUnit);
                // The pulse width range depends on both the unit and the resolution. It is
                // recomputed after the resolution list, so it never uses a resolution that the new
                // unit does not offer.
                UpdateModbusPulseWidthLimits(m_selectedModbusPulseUnit, SelectedModbusPulseResolution);
                // ModbusHighWidth is raised even though its value is unchanged. This makes the
                // binding check the current width again against the new limits.
                RaisePropertyChanged(() => ModbusHighWidth);
                RaisePropertyChanged(() => SelectedModbusPulseUnit);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus pulse resolution.
        /// </summary>
        /// <value>
        /// The selected modbus pulse resolution.
        /// </value>
        public Resolution SelectedModbusPulseResolution
        {
            get
            {
                return m_selectedModbusPulseResolution;
            }
            set
            {
                m_selectedModbusPulseResolution = value;
                Dirty();
                // A new resolution changes the allowed pulse width range, so the limits are
                // recomputed with the current unit.
                UpdateModbusPulseWidthLimits(SelectedModbusPulseUnit, m_selectedModbusPulseResolution);
                // The width is raised again so that validation runs against the range just
                // computed.
                RaisePropertyChanged(() => ModbusHighWidth);
                RaisePropertyChanged(() => SelectedModbusPulseResolution);
            }
        }

        /// <summary>
        /// Gets or sets the modbus pulses resolution values.
        /// </summary>
        /// <value>
        /// The modbus pulses resolution values.
        /// </value>
        public ObservableCollection<Resolution> ModbusPulsesResolutionValues
        {
            get
            {
                return m_modbusPulsesResolutionValues;
            }
            set
            {
                m_modbusPulsesResolutionValues = value;
                RaisePropertyChanged(() => ModbusPulsesResolutionValues);
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected modbus mode.
        /// </summary>
        /// <value>
        /// The type of the selected modbus mode.
        /// </value>
        public ModbusModeType SelectedModbusMode
        {

            get
            {
                return m_selectedModbusModeType;
            }
            set
            {

                // The mode is only stored when it matches the mode the current meter already
                // reports, so any other choice leaves the stored mode, the polling limit and the
                // view visibility as they were. The meter comes from the IOC container on every
                // call, and the setter reads its ModbusInterface.ModbusMode each time.
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().ModbusInterface.ModbusMode.ModbusModeType == value)
                {
                    // The new mode has to be stored before the limit and visibility are
                    // recomputed, because both of them read SelectedModbusMode.
                    m_selectedModbusModeType = value;
                    // The polling period limit depends on the mode, so it is rebuilt before the
                    // change is raised. That way any bound range validator picks up the new range.
                    InitModbusPollingPeriodLimit();
                    RaisePropertyChanged(() => SelectedModbusMode);
                    // The limit is raised by hand here because InitModbusPollingPeriodLimit may
                    // set the backing field without going through the ModbusPollingPeriodLimit
                    // setter.
                    RaisePropertyChanged(() => ModbusPollingPeriodLimit);
                    // This runs last so that every visibility getter sees the new mode. This
                    // setter never calls Dirty(), so changing the mode alone does not mark the
                    // screen as changed.
                    UpdateModbusViewsVisibility();
                }
            }
        }



        /// <summary>
        /// Gets or sets the modbus mode values.
        /// </summary>
        /// <value>
        /// The modbus mode values.
        /// </value>
        public ObservableCollection<ModbusModeType> ModbusModeValues
        {
            get
            {
                return m_modbusModeValues;
            }
            set
            {
                m_modbusModeValues = value;
                RaisePropertyChanged(() => ModbusModeValues);
            }
        }

        /// <summary>
        /// Gets or sets the selected modbus stop bit.
        /// </summary>
        /// <value>
        /// The selected modbus stop bit.
        /// </value>
        public ModbusStopBit SelectedModbusStopBit
        {
            get
            {
                return m_selectedmodbusStopBit;
            }
            set
            {
                m_selectedmodbusStopBit = value;
                Dirty();
                RaisePropertyChanged(() => SelectedModbusStopBit);
            }
        }


        /// <summary>
        /// Gets or sets the modbus stop bit values.
        /// </summary>
        /// <value>
        /// The modbus stop bit values.
        /// </value>
        public ObservableCollection<ModbusStopBit> ModbusStopBitValues
        {
            get
            {
                return m_modbusStopBitValues;
            }
            set
            {
                m_modbusStopBitValues = value;
                RaisePropertyChanged(() => ModbusStopBitValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm service selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm service selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmServiceSelected
        {
            get
            {
                return m_modbusAlarmServiceSelected;
            }
            set
            {
                m_modbusAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmServiceSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm low battery selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm low battery selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmLowBatterySelected
        {
            get
            {
                return m_modbusAlarmLowBatterySelected;
            }
            set
            {
                m_modbusAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmLowBatterySelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm watchdog selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm watchdog selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmWatchdogSelected
        {
            get
            {
                return m_modbusAlarmWatchdogSelected;
            }
            set
            {
                m_modbusAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmWatchdogSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm tamper selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm tamper selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmTamperSelected
        {
            get
            {
                return m_modbusAlarmTamperSelected;
            }
            set
            {
                m_modbusAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm leakege selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm leakege selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmLeakageSelected
        {
            get
            {
                return m_modbusAlarmLeakegeSelected;
            }
            set
            {
                // The property name and its backing field are spelled differently, and the change
                // notification uses the property name.
                m_modbusAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmLeakageSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm water burst selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm water burst selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmWaterBurstSelected
        {
            get
            {
                return m_modbusAlarmWaterBurstSelected;
            }
            set
            {
                m_modbusAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmWaterBurstSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm dry pipe selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm dry pipe selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmDryPipeSelected
        {
            get
            {
                return m_modbusAlarmDryPipeSelected;
            }
            set
            {
                m_modbusAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus flow rate alarm selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus flow rate alarm selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusFlowRateAlarmSelected
        {
            get
            {
                return m_modbusAlarmFlowRateSelected;
            }
            set
            {
                m_modbusAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusFlowRateAlarmSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm reverse selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm reverse selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmReverseSelected
        {
            get
            {
                return m_modbusAlarmReverseSelected;
            }
            set
            {
                m_modbusAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmReverseSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm units change selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm units change selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmUnitsChangeSelected
        {
            get
            {
                return m_modbusUnitsChangeSelected;
            }
            set
            {
                m_modbusUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmUnitsChangeSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus alarm critical selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm critical selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmCriticalSelected
        {
            get
            {
                return m_modbusCriticalSelected;
            }
            set
            {
                m_modbusCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusAlarmCriticalSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus meas fail alarms selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus meas fail alarms selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusMeasFailAlarmsSelected
        {
            get
            {
                return m_modbusMeasFailSelected;
            }
            set
            {
                m_modbusMeasFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusMeasFailAlarmsSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus ps communication error selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus ps communication error selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPSCommunicationErrorSelected
        {
            get
            {
                return m_ModbusPSCommunicationErrorSelected;
            }
            set
            {
                m_ModbusPSCommunicationErrorSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPSCommunicationErrorSelected);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [modbus ps low pressure selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus ps low pressure selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPSLowPressureSelected
        {
            get
            {
                return m_ModbusPSLowPressureSelected;
            }
            set
            {
                m_ModbusPSLowPressureSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPSLowPressureSelected);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [modbus ps high pressure selected].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus ps high pressure selected]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPSHighPressureSelected
        {
            get
            {
                return m_ModbusPSHighPressureSelected;
            }
            set
            {
                m_ModbusPSHighPressureSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPSHighPressureSelected);
            }
        }

        /// <summary>
        /// Gets or sets the modbus working mode.
        /// </summary>
        /// <value>
        /// The modbus working mode.
        /// </value>
        public ModbusMbusWorkMode ModbusWorkingMode
        {
            get
            {
                return m_modbusWorkingMode;
            }
            set
            {
                m_modbusWorkingMode = value;
                Dirty();
                RaisePropertyChanged(() => ModbusWorkingMode);
                // ModbusPollingPeriodEnable is computed from the working mode and has no setter,
                // so its change has to be raised from here.
                RaisePropertyChanged(() => ModbusPollingPeriodEnable);
            }
        }

        /// <summary>
        /// Gets or sets the modbus working mode values.
        /// </summary>
        /// <value>
        /// The modbus working mode values.
        /// </value>
        public ObservableCollection<ModbusMbusWorkMode> ModbusWorkingModeValues
        {
            get
            {
                return m_modbusWorkingModeValues;
            }
            set
            {
                m_modbusWorkingModeValues = value;
                // Unlike the other value lists, replacing this list also marks the screen as
                // having unsaved changes.
                Dirty();
                RaisePropertyChanged(() => ModbusWorkingModeValues);
            }
        }

        /// <summary>
        /// Gets or sets the modbus polling period.
        /// </summary>
        /// <value>
        /// The modbus polling period.
        /// </value>
        public byte ModbusPollingPeriod
        {
            get
            {
                return m_modbusPollingPeriod;
            }
            set
            {
                // The value is a byte, so it can only hold 0 to 255. The allowed range is narrowed
                // by ModbusPollingPeriodLimit, which is rebuilt whenever the mode is accepted.
                m_modbusPollingPeriod = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPollingPeriod);
            }
        }

        /// <summary>
        /// Gets or sets the modbus polling period limit.
        /// </summary>
        /// <value>
        /// The modbus polling period limit.
        /// </value>
        public Limit<byte> ModbusPollingPeriodLimit
        {
            get
            {
                return m_modbusPollingPeriodLimit;
            }
            set
            {
                // Setting the limit leaves ModbusPollingPeriod unchanged, even if the period now
                // falls outside the new range.
                m_modbusPollingPeriodLimit = value;

                RaisePropertyChanged(() => ModbusPollingPeriodLimit);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus output view visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus output view visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusOutputViewVisible
        {
            // This is computed from SelectedOutputType and has no backing field. Whatever changes
            // the output type has to raise this property too.
            get { return SelectedOutputType == OutputType.Modbus; }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus pulse view visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus pulse view visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPulseViewVisible
        {
            // This is true only for Modbus output in Pulse mode. It depends on both
            // SelectedOutputType and SelectedModbusMode.
            get { return (SelectedOutputType == OutputType.Modbus) && (SelectedModbusMode == ModbusModeType.ModbusPulses);  }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus alarm pulse view visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus alarm pulse view visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusAlarmPulseViewVisible
        {
            // This always returns false, so anything bound to it is never shown.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus view visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus view visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusViewVisible
        {
            // This is true for Modbus output when the mode is Pulse or Modbus. Any other mode
            // hides the view.
            get { return (SelectedOutputType == OutputType.Modbus) && ((SelectedModbusMode == ModbusModeType.ModbusPulses) || (SelectedModbusMode == ModbusModeType.ModbusOnly)); }
        }
       
        /// <summary>
        /// Gets a value indicating whether [modul mode view visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modul mode view visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModulModeViewVisible
        {
          
            // Any one of the four output views being visible is enough to show the mode selector.
            // If none is visible, the selector is hidden.
            get { return EncoderOutputViewVisible || ModbusOutputViewVisible || MbusOutputViewVisible ||  PulseAndQ420OutputViewVisible; }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus parameters visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus parameters visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusParametersVisible
        {
            get
            {
                // This always returns false.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [modbus polling period enable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modbus polling period enable]; otherwise, <c>false</c>.
        /// </value>
        public bool ModbusPollingPeriodEnable
        {
            get
            {
                // The polling period can only be edited when the user's security level allows this
                // field and the working mode is AmrPush. Both conditions must hold.
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ModbusConfiguratioPollingPeriod) && ModbusWorkingMode == ModbusMbusWorkMode.Polling;
            }
        }

        /// <summary>
        /// Gets or sets the MBUS amr serial number.
        /// </summary>
        /// <value>
        /// The MBUS amr serial number.
        /// </value>
        public string MbusAmrSerialNumber
        {
            get
            {
                return m_mbusAmrSerialNumber;
            }
            set
            {
                // The serial number is kept as a string with no format check here. Any text the
                // user enters is stored and flags the screen as changed.
                m_mbusAmrSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => MbusAmrSerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the MBUS slave address.
        /// </summary>
        /// <value>
        /// The MBUS slave address.
        /// </value>
        public byte MbusSlaveAddress
        {
            get
            {
                return m_mbusSlaveAddress;
            }
            set
            {
                // The slave address is a byte. Its allowed range is given by
                // MbusSlaveAddressLimit.
                m_mbusSlaveAddress = value;
                Dirty();
                RaisePropertyChanged(() => MbusSlaveAddress);
            }
        }

        /// <summary>
        /// Gets or sets the MBUS slave address limit.
        /// </summary>
        /// <value>
        /// The MBUS slave address limit.
        /// </value>
        public Limit<byte> MbusSlaveAddressLimit
        {
            get
            {
                return m_mbusSlaveAddressLimit;
            }
            set
            {
                // The slave address is not checked against this limit here, so checking is left to
                // whatever binds to the limit.
                m_mbusSlaveAddressLimit = value;

                RaisePropertyChanged(() => MbusSlaveAddressLimit);
            }
        }

        /// <summary>
        /// Gets or sets the selected MBUS units.
        /// </summary>
        /// <value>
        /// The selected MBUS units.
        /// </value>
        public MbusDisplayUnit SelectedMbusUnits
        {
            get
            {
                return m_selectedMbusUnits;
            }
            set
            {
                m_selectedMbusUnits = value;
                Dirty();
                RaisePropertyChanged(() => SelectedMbusUnits);
            }
        }

        /// <summary>
        /// This holds the display units offered for M-Bus. Replacing the list does not mark the
        /// screen as changed.
        /// </summary>
        public ObservableCollection<MbusDisplayUnit> MbusDisplayUnitsValues
        {
            get
            {
                return m_mbusDisplayUnitsValues;
            }
            set
            {
                m_mbusDisplayUnitsValues = value;
                RaisePropertyChanged(() => MbusDisplayUnitsValues);
            }
        }

        /// <summary>
        /// This is the M-Bus flow resolution. Changing it marks the screen as changed.
        /// </summary>
        public MbusFlowResolution SelectedMbusFlowResolution
        {
            get
            {
                return m_selectedMbusFlowResolution;
            }
            set
            {
                m_selectedMbusFlowResolution = value;
                Dirty();
                RaisePropertyChanged(() => SelectedMbusFlowResolution);
            }
        }

        public ObservableCollection<MbusFlowResolution> MbusFlowResolutionValues
        {
            get
            {
                return m_mbusFlowResolutionValues;
            }
            set
            {
                m_mbusFlowResolutionValues = value;
                RaisePropertyChanged(() => MbusFlowResolutionValues);
            }
        }

        /// <summary>
        /// The volume resolution uses the same MbusFlowResolution type as the flow resolution. The
        /// two have no separate list of their own here.
        /// </summary>
        public MbusFlowResolution SelectedMbusVolumeResolution
        {
            get
            {
                return m_selectedMbusVolumeResolution;
            }
            set
            {
                m_selectedMbusVolumeResolution = value;
                Dirty();
                RaisePropertyChanged(() => SelectedMbusVolumeResolution);
            }
        }

        /// <summary>
        /// This is the M-Bus baud rate. It is kept apart from ModbusBaudRate, so each link keeps
        /// its own setting.
        /// </summary>
        public MbusBaudRate MbusBaudRate
        {
            get
            {
                return m_mbusBaudRate;
            }
            set
            {
                m_mbusBaudRate = value;
                Dirty();
                RaisePropertyChanged(() => MbusBaudRate);
            }
        }

        /// <summary>
        /// This holds the baud rates offered for M-Bus. Replacing the list does not mark the screen
        /// as changed.
        /// </summary>
        public ObservableCollection<MbusBaudRate> MbusBaudRateValues
        {
            get
            {
                return m_mbusBaudRateValues;
            }
            set
            {
                m_mbusBaudRateValues = value;
                RaisePropertyChanged(() => MbusBaudRateValues);
            }
        }
    }
}
