/*
 * Holds the bindable state of the output settings screen for pulse alarm reporting over three
 * channels (Modbus, encoder and M-Bus) and for the CZ encoder parameters, as one part of the
 * OutputSettingsViewModel partial class. Each property wraps a private field declared elsewhere in
 * the class: the getter returns the field, and the setter stores the new value and then raises
 * PropertyChanged through MvvmLight's RaisePropertyChanged so bound WPF controls refresh. Setters
 * of user-editable values call Dirty() between those two steps. The Limit<T> and collection
 * setters, apart from MbusPulseAlarmRepeatTimeLimit, only store and notify. No setter compares the
 * incoming value with the current one or checks it against its paired Limit property.
 */
using System;
using System.Linq;
using System.Text;

namespace Octave.UI.ViewModel.ContentViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using log4net;
    using global::WaterMeter.Validation.Limits;
    using Octave.WaterMeter.MeterLogic.DataObjects;
    using models = Octave.WaterMeter.MeterLogic.DataObjects;


    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {

        #region Modbus Pulse variables

        /// <summary>
        /// Period of the Modbus pulse alarm, a byte and so 0 to 255. The setter accepts any of
        /// these without checking ModbusPulseAlarmPeriodLimit, stores it, calls Dirty() and only
        /// then raises the change, so a handler that reads the property during the notification
        /// already sees the new value.
        /// </summary>
        public byte ModbusPulseAlarmPeriod
        {
            get
            {
                return m_modbusPulseAlarmPeriod;
            }
            set
            {
                m_modbusPulseAlarmPeriod = value;
                Dirty();
                // The lambda lets MvvmLight take the property name from the expression, so
                // renaming the property keeps the notification name in step with it, where a
                // string name would have to be edited by hand.
                RaisePropertyChanged(() => ModbusPulseAlarmPeriod);
            }
        }

        /// <summary>
        /// Bounds paired by name with ModbusPulseAlarmPeriod and exposed for binding. Assigning a
        /// new Limit replaces the whole object and notifies, but does not call Dirty() and does not
        /// re-check the current period against the new bounds.
        /// </summary>
        public Limit<byte> ModbusPulseAlarmPeriodLimit
        {
            get
            {
                return m_modbusPulseAlarmPeriodLimit;
            }
            set
            {
                m_modbusPulseAlarmPeriodLimit = value;
                RaisePropertyChanged(() => ModbusPulseAlarmPeriodLimit);
            }
        }

        /// <summary>
        /// Repeat time of the Modbus pulse alarm, with the same byte range and the same set
        /// sequence as the period: store, Dirty(), notify. Setting the same value twice still calls
        /// Dirty() and raises a notification, because the setter never compares old and new.
        /// </summary>
        public byte ModbusPulseAlarmRepeatTime
        {
            get
            {
                return m_modbusPulseAlarmRepeatTime;
            }
            set
            {
                m_modbusPulseAlarmRepeatTime = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmRepeatTime);
            }
        }

        /// <summary>
        /// Bounds paired with ModbusPulseAlarmRepeatTime. Like the period limit, the setter only
        /// stores and notifies, so the repeat time already held is left as it is.
        /// </summary>
        public Limit<byte> ModbusPulseAlarmRepeatTimeLimit
        {
            get
            {
                return m_modbusPulseAlarmRepeatTimeLimit;
            }
            set
            {
                m_modbusPulseAlarmRepeatTimeLimit = value;
                RaisePropertyChanged(() => ModbusPulseAlarmRepeatTimeLimit);
            }
        }


        /// <summary>
        /// First of twelve per-alarm flags in the Modbus group. Each flag has its own backing field
        /// and each setter writes only that field, so any combination of flags, including none or
        /// all, can be held, and each change goes through Dirty() before notifying.
        /// </summary>
        public bool ModbusPulseAlarmServiceSelected
        {
            get
            {
                return m_modbusPulseAlarmServiceSelected;
            }
            set
            {
                m_modbusPulseAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmServiceSelected);
            }
        }

        /// <summary>
        /// Low battery flag of the Modbus group. A plain bool with no coupling to the other flags
        /// or to the period and repeat time.
        /// </summary>
        public bool ModbusPulseAlarmLowBatterySelected
        {
            get
            {
                return m_modbusPulseAlarmLowBatterySelected;
            }
            set
            {
                m_modbusPulseAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmLowBatterySelected);
            }
        }

        /// <summary>
        /// Watchdog flag of the Modbus group, set with the same store, Dirty(), notify sequence as
        /// the other flags.
        /// </summary>
        public bool ModbusPulseAlarmWatchdogSelected
        {
            get
            {
                return m_modbusPulseAlarmWatchdogSelected;
            }
            set
            {
                m_modbusPulseAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmWatchdogSelected);
            }
        }

        /// <summary>
        /// Tamper flag of the Modbus group. Its notification names only this property, so controls
        /// bound to other flags are not refreshed by this change.
        /// </summary>
        public bool ModbusPulseAlarmTamperSelected
        {
            get
            {
                return m_modbusPulseAlarmTamperSelected;
            }
            set
            {
                m_modbusPulseAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Leakage flag. The backing field is spelled m_modbusPulseAlarmLeakegeSelected, so
        /// searches for direct field use need that spelling, while bindings use the property name.
        /// </summary>
        public bool ModbusPulseAlarmLeakageSelected
        {
            get
            {
                return m_modbusPulseAlarmLeakegeSelected;
            }
            set
            {
                m_modbusPulseAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmLeakageSelected);
            }
        }

        /// <summary>
        /// Water burst flag of the Modbus group, independent of the leakage and flow flags.
        /// </summary>
        public bool ModbusPulseAlarmWaterBurstSelected
        {
            get
            {
                return m_modbusPulseAlarmWaterBurstSelected;
            }
            set
            {
                m_modbusPulseAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmWaterBurstSelected);
            }
        }

        /// <summary>
        /// Flow alarm flag. In this group the property name uses FlowAlarm, while the encoder and
        /// M-Bus groups use FlowRate in the name of their flow flag, so code that pairs the groups
        /// by property name has to map the two spellings.
        /// </summary>
        public bool ModbusPulseAlarmFlowAlarmSelected
        {
            get
            {
                return m_modbusPulseAlarmFlowAlarmSelected;
            }
            set
            {
                m_modbusPulseAlarmFlowAlarmSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmFlowAlarmSelected);
            }
        }

        /// <summary>
        /// Dry pipe flag of the Modbus group.
        /// </summary>
        public bool ModbusPulseAlarmDryPipeSelected
        {
            get
            {
                return m_modbusPulseAlarmDryPipeSelected;
            }
            set
            {
                m_modbusPulseAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// Reverse flag of the Modbus group.
        /// </summary>
        public bool ModbusPulseAlarmReverseSelected
        {
            get
            {
                return m_modbusPulseAlarmReverseSelected;
            }
            set
            {
                m_modbusPulseAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmReverseSelected);
            }
        }

        /// <summary>
        /// Units change flag, stored in m_modbusPulseUnitsChangeSelected, whose name leaves out the
        /// word Alarm used in the property name.
        /// </summary>
        public bool ModbusPulseAlarmUnitsChangeSelected
        {
            get
            {
                return m_modbusPulseUnitsChangeSelected;
            }
            set
            {
                m_modbusPulseUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmUnitsChangeSelected);
            }
        }

        /// <summary>
        /// Critical flag, stored in m_modbusPulseCriticalSelected. As with the other flags, nothing
        /// here sets or clears any other flag when it changes.
        /// </summary>
        public bool ModbusPulseAlarmCriticalSelected
        {
            get
            {
                return m_modbusPulseCriticalSelected;
            }
            set
            {
                m_modbusPulseCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseAlarmCriticalSelected);
            }
        }

        /// <summary>
        /// Measurement failure flag. Its value lives in the field m_modbusPulseAllAlarmsSelected,
        /// so code that reads or writes that field directly changes what this property reports.
        /// </summary>
        public bool ModbusPulseMeasFailAlarmSelected
        {
            get
            {
                return m_modbusPulseAllAlarmsSelected;
            }
            set
            {
                m_modbusPulseAllAlarmsSelected = value;
                Dirty();
                RaisePropertyChanged(() => ModbusPulseMeasFailAlarmSelected);
            }
        }

        #endregion Modbus Pulse variables


        #region  Encoder Pulse Configuration variables
        /// <summary>
        /// Mode value of encoder pulse. Mode can be Disable, PerPeriod or AtTime.
        /// </summary>
        public AlarmOverPulseMode SelectedEncoderPulseAlarmMode
        {
            // Returns the mode last assigned. The enum value is stored as given, and nothing in
            // this file changes the period, repeat time or flags when the mode changes.
            get
            {
                return m_selectedEncoderPulseAlarmMode;
            }
            set
            {
                // Changing the mode calls Dirty() like the other editable values. The period,
                // repeat time and flags keep their values whatever mode is chosen.
                m_selectedEncoderPulseAlarmMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedEncoderPulseAlarmMode);
            }
        }

        /// <summary>
        /// Encoder pulse period such as daily pulse or weekly pulse. 
        /// </summary>
        public byte EncoderPulseAlarmPeriod
        {
            get
            {
                return m_encoderPulseAlarmPeriod;
            }
            // Any byte from 0 to 255 is stored. EncoderPulseAlarmPeriodLimit is not consulted, so
            // a value of 200 is kept even if the limit's bounds are lower.
            set
            {
                m_encoderPulseAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmPeriod);
            }
        }

        /// <summary>
        /// Encoder pulse period limit values.
        /// </summary>
        public Limit<byte> EncoderPulseAlarmPeriodLimit
        {
            get
            {
                return m_encoderPulseAlarmPeriodLimit;
            }
            // Replacing the limit only notifies the view. The period already stored is neither
            // clamped nor passed to Dirty().
            set
            {
                m_encoderPulseAlarmPeriodLimit = value;
                RaisePropertyChanged(() => EncoderPulseAlarmPeriodLimit);
            }
        }

        /// <summary>
        /// Encoder pulsealarm seen status will repeat only specific days.
        /// </summary>
        public byte EncoderPulseAlarmRepeatTime
        {
            get
            {
                return m_encoderPulseAlarmRepeatTime;
            }
            // Repeat time is stored unchecked, then Dirty() and the notification follow, in that
            // order, as for the period.
            set
            {
                m_encoderPulseAlarmRepeatTime = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmRepeatTime);
            }
        }

        /// <summary>
        /// Encoder pulse alarm repeat time limit values.
        /// </summary>
        public Limit<byte> EncoderPulseAlarmRepeatTimeLimit
        {
            get
            {
                return m_encoderPulseAlarmRepeatTimeLimit;
            }
            // Only stores and notifies. The repeat time value is not re-checked against the new
            // bounds.
            set
            {
                m_encoderPulseAlarmRepeatTimeLimit = value;
                RaisePropertyChanged(() => EncoderPulseAlarmRepeatTimeLimit);
            }
        }


        /// <summary>
        /// Service alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmServiceSelected
        {
            get
            {
                return m_encoderPulseAlarmServiceSelected;
            }
            // Each encoder alarm flag setter follows the same three steps: write the field, call
            // Dirty(), raise PropertyChanged for this property alone. No notification is raised
            // for any other flag, so a view bound to one flag does not refresh for another.
            set
            {
                m_encoderPulseAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmServiceSelected);
            }
        }

        /// <summary>
        /// Low battery alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmLowBatterySelected
        {
            get
            {
                return m_encoderPulseAlarmLowBatterySelected;
            }
            // Low battery flag of the encoder group. It has its own field and is unrelated to the
            // Modbus and M-Bus low battery flags.
            set
            {
                m_encoderPulseAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmLowBatterySelected);
            }
        }

        /// <summary>
        /// Watchdog alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmWatchdogSelected
        {
            get
            {
                return m_encoderPulseAlarmWatchdogSelected;
            }
            // Watchdog flag of the encoder group.
            set
            {
                m_encoderPulseAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmWatchdogSelected);
            }
        }

        /// <summary>
        /// Tamper alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmTamperSelected
        {
            get
            {
                return m_encoderPulseAlarmTamperSelected;
            }
            // Tamper flag of the encoder group.
            set
            {
                m_encoderPulseAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Leakage alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmLeakageSelected
        {
            get
            {
                return m_encoderPulseAlarmLeakegeSelected;
            }
            // The backing field uses the spelling m_encoderPulseAlarmLeakegeSelected, so direct
            // field access must use that name.
            set
            {
                m_encoderPulseAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmLeakageSelected);
            }
        }

        /// <summary>
        /// Water burst alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmWaterBurstSelected
        {
            get
            {
                return m_encoderPulseAlarmWaterBurstSelected;
            }
            // Water burst flag of the encoder group.
            set
            {
                m_encoderPulseAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmWaterBurstSelected);
            }
        }

        /// <summary>
        /// Flow rate alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmFlowRateSelected
        {
            get
            {
                return m_encoderPulseAlarmFlowRateSelected;
            }
            // Flow rate flag of the encoder group. This is the encoder counterpart named FlowRate,
            // where the Modbus group uses FlowAlarm.
            set
            {
                m_encoderPulseAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmFlowRateSelected);
            }
        }

        /// <summary>
        /// Dry pipe alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmDryPipeSelected
        {
            get
            {
                return m_encoderPulseAlarmDryPipeSelected;
            }
            // Dry pipe flag of the encoder group.
            set
            {
                m_encoderPulseAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// Reverse alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmReverseSelected
        {
            get
            {
                return m_encoderPulseAlarmReverseSelected;
            }
            // Reverse flag of the encoder group.
            set
            {
                m_encoderPulseAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmReverseSelected);
            }
        }

        /// <summary>
        /// Units change alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmUnitsChangeSelected
        {
            get
            {
                return m_encoderPulseUnitsChangeSelected;
            }
            // The backing field m_encoderPulseUnitsChangeSelected drops the word Alarm that
            // appears in the property name.
            set
            {
                m_encoderPulseUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmUnitsChangeSelected);
            }
        }

        /// <summary>
        /// Critical alarm selection status.
        /// </summary>
        public bool EncoderPulseAlarmCriticalSelected
        {
            get
            {
                return m_encoderPulseCriticalSelected;
            }
            // Critical flag of the encoder group, stored in m_encoderPulseCriticalSelected.
            set
            {
                m_encoderPulseCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseAlarmCriticalSelected);
            }
        }

        /// <summary>
        /// Meas fail alarm selection status.
        /// </summary>
        public bool EncoderPulseMeasFailAlarmSelected
        {
            get
            {
                return m_encoderPulseMeasFailSelected;
            }
            // Unlike the Modbus and M-Bus measurement failure flags, this one is stored in a field
            // named for measurement failure, m_encoderPulseMeasFailSelected.
            set
            {
                m_encoderPulseMeasFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => EncoderPulseMeasFailAlarmSelected);
            }
        }

        #endregion


        #region MBUS Pulse variables

        /// <summary>
        /// Mode value of mbus pulse. Mode can be Disable, PerPeriod or AtTime.
        /// </summary>
        public AlarmOverPulseMode SelectedMbusPulseAlarmMode
        {
            get
            {
                return m_selectedMbusPulseAlarmMode;
            }
            // The mode is stored as given and Dirty() is called. The M-Bus period, repeat time and
            // flags are not changed by a new mode.
            set
            {
                m_selectedMbusPulseAlarmMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedMbusPulseAlarmMode);
            }
        }

        /// <summary>
        /// Mbus pulse period such as daily pulse or weekly pulse. 
        /// </summary>
        public byte MbusPulseAlarmPeriod
        {
            get
            {
                return m_mbusPulseAlarmPeriod;
            }
            // Any byte from 0 to 255 is accepted without checking MbusPulseAlarmPeriodLimit.
            set
            {
                m_mbusPulseAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmPeriod);
            }
        }

        /// <summary>
        /// Mbus pulse period limit values.
        /// </summary>
        public Limit<byte> MbusPulseAlarmPeriodLimit
        {
            get
            {
                return m_mbusPulseAlarmPeriodLimit;
            }
            // Replacing the period bounds only notifies. The period value already stored stays as
            // it is.
            set
            {
                m_mbusPulseAlarmPeriodLimit = value;
                RaisePropertyChanged(() => MbusPulseAlarmPeriodLimit);
            }
        }

        /// <summary>
        /// Mbus pulsealarm seen status will repeat only specific days.
        /// </summary>
        public byte MbusPulseAlarmRepeatTime
        {
            get
            {
                return m_mbusPulseAlarmRepeatTime;
            }
            // Repeat time is stored unchecked, then Dirty() is called and the change is announced.
            set
            {
                m_mbusPulseAlarmRepeatTime = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmRepeatTime);
            }
        }

        /// <summary>
        /// Mbus pulse alarm repeat time limit values.
        /// </summary>
        public Limit<byte> MbusPulseAlarmRepeatTimeLimit
        {
            get
            {
                return m_mbusPulseAlarmRepeatTimeLimit;
            }
            // This limit setter calls Dirty() before notifying, so replacing the M-Bus repeat time
            // bounds goes through the same path as editing a value, whereas the other Limit
            // setters in this file only notify.
            set
            {
                m_mbusPulseAlarmRepeatTimeLimit = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmRepeatTimeLimit);
            }
        }


        /// <summary>
        /// Service alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmServiceSelected
        {
            get
            {
                return m_mbusPulseAlarmServiceSelected;
            }
            // Each M-Bus flag setter writes only its own field, then calls Dirty() and raises a
            // notification for this property alone.
            set
            {
                m_mbusPulseAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmServiceSelected);
            }
        }

        /// <summary>
        /// Low battery alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmLowBatterySelected
        {
            get
            {
                return m_mbusPulseAlarmLowBatterySelected;
            }
            // Low battery flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmLowBatterySelected);
            }
        }

        /// <summary>
        /// Watchdog alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmWatchdogSelected
        {
            get
            {
                return m_mbusPulseAlarmWatchdogSelected;
            }
            // Watchdog flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmWatchdogSelected);
            }
        }

        /// <summary>
        /// Tamper alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmTamperSelected
        {
            get
            {
                return m_mbusPulseAlarmTamperSelected;
            }
            // Tamper flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Leakage alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmLeakageSelected
        {
            get
            {
                return m_mbusPulseAlarmLeakegeSelected;
            }
            // The backing field is spelled m_mbusPulseAlarmLeakegeSelected, so direct field access
            // must use that name.
            set
            {
                m_mbusPulseAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmLeakageSelected);
            }
        }

        /// <summary>
        /// Flow Rate alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmFlowRateSelected
        {
            get
            {
                return m_mbusPulseAlarmFlowRateSelected;
            }
            // Flow rate flag of the M-Bus group. It sits before the water burst flag here, an
            // order with no effect, since each property stands alone.
            set
            {
                m_mbusPulseAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmFlowRateSelected);
            }
        }

        /// <summary>
        /// Water burst alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmWaterBurstSelected
        {
            get
            {
                return m_mbusPulseAlarmWaterBurstSelected;
            }
            // Water burst flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmWaterBurstSelected);
            }
        }

        /// <summary>
        /// Dry pipe alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmDryPipeSelected
        {
            get
            {
                return m_mbusPulseAlarmDryPipeSelected;
            }
            // Dry pipe flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// Reverse alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmReverseSelected
        {
            get
            {
                return m_mbusPulseAlarmReverseSelected;
            }
            // Reverse flag of the M-Bus group.
            set
            {
                m_mbusPulseAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmReverseSelected);
            }
        }

        /// <summary>
        /// Units change alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmUnitsChangeSelected
        {
            get
            {
                return m_mbusPulseUnitsChangeSelected;
            }
            set
            {
                // Stored in m_mbusPulseUnitsChangeSelected, whose name leaves out the word Alarm.
                m_mbusPulseUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmUnitsChangeSelected);
            }
        }

        /// <summary>
        /// Critical alarm selection status.
        /// </summary>
        public bool MbusPulseAlarmCriticalSelected
        {
            get
            {
                return m_mbusPulseCriticalSelected;
            }
            set
            {
                // Critical flag of the M-Bus group.
                m_mbusPulseCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseAlarmCriticalSelected);
            }
        }

        /// <summary>
        /// Meas fail alarm selection status.
        /// </summary>
        public bool MbusPulseMeasFailAlarmSelected
        {
            get
            {
                return m_mbusPulseAllAlarmsSelected;
            }
            // Stored in m_mbusPulseAllAlarmsSelected. The field and property names differ, so
            // trace direct field access by the field name.
            set
            {
                m_mbusPulseAllAlarmsSelected = value;
                Dirty();
                RaisePropertyChanged(() => MbusPulseMeasFailAlarmSelected);
            }
        }

        #endregion MBUS Pulse variables


        #region CZ encoder variables

        /// <summary>
        /// Encoder manufactor serial number.
        /// </summary>
        public string CZManufactorSN
        {
            get
            {
                return m_czManufatorSN;
            }
            // Takes any string, including null or empty, with no length or format check. The value
            // is stored, Dirty() is called, and the binding is notified.
            set
            {
                m_czManufatorSN = value;
                Dirty();
                RaisePropertyChanged(() => CZManufactorSN);
            }
        }

        /// <summary>
        /// Encoder supplier serial number.
        /// </summary>
        public string CZSerialNumber
        {
            get
            {
                return m_czSerialNumber;
            }
            // Supplier serial number, handled exactly like CZManufactorSN: no trimming, length or
            // character check before storing.
            set
            {
                m_czSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => CZSerialNumber);
            }
        }

        /// <summary>
        /// An list that collects the unit values of cz encoder.User can select one of the item from this list.  
        /// </summary>
        public ObservableCollection<CzUnits> CZUnitsValues
        {
            get
            {
                return m_czUnitsValues;
            }
            // Replacing the list swaps the whole ObservableCollection and raises PropertyChanged
            // so the list control rebinds to the new instance. Adding or removing items in the
            // existing collection is reported by the collection itself and does not pass through
            // this setter or Dirty().
            set
            {
                m_czUnitsValues = value;
                RaisePropertyChanged(() => CZUnitsValues);
            }
        }

        /// <summary>
        /// One of the items of the cz encoder unit list.
        /// </summary>
        public CzUnits CZSelectedUnits
        {
            get
            {
                return m_czSelectedUnits;
            }
            // The selected unit is stored without checking that it is one of the items in
            // CZUnitsValues, and replacing CZUnitsValues does not reset this selection.
            set
            {
                m_czSelectedUnits = value;
                Dirty();
                RaisePropertyChanged(() => CZSelectedUnits);
            }
        }

        /// <summary>
        /// Resolution chosen for the CZ encoder. Like CZSelectedUnits, it is stored with no check
        /// against a set of allowed values, then Dirty() and a change notification follow.
        /// </summary>
        public Resolution CZSelectedResolution
        {
            get
            {
                return m_czSelectedResolution;
            }
            set
            {
                m_czSelectedResolution = value;
                Dirty();
                RaisePropertyChanged(() => CZSelectedResolution);
            }
        }


        /// <summary>
        /// Encoder start delay time.
        /// </summary>
        public byte CZStartDelay
        {
            get
            {
                return m_czStartDelay;
            }
            // Start delay is a byte, 0 to 255, stored without checking CZStartDelayLimit.
            set
            {
                m_czStartDelay = value;
                Dirty();
                RaisePropertyChanged(() => CZStartDelay);
            }
        }

        /// <summary>
        /// Limits of encoder start delay.
        /// </summary>
        public Limit<byte> CZStartDelayLimit
        {
            get
            {
                return m_czStartDelayLimit;
            }
            // Only stores and notifies. The start delay already held is not re-checked against the
            // new bounds.
            set
            {
                m_czStartDelayLimit = value;
                RaisePropertyChanged(() => CZStartDelayLimit);
            }
        }

        /// <summary>
        /// CZ encoder static model communication timeout.
        /// </summary>
        public byte CZCommTimeOut
        {
            get
            {
                return m_czCommTimeOut;
            }
            // Communication timeout is a byte, so 0 to 255 in whatever unit the device uses. It is
            // stored without checking CZCommTimeOutLimit.
            set
            {
                m_czCommTimeOut = value;
                Dirty();
                RaisePropertyChanged(() => CZCommTimeOut);
            }
        }

        /// <summary>
        /// Limits of CZ encoder static model communication timeout.
        /// </summary>
        public Limit<byte> CZCommTimeOutLimit
        {
            get
            {
                return m_czCommTimeOutLimit;
            }
            // Replacing the timeout bounds notifies the view without calling Dirty().
            set
            {
                m_czCommTimeOutLimit = value;
                RaisePropertyChanged(() => CZCommTimeOutLimit);
            }
        }

        /// <summary>
        /// CZ leak mode period.
        /// </summary>
        public UInt32 CZLeakTime
        {
            get
            {
                return m_czLeakTime;
            }
            // CZLeakTime is a UInt32, so it holds 0 to 4294967295. The setter keeps whatever value
            // arrives, with no check against CZLeakTimeLimit.
            set
            {
                m_czLeakTime = value;
                Dirty();
                RaisePropertyChanged(() => CZLeakTime);
            }
        }

        /// <summary>
        /// Limits of leak mode period.
        /// </summary>
        public Limit<UInt32> CZLeakTimeLimit
        {
            get
            {
                return m_czLeakTimeLimit;
            }
            // Limit<UInt32> pairs with CZLeakTime's type. Setting it only stores and notifies.
            set
            {
                m_czLeakTimeLimit = value;
                RaisePropertyChanged(() => CZLeakTimeLimit);
            }
        }

        /// <summary>
        /// CZ leak threshold value.
        /// </summary>
        public float CZLeakThreshold
        {
            get
            {
                return m_czLeakThreshold;
            }
            // A float is stored as given. NaN or an infinity would be stored too, since nothing
            // here compares the value with CZLeakThresholdLimit, and setting the same value again
            // still calls Dirty().
            set
            {
                m_czLeakThreshold = value;
                Dirty();
                RaisePropertyChanged(() => CZLeakThreshold);
            }
        }

        /// <summary>
        /// Limits of leak threshold.
        /// </summary>
        public Limit<float> CZLeakThresholdLimit
        {
            get
            {
                return m_czLeakThresholdLimit;
            }
            // Float bounds for the threshold. Replacing them does not adjust or flag the threshold
            // already stored.
            set
            {
                m_czLeakThresholdLimit = value;
                RaisePropertyChanged(() => CZLeakThresholdLimit);
            }
        }

        /// <summary>
        /// CZ encoder average max flow dynamic measurement value.
        /// </summary>
        public byte CZMaxFlowAvg
        {
            get
            {
                return m_czMaxFlowAvg;
            }
            // Stored independently of CZMinFlowAvg. No code here keeps the maximum at or above the
            // minimum, so a pair such as a maximum of 10 and a minimum of 50 is accepted.
            set
            {
                m_czMaxFlowAvg = value;
                Dirty();
                RaisePropertyChanged(() => CZMaxFlowAvg);
            }
        }

        /// <summary>
        /// Max flow avg value limits.
        /// </summary>
        public Limit<byte> CZMaxFlowAvgLimit
        {
            get
            {
                return m_czMaxFlowAvgLimit;
            }
            // Only stores and notifies. CZMaxFlowAvg keeps its value when the bounds change.
            set
            {
                m_czMaxFlowAvgLimit = value;
                RaisePropertyChanged(() => CZMaxFlowAvgLimit);
            }
        }

        /// <summary>
        /// CZ encoder average min flow dynamic measurement value.
        /// </summary>
        public byte CZMinFlowAvg
        {
            get
            {
                return m_czMinFlowAvg;
            }
            // Minimum flow average, a byte stored unchecked against CZMinFlowAvgLimit and against
            // CZMaxFlowAvg.
            set
            {
                m_czMinFlowAvg = value;
                Dirty();
                RaisePropertyChanged(() => CZMinFlowAvg);
            }
        }

        /// <summary>
        /// Min flow avg value limits,
        /// </summary>
        public Limit<byte> CZMinFlowAvgLimit
        {
            get
            {
                return m_czMinFlowAvgLimit;
            }
            // Replacing the minimum's bounds notifies the view without calling Dirty().
            set
            {
                m_czMinFlowAvgLimit = value;
                RaisePropertyChanged(() => CZMinFlowAvgLimit);
            }
        }

        /// <summary>
        /// Save period value collection of CZ encoder. Received from device.
        /// </summary>
        public ObservableCollection<CzSavePeriod> CzSavePeriodValues
        {
            get
            {
                return m_czSavePeriodValues;
            }
            // Same replacement pattern as CZUnitsValues: the new collection instance is announced
            // to bindings and Dirty() is not called, so swapping the list does not count as an
            // edit.
            set
            {
                m_czSavePeriodValues = value;
                RaisePropertyChanged(() => CzSavePeriodValues);
            }
        }

        #endregion

    }
}
