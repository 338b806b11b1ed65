/*
 * Backs the alarm thresholds screen by copying the current water meter's alarm settings into
 * bindable properties, building input ranges for them and writing edits back to the meter model.
 * LoadViewModelData, run from the constructor, moves to the UI thread, fills every value property,
 * calls ClearDirty and only then calls InitLimits, so ranges are built from values that are
 * already loaded. Value setters store, call Dirty() and notify, while Limit setters only notify. A
 * few setters (the pressure durations and the measurement fail On percentage) also rebuild related
 * ranges, so one field's bounds follow another field's value. SaveChanges snapshots the flow
 * alarm, alarm config, flow duration and pressure config, overwrites them with the view's values,
 * and passes SetAlarmThreshold one flag per group saying whether it differs from its snapshot.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using log4net;
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.Properties;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>

    public sealed class AlarmThresholdsViewModel : ContentViewModelBase
    {
        #region properties

        #region FreezeAlarm Properties

        /// <summary>
        /// Freeze on-threshold. It is loaded from Temperature.ThresholdOn and saved back there only
        /// for Allegro meters and for Sonata meters at version 5.3 or later. Its range is
        /// FreezeThresholdLimit: 0..10 on Allegro and 1..10 on Sonata 5.3+.
        /// </summary>
        private byte m_FreezeThreshold;
        public byte FreezeThreshold
        {
            get
            {
                return m_FreezeThreshold;
            }
            set
            {
                m_FreezeThreshold = value;
                // Every editable value setter in this class keeps this order: store, Dirty(), then
                // notify. The Limit setters skip Dirty(), so rebuilding a range is not treated as
                // an edit.
                Dirty();
                RaisePropertyChanged(() => FreezeThreshold);
            }
        }

        /// <summary>
        /// Freeze off-threshold, moved to and from Temperature.ThresholdOff under the same meter
        /// condition as FreezeThreshold. Its range is set to 0..10 only on Sonata 5.3+ meters.
        /// InitLimits does not assign FreezeThresholdOffLimit for Allegro meters.
        /// </summary>
        private byte m_FreezeThresholdOff;
        public byte FreezeThresholdOff
        {
            get
            {
                return m_FreezeThresholdOff;
            }
            set
            {
                m_FreezeThresholdOff = value;
                Dirty();
                RaisePropertyChanged(() => FreezeThresholdOff);
            }
        }

        private Limit<byte> m_FreezeThresholdOffLimit;
        public Limit<byte> FreezeThresholdOffLimit
        {
            get
            {
                return m_FreezeThresholdOffLimit;
            }
            set
            {
                m_FreezeThresholdOffLimit = value;
                RaisePropertyChanged(() => FreezeThresholdOffLimit);
            }
        }

        /// <summary>
        /// Built only for Sonata 5.3+ meters, where it holds 0..10. FreezeThresholdLimit holds
        /// 1..10 for the same meters.
        /// </summary>
        private Limit<byte> m_FreezeThresholdOnLimit;
        public Limit<byte> FreezeThresholdOnLimit
        {
            get
            {
                return m_FreezeThresholdOnLimit;
            }
            set
            {
                m_FreezeThresholdOnLimit = value;
                RaisePropertyChanged(() => FreezeThresholdOnLimit);
            }
        }

        /// <summary>
        /// Freeze counter, moved to and from Temperature.CounterRead for Allegro and Sonata 5.3+
        /// meters. Its range is 1..3600 on both.
        /// </summary>
        private ushort m_FreezeCounter;
        public ushort FreezeCounter
        {
            get
            {
                return m_FreezeCounter;
            }
            set
            {
                m_FreezeCounter = value;
                Dirty();
                RaisePropertyChanged(() => FreezeCounter);
            }
        }

        private Limit<byte> m_FreezeThresholdLimit;
        public Limit<byte> FreezeThresholdLimit
        {
            get
            {
                return m_FreezeThresholdLimit;
            }
            set
            {
                m_FreezeThresholdLimit = value;
                RaisePropertyChanged(() => FreezeThresholdLimit);
            }
        }

        /// <summary>
        /// Backing field for FreezeCounterLimit. The field name and the property name differ, so
        /// search for both when tracing where the range is set.
        /// </summary>
        private Limit<ushort> m_FreezeAlarmCounterLimit;
        public Limit<ushort> FreezeCounterLimit
        {
            get
            {
                return m_FreezeAlarmCounterLimit;
            }
            set
            {
                m_FreezeAlarmCounterLimit = value;
                RaisePropertyChanged(() => FreezeCounterLimit);
            }
        }

        /// <summary>
        /// True for every Allegro meter, and for a Sonata at version 5.3 or later. For example, a
        /// Sonata below 5.3 gives false, and an Octave gives false. The single &amp; evaluates both
        /// sides, but the result is the same as &amp;&amp;.
        /// </summary>
        public bool DryPipeAlarmVisible
        {
            get
            {
                return CurrentMeter.MeterType == MeterType.Allegro || (CurrentMeter.MeterType == MeterType.Sonata & DeviceVersion >= DeviceVersion.SonataVersion_5_3);
            }
        }

        /// <summary>
        /// Freeze visibility is split into two properties: this one for Allegro and
        /// Sonata53FreezeAlarmVisible for Sonata 5.3+. Together they match the meters whose freeze
        /// values LoadViewModelData and SaveChanges transfer.
        /// </summary>
        public bool FreezeAlarmVisible
        {
            get
            {
                return CurrentMeter.MeterType == MeterType.Allegro;
            }
        }

        public bool Sonata53FreezeAlarmVisible
        {
            get
            {
                return CurrentMeter.MeterType == MeterType.Sonata & DeviceVersion >= DeviceVersion.SonataVersion_5_3;
            }
        }

        /// <summary>
        /// Pressure unit label. It is assigned only for Octave meters that pass the
        /// OctaveVersion_4_3 check in LoadViewModelData, from the translated
        /// PressureSensorConfig.ValueType. For other meters it keeps whatever value it already had.
        /// </summary>
        private string m_CurrentPressureUnits;
        public string CurrentPressureUnits
        {
            get
            {
                return m_CurrentPressureUnits;
            }
            set
            {
                m_CurrentPressureUnits = value;
                RaisePropertyChanged(() => CurrentPressureUnits);
            }
        }

        #endregion FreezeAlarm Properties

        #region FlowRateAlarm Properties
        /// <summary>
        /// High flow alarm threshold in display units, copied to FlowAlarm.High on save. HighLimit
        /// caps it at 10000 converted from meter-hour units and rounded to three decimals.
        /// </summary>
        private double m_high;
        public double High
        {
            get
            {
                return m_high;
            }
            set
            {
                m_high = value;
                Dirty();
                RaisePropertyChanged(() => High);
            }
        }

        private Limit<double> m_highLimit;
        public Limit<double> HighLimit
        {
            get
            {
                return m_highLimit;
            }
            set
            {
                m_highLimit = value;
                RaisePropertyChanged(() => HighLimit);
            }
        }

        /// <summary>
        /// Low flow alarm threshold, copied to FlowAlarm.Low on save. No matching Limit property is
        /// built for it in this class.
        /// </summary>
        private double m_low;
        public double Low
        {
            get
            {
                return m_low;
            }
            set
            {
                m_low = value;
                Dirty();
                RaisePropertyChanged(() => Low);
            }
        }

        /// <summary>
        /// Flow unit label, refreshed from DisplayUnitsConverter at the end of each load just
        /// before InitLimits. It is a label rather than a meter setting, so its setter does not
        /// call Dirty().
        /// </summary>
        private string m_units;
        public string Units
        {
            get
            {
                return m_units;
            }
            set
            {
                m_units = value;
                RaisePropertyChanged(() => Units);
            }
        }

        #endregion FlowRateAlarm Properties

        #region LeakageAlarm Properties

        /// <summary>
        /// Volume unit label, refreshed in the same place as Units and likewise not marked dirty.
        /// </summary>
        private string m_volumeUnits;
        public string VolumeUnits
        {
            get
            {
                return m_volumeUnits;
            }
            set
            {
                m_volumeUnits = value;
                RaisePropertyChanged(() => VolumeUnits);
            }
        }

        /// <summary>
        /// Leakage threshold in display units. It shares the same 0..max range as High and
        /// PipeBurstThreshold, all computed once per InitLimits call.
        /// </summary>
        private double m_leakageThreshold;
        public double LeakageThreshold
        {
            get
            {
                return m_leakageThreshold;
            }
            set
            {
                m_leakageThreshold = value;
                Dirty();
                RaisePropertyChanged(() => LeakageThreshold);
            }
        }

        private Limit<double> m_leakageThresholdLimit;
        public Limit<double> LeakageThresholdLimit
        {
            get
            {
                return m_leakageThresholdLimit;
            }
            set
            {
                m_leakageThresholdLimit = value;
                RaisePropertyChanged(() => LeakageThresholdLimit);
            }
        }

        /// <summary>
        /// Loaded by casting the meter's float StartDuration to ushort, which drops any fraction.
        /// The range is 1..1000 for Distributor users and 1..1059 for other user levels.
        /// </summary>
        private ushort m_leakageStartDuration;
        public ushort LeakageStartDuration
        {
            get
            {
                return m_leakageStartDuration;
            }
            set
            {
                m_leakageStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => LeakageStartDuration);
            }
        }

        private Limit<ushort> m_leakageStartDurationLimit;
        public Limit<ushort> LeakageStartDurationLimit
        {
            get
            {
                return m_leakageStartDurationLimit;
            }
            set
            {
                m_leakageStartDurationLimit = value;
                RaisePropertyChanged(() => LeakageStartDurationLimit);
            }
        }

        /// <summary>
        /// Numeric leakage stop duration. It is used on load and save except on a Sonata that
        /// supports AlarmLeakageFilter, where LeakageStopMinDuration carries the value instead. The
        /// range is 1..65535 on Octave and 1..1000 on Sonata; InitLimits does not assign this limit
        /// for Allegro meters.
        /// </summary>
        private ushort m_leakageStopDuration;
        public ushort LeakageStopDuration
        {
            get
            {
                return m_leakageStopDuration;
            }
            set
            {
                m_leakageStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => LeakageStopDuration);
            }
        }

        /// <summary>
        /// Enum form of the leakage stop duration, used on a Sonata with AlarmLeakageFilter
        /// support. It is saved by casting the enum's numeric value to float and loaded by
        /// truncating the float to int and casting back. For example, a stored 5.0 maps to the
        /// member whose value is 5.
        /// </summary>
        private AlarmLeakageStop m_leakageStopMinDuration;
        public AlarmLeakageStop LeakageStopMinDuration
        {
            get { return m_leakageStopMinDuration; }
            set
            {
                m_leakageStopMinDuration = value;
                Dirty();
                RaisePropertyChanged(() => LeakageStopMinDuration);
            }
        }

        private Limit<ushort> m_leakageStopDurationLimit;
        public Limit<ushort> LeakageStopDurationLimit
        {
            get
            {
                return m_leakageStopDurationLimit;
            }
            set
            {
                m_leakageStopDurationLimit = value;
                RaisePropertyChanged(() => LeakageStopDurationLimit);
            }
        }

        /// <summary>
        /// Picker source for LeakageStopMinDuration and the pressure stop choices. It holds every
        /// AlarmLeakageStop member in the order Enum.GetValues returns them, and a new collection
        /// is assigned on each InitLimits call.
        /// </summary>
        private ObservableCollection<AlarmLeakageStop> m_alarmLeakageStopValues;
        public ObservableCollection<AlarmLeakageStop> AlarmLeakageStopValues
        {
            get
            {
                return m_alarmLeakageStopValues;
            }
            set
            {
                m_alarmLeakageStopValues = value;
                RaisePropertyChanged(() => AlarmLeakageStopValues);
            }
        }

        /// <summary>
        /// Filled by InitLimits with every PressureStop member, in the order Enum.GetValues returns
        /// them.
        /// </summary>
        private ObservableCollection<PressureStop> m_pressureStopValues;
        public ObservableCollection<PressureStop> PressureStopValues
        {
            get
            {
                return m_pressureStopValues;
            }
            set
            {
                m_pressureStopValues = value;
                RaisePropertyChanged(() => PressureStopValues);
            }
        }

        /// <summary>
        /// Leakage average filter, moved to and from Leakage.FilterDurationTime. Its range is
        /// 1..255 for every meter type. It is shown only when LeakegeAverageFilterVisible is true.
        /// </summary>
        private byte m_leakageAverageFilter;
        public byte LeakageAverageFilter
        {
            get
            {
                return m_leakageAverageFilter;
            }
            set
            {
                m_leakageAverageFilter = value;
                Dirty();
                RaisePropertyChanged(() => LeakageAverageFilter);
            }
        }

        private Limit<byte> m_leakageAverageFilterLimit;
        public Limit<byte> LeakageAverageFilterLimit
        {
            get
            {
                return m_leakageAverageFilterLimit;
            }
            set
            {
                m_leakageAverageFilterLimit = value;
                RaisePropertyChanged(() => LeakageAverageFilterLimit);
            }
        }

        #endregion LeakageAlarm Properties

        #region LowPressureAlarm Properties

        /// <summary>
        /// Low pressure alarm threshold. It is moved to and from
        /// PressureSensorConfig.LowAlarm.ActThreshold only for Octave meters that pass the
        /// DeviceVersion.IsVersion(OctaveVersion_4_3) check.
        /// </summary>
        private float m_PSLowPressureThreshold;
        public float PSLowPressureThreshold
        {
            get
            {
                return m_PSLowPressureThreshold;
            }
            set
            {
                m_PSLowPressureThreshold = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureThreshold);
            }
        }

        private Limit<float> m_PSLowPressureThresholdLimit;
        public Limit<float> PSLowPressureThresholdLimit
        {
            get
            {
                return m_PSLowPressureThresholdLimit;
            }
            set
            {
                m_PSLowPressureThresholdLimit = value;
                RaisePropertyChanged(() => PSLowPressureThresholdLimit);
            }
        }

        /// <summary>
        /// Low pressure start duration. Its setter rebuilds all three low pressure ranges. For
        /// example, setting it to 10 makes the stop range 11..255 and the filter range 1..9.
        /// </summary>
        private ushort m_PSLowPressureStartDuration;
        public ushort PSLowPressureStartDuration
        {
            get
            {
                return m_PSLowPressureStartDuration;
            }
            set
            {
                m_PSLowPressureStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureStartDuration);
                // Runs after the field is stored, so UpdateLowPressureLimits reads the new value.
                // It replaces the start range as well, using the current stop duration.
                UpdateLowPressureLimits();
            }
        }

        private Limit<ushort> m_PSLowPressureStartDurationLimit;
        public Limit<ushort> PSLowPressureStartDurationLimit
        {
            get
            {
                return m_PSLowPressureStartDurationLimit;
            }
            set
            {
                m_PSLowPressureStartDurationLimit = value;
                RaisePropertyChanged(() => PSLowPressureStartDurationLimit);
            }
        }

        /// <summary>
        /// Low pressure stop duration. Its setter also rebuilds the ranges; for example, a stop of
        /// 20 makes the start range 1..19.
        /// </summary>
        private ushort m_PSLowPressureStopDuration;
        public ushort PSLowPressureStopDuration
        {
            get
            {
                return m_PSLowPressureStopDuration;
            }
            set
            {
                m_PSLowPressureStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureStopDuration);
                UpdateLowPressureLimits();
            }
        }

        /// <summary>
        /// Enum-typed low pressure stop choice of type AlarmLeakageStop. Setting it marks the view
        /// dirty, notifies bindings and rebuilds the three low pressure ranges.
        /// </summary>
        private AlarmLeakageStop m_PSLowPressureStopMinDuratio;
        public AlarmLeakageStop PSLowPressureStopMinDuration
        {
            get { return m_PSLowPressureStopMinDuratio; }
            set
            {
                m_PSLowPressureStopMinDuratio = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureStopMinDuration);
                UpdateLowPressureLimits();
            }
        }

        private Limit<ushort> m_PSLowPressureStopDurationLimit;
        public Limit<ushort> PSLowPressureStopDurationLimit
        {
            get
            {
                return m_PSLowPressureStopDurationLimit;
            }
            set
            {
                m_PSLowPressureStopDurationLimit = value;
                RaisePropertyChanged(() => PSLowPressureStopDurationLimit);
            }
        }

        /// <summary>
        /// Low pressure average filter, moved to and from LowAlarm.FilterDurationTime. Its upper
        /// bound is the start duration minus one, clamped to the range 1..255.
        /// </summary>
        private byte m_PSLowPressureAverageFilter;
        public byte PSLowPressureAverageFilter
        {
            get
            {
                return m_PSLowPressureAverageFilter;
            }
            set
            {
                m_PSLowPressureAverageFilter = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureAverageFilter);
            }
        }

        private Limit<byte> m_PSLowPressureAverageFilterLimit;
        public Limit<byte> PSLowPressureAverageFilterLimit
        {
            get
            {
                return m_PSLowPressureAverageFilterLimit;
            }
            set
            {
                m_PSLowPressureAverageFilterLimit = value;
                RaisePropertyChanged(() => PSLowPressureAverageFilterLimit);
            }
        }

        #endregion LowPressureAlarm Properties

        #region HighPressureAlarm Properties

        /// <summary>
        /// High pressure alarm threshold, moved to and from
        /// PressureSensorConfig.HighAlarm.ActThreshold under the same Octave 4.3 check as the low
        /// pressure values.
        /// </summary>
        private float m_PSHighPressureThreshold;
        public float PSHighPressureThreshold
        {
            get
            {
                return m_PSHighPressureThreshold;
            }
            set
            {
                m_PSHighPressureThreshold = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureThreshold);
            }
        }

        private Limit<double> m_PSHighPressureThresholdLimit;
        public Limit<double> PSHighPressureThresholdLimit
        {
            get
            {
                return m_PSHighPressureThresholdLimit;
            }
            set
            {
                m_PSHighPressureThresholdLimit = value;
                RaisePropertyChanged(() => PSHighPressureThresholdLimit);
            }
        }

        /// <summary>
        /// High pressure start duration. Its setter rebuilds the high pressure stop, start and
        /// filter ranges through UpdateHighPressureLimits, using the same arithmetic as the low
        /// pressure side.
        /// </summary>
        private ushort m_PSHighPressureStartDuration;
        public ushort PSHighPressureStartDuration
        {
            get
            {
                return m_PSHighPressureStartDuration;
            }
            set
            {
                m_PSHighPressureStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureStartDuration);
                UpdateHighPressureLimits();
            }
        }

        private Limit<ushort> m_PSHighPressureStartDurationLimit;
        public Limit<ushort> PSHighPressureStartDurationLimit
        {
            get
            {
                return m_PSHighPressureStartDurationLimit;
            }
            set
            {
                m_PSHighPressureStartDurationLimit = value;
                RaisePropertyChanged(() => PSHighPressureStartDurationLimit);
            }
        }

        /// <summary>
        /// High pressure stop duration. Setting it rebuilds the high pressure start range to
        /// 1..stop-1, with a floor of 1.
        /// </summary>
        private ushort m_PSHighPressureStopDuration;
        public ushort PSHighPressureStopDuration
        {
            get
            {
                return m_PSHighPressureStopDuration;
            }
            set
            {
                m_PSHighPressureStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureStopDuration);
                UpdateHighPressureLimits();
            }
        }

        /// <summary>
        /// Unlike PSLowPressureStopMinDuration, this setter only marks the view dirty and notifies
        /// bindings; it leaves the high pressure ranges as they are.
        /// </summary>
        private AlarmLeakageStop m_PSHighPressureStopMinDuration;
        public AlarmLeakageStop PSHighPressureStopMinDuration
        {
            get { return m_PSHighPressureStopMinDuration; }
            set
            {
                m_PSHighPressureStopMinDuration = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureStopMinDuration);
            }
        }

        private Limit<ushort> m_PSHighPressureStopDurationLimit;
        public Limit<ushort> PSHighPressureStopDurationLimit
        {
            get
            {
                return m_PSHighPressureStopDurationLimit;
            }
            set
            {
                m_PSHighPressureStopDurationLimit = value;
                RaisePropertyChanged(() => PSHighPressureStopDurationLimit);
            }
        }

        #region Alarm MFP

        /// <summary>
        /// Range for the measurement fail On percentage, 1..100 on Sonata 5.3+ meters. These two
        /// setters notify by string name, so renaming either property requires changing the
        /// matching string as well.
        /// </summary>
        private Limit<byte> m_MeasurementFailPercentageOnLimit;
        public Limit<byte> MeasurementFailPercentageOnLimit
        {
            get
            {
                return m_MeasurementFailPercentageOnLimit;
            }
            set
            {
                m_MeasurementFailPercentageOnLimit = value;
                RaisePropertyChanged("MeasurementFailPercentageOnLimit");
            }
        }

        /// <summary>
        /// Range for the Off percentage. InitLimits rebuilds it from the On value, and so does the
        /// MeasurementFailPercentageOn setter, so its upper bound follows On.
        /// </summary>
        private Limit<byte> m_MeasurementFailPercentageOffLimit;
        public Limit<byte> MeasurementFailPercentageOffLimit
        {
            get
            {
                return m_MeasurementFailPercentageOffLimit;
            }
            set
            {
                m_MeasurementFailPercentageOffLimit = value;
                RaisePropertyChanged("MeasurementFailPercentageOffLimit");
            }
        }

        #endregion Alarm MFP

        /// <summary>
        /// High pressure average filter, moved to and from HighAlarm.FilterDurationTime. Its range
        /// comes from UpdateHighPressureLimits.
        /// </summary>
        private byte m_PSHighPressureAverageFilter;
        public byte PSHighPressureAverageFilter
        {
            get
            {
                return m_PSHighPressureAverageFilter;
            }
            set
            {
                m_PSHighPressureAverageFilter = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureAverageFilter);
            }
        }

        private Limit<byte> m_PSHighPressureAverageFilterLimit;
        public Limit<byte> PSHighPressureAverageFilterLimit
        {
            get
            {
                return m_PSHighPressureAverageFilterLimit;
            }
            set
            {
                m_PSHighPressureAverageFilterLimit = value;
                RaisePropertyChanged(() => PSHighPressureAverageFilterLimit);
            }
        }

        #endregion HighPressureAlarm Properties

        #region PipeBurstAlarm Properties
        /// <summary>
        /// Pipe burst threshold in display units, sharing the same 0..max range as High and
        /// LeakageThreshold.
        /// </summary>
        private double m_pipeBurstThreshold;
        public double PipeBurstThreshold
        {
            get
            {
                return m_pipeBurstThreshold;
            }
            set
            {
                m_pipeBurstThreshold = value;
                Dirty();
                RaisePropertyChanged(() => PipeBurstThreshold);
            }
        }

        private Limit<double> m_pipeBurstThresholdLimit;
        public Limit<double> PipeBurstThresholdLimit
        {
            get
            {
                return m_pipeBurstThresholdLimit;
            }
            set
            {
                m_pipeBurstThresholdLimit = value;
                RaisePropertyChanged(() => PipeBurstThresholdLimit);
            }
        }

        /// <summary>
        /// Numeric pipe burst start duration, used unless the meter is a Sonata supporting
        /// AlarmLeakageFilter. Its range is 1..255.
        /// </summary>
        private ushort m_pipeBurstStartDuration;
        public ushort PipeBurstStartDuration
        {
            get
            {
                return m_pipeBurstStartDuration;
            }
            set
            {
                m_pipeBurstStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => PipeBurstStartDuration);
            }
        }

        /// <summary>
        /// Enum form of the pipe burst start duration, used in the same Sonata case as
        /// LeakageStopMinDuration. It is saved as the enum's number cast to float.
        /// </summary>
        private AlarmPipeBurstStart m_pipeStartMinDuration;
        public AlarmPipeBurstStart PipeStartMinDuration
        {
            get { return m_pipeStartMinDuration; }
            set
            {
                m_pipeStartMinDuration = value;
                Dirty();
                RaisePropertyChanged(() => PipeStartMinDuration);
            }
        }


        /// <summary>
        /// Every AlarmPipeBurstStart member, rebuilt on each InitLimits call, as the picker source
        /// for PipeStartMinDuration.
        /// </summary>
        private ObservableCollection<AlarmPipeBurstStart> m_pipeStartMinDurationValues;
        public ObservableCollection<AlarmPipeBurstStart> PipeStartMinDurationValues
        {
            get { return m_pipeStartMinDurationValues; }
            set
            {
                m_pipeStartMinDurationValues = value;
                RaisePropertyChanged(() => PipeStartMinDurationValues);
            }
        }

        private Limit<ushort> m_pipeBurstStartDurationLimit;
        public Limit<ushort> PipeBurstStartDurationLimit
        {
            get
            {
                return m_pipeBurstStartDurationLimit;
            }
            set
            {
                m_pipeBurstStartDurationLimit = value;
                RaisePropertyChanged(() => PipeBurstStartDurationLimit);
            }
        }

        /// <summary>
        /// Numeric pipe burst stop duration, used outside the Sonata AlarmLeakageFilter case. Its
        /// range is 1..255.
        /// </summary>
        private ushort m_pipeBurstStopDuration;
        public ushort PipeBurstStopDuration
        {
            get
            {
                return m_pipeBurstStopDuration;
            }
            set
            {
                m_pipeBurstStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => PipeBurstStopDuration);
            }
        }

        /// <summary>
        /// Enum form of the pipe burst stop duration. It is loaded from the meter's float by
        /// truncating to int and casting to AlarmPipeBurstStop.
        /// </summary>
        private AlarmPipeBurstStop m_pipeStopMinDuration;
        public AlarmPipeBurstStop PipeStopMinDuration
        {
            get { return m_pipeStopMinDuration; }
            set
            {
                m_pipeStopMinDuration = value;
                Dirty();
                RaisePropertyChanged(() => PipeStopMinDuration);
            }
        }


        /// <summary>
        /// Every AlarmPipeBurstStop member, as the picker source for PipeStopMinDuration.
        /// </summary>
        private ObservableCollection<AlarmPipeBurstStop> m_pipeStopMinDurationValues;
        public ObservableCollection<AlarmPipeBurstStop> PipeStopMinDurationValues
        {
            get { return m_pipeStopMinDurationValues; }
            set
            {
                m_pipeStopMinDurationValues = value;
                RaisePropertyChanged(() => PipeStopMinDurationValues);
            }
        }

        private Limit<ushort> m_pipeBurstStopDurationLimit;
        public Limit<ushort> PipeBurstStopDurationLimit
        {
            get
            {
                return m_pipeBurstStopDurationLimit;
            }
            set
            {
                m_pipeBurstStopDurationLimit = value;
                RaisePropertyChanged(() => PipeBurstStopDurationLimit);
            }
        }

        /// <summary>
        /// Pipe burst average filter, moved to and from PipeBurst.FilterDurationTime. Its range is
        /// 1..255, and it is shown only when PipeBurstAverageFilterVisible is true.
        /// </summary>
        private byte m_pipeBurstAverageFilter;
        public byte PipeBurstAverageFilter
        {
            get
            {
                return m_pipeBurstAverageFilter;
            }
            set
            {
                m_pipeBurstAverageFilter = value;
                Dirty();
                RaisePropertyChanged(() => PipeBurstAverageFilter);
            }
        }

        private Limit<byte> m_pipeBurstAverageFilterLimit;
        public Limit<byte> PipeBurstAverageFilterLimit
        {
            get
            {
                return m_pipeBurstAverageFilterLimit;
            }
            set
            {
                m_pipeBurstAverageFilterLimit = value;
                RaisePropertyChanged(() => PipeBurstAverageFilterLimit);
            }
        }

        #endregion PipeBurstAlarm Properties

        #region ReverseFlowAlarm Properties

        /// <summary>
        /// Reverse flow threshold. It is copied to and from Reverse.Threshold, and no Limit
        /// property is built for it here.
        /// </summary>
        private double m_reverseThreshold;
        public double ReverseThreshold
        {
            get
            {
                return m_reverseThreshold;
            }
            set
            {
                m_reverseThreshold = value;
                Dirty();
                RaisePropertyChanged(() => ReverseThreshold);
            }
        }

        /// <summary>
        /// Reverse start duration, held as float as the meter stores it. Its range is 0 up to 65535
        /// converted from meter-cubic-hour into display units.
        /// </summary>
        private float m_reverseStartDuration;
        public float ReverseStartDuration
        {
            get
            {
                return m_reverseStartDuration;
            }
            set
            {
                m_reverseStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => ReverseStartDuration);
            }
        }

        private Limit<float> m_reverseStartDurationLimit;
        public Limit<float> ReverseStartDurationLimit
        {
            get
            {
                return m_reverseStartDurationLimit;
            }
            set
            {
                m_reverseStartDurationLimit = value;
                RaisePropertyChanged(() => ReverseStartDurationLimit);
            }
        }

        /// <summary>
        /// Reverse stop duration, copied as float with no range built in this class.
        /// </summary>
        private float m_reverseStopDuration;
        public float ReverseStopDuration
        {
            get
            {
                return m_reverseStopDuration;
            }
            set
            {
                m_reverseStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => ReverseStopDuration);
            }
        }

        /// <summary>
        /// Reverse average filter, moved to and from Reverse.FilterDurationTime. Its range is
        /// 1..255.
        /// </summary>
        private byte m_reverseAverageFilter;
        public byte ReverseAverageFilter
        {
            get
            {
                return m_reverseAverageFilter;
            }
            set
            {
                m_reverseAverageFilter = value;
                Dirty();
                RaisePropertyChanged(() => ReverseAverageFilter);
            }
        }

        private Limit<byte> m_reverseAverageFilterLimit;
        public Limit<byte> ReverseAverageFilterLimit
        {
            get
            {
                return m_reverseAverageFilterLimit;
            }
            set
            {
                m_reverseAverageFilterLimit = value;
                RaisePropertyChanged(() => ReverseAverageFilterLimit);
            }
        }

        #endregion ReverseFlowAlarm Properties

        #region DryPipeAlarm Properties

        /// <summary>
        /// Dry pipe threshold, copied to and from Dry.Threshold.
        /// </summary>
        private double m_dryThreshold;
        public double DryThreshold
        {
            get
            {
                return m_dryThreshold;
            }
            set
            {
                m_dryThreshold = value;
                Dirty();
                RaisePropertyChanged(() => DryThreshold);
            }
        }

        /// <summary>
        /// Dry pipe start duration, truncated from the meter's float on load. Its range is 1..18000
        /// on Sonata 5.3+ meters and 1..255 on every other meter.
        /// </summary>
        private ushort m_dryStartDuration;
        public ushort DryStartDuration
        {
            get
            {
                return m_dryStartDuration;
            }
            set
            {
                m_dryStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => DryStartDuration);
            }
        }

        private Limit<ushort> m_dryStartDurationLimit;
        public Limit<ushort> DryStartDurationLimit
        {
            get
            {
                return m_dryStartDurationLimit;
            }
            set
            {
                m_dryStartDurationLimit = value;
                RaisePropertyChanged(() => DryStartDurationLimit);
            }
        }

        /// <summary>
        /// Dry pipe stop duration, using the same truncation and the same two possible ranges as
        /// DryStartDuration.
        /// </summary>
        private ushort m_dryStopDuration;
        public ushort DryStopDuration
        {
            get
            {
                return m_dryStopDuration;
            }
            set
            {
                m_dryStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => DryStopDuration);
            }
        }

        private Limit<ushort> m_dryStopDurationLimit;
        public Limit<ushort> DryStopDurationLimit
        {
            get
            {
                return m_dryStopDurationLimit;
            }
            set
            {
                m_dryStopDurationLimit = value;
                RaisePropertyChanged(() => DryStopDurationLimit);
            }
        }

        #endregion DryPipeAlarm Properties

        #region Tamper Properties

        /// <summary>
        /// Tamper angle threshold. It is loaded and saved for every meter even though TamperVisible
        /// hides the tamper controls. Its range is the full ushort span, 0..65535.
        /// </summary>
        private ushort m_tamperAngleThreshold;
        public ushort TamperAngleThreshold
        {
            get
            {
                return m_tamperAngleThreshold;
            }
            set
            {
                m_tamperAngleThreshold = value;
                Dirty();
                RaisePropertyChanged(() => TamperAngleThreshold);
            }
        }

        private Limit<ushort> m_tamperAngleThresholdLimit;
        public Limit<ushort> TamperAngleThresholdLimit
        {
            get
            {
                return m_tamperAngleThresholdLimit;
            }
            set
            {
                m_tamperAngleThresholdLimit = value;
                RaisePropertyChanged(() => TamperAngleThresholdLimit);
            }
        }

        /// <summary>
        /// Tamper volume level, with the same full ushort range and the same load and save
        /// behaviour as the angle threshold.
        /// </summary>
        private ushort m_tamperVolumeLevel;
        public ushort TamperVolumeLevel
        {
            get
            {
                return m_tamperVolumeLevel;
            }
            set
            {
                m_tamperVolumeLevel = value;
                Dirty();
                RaisePropertyChanged(() => TamperVolumeLevel);
            }
        }

        private Limit<ushort> m_tamperVolumeLevelLimit;
        public Limit<ushort> TamperVolumeLevelLimit
        {
            get
            {
                return m_tamperVolumeLevelLimit;
            }
            set
            {
                m_tamperVolumeLevelLimit = value;
                RaisePropertyChanged(() => TamperVolumeLevelLimit);
            }
        }

        /// <summary>
        /// Tamper detect time, with the same full ushort range and the same load and save
        /// behaviour.
        /// </summary>
        private ushort m_tamperDetectTime;
        public ushort TamperDetectTime
        {
            get
            {
                return m_tamperDetectTime;
            }
            set
            {
                m_tamperDetectTime = value;
                Dirty();
                RaisePropertyChanged(() => TamperDetectTime);
            }
        }

        private Limit<ushort> m_tamperDetectTimeLimit;
        public Limit<ushort> TamperDetectTimeLimit
        {
            get
            {
                return m_tamperDetectTimeLimit;
            }
            set
            {
                m_tamperDetectTimeLimit = value;
                RaisePropertyChanged(() => TamperDetectTimeLimit);
            }
        }

        #endregion Tamper Properties

        #region FlowRateAlarm Properties

        /// <summary>
        /// Flow alarm start duration, moved to and from FlowAlarmDuration.StartEvent. The range is
        /// 2..3600 on Octave, where the label says seconds, and 1..65535 on Sonata, where the label
        /// says minutes. InitLimits does not assign this limit for Allegro meters.
        /// </summary>
        private ushort m_flowAlarmStartDuration;
        public ushort FlowAlarmStartDuration
        {
            get
            {
                return m_flowAlarmStartDuration;
            }
            set
            {
                m_flowAlarmStartDuration = value;
                Dirty();
                RaisePropertyChanged(() => FlowAlarmStartDuration);
            }
        }

        private Limit<ushort> m_flowAlarmStartDurationLimit;
        public Limit<ushort> FlowAlarmStartDurationLimit
        {
            get
            {
                return m_flowAlarmStartDurationLimit;
            }
            set
            {
                m_flowAlarmStartDurationLimit = value;
                RaisePropertyChanged(() => FlowAlarmStartDurationLimit);
            }
        }

        /// <summary>
        /// Flow alarm stop duration, moved to and from FlowAlarmDuration.StopEvent, with the same
        /// per-type ranges as the start duration.
        /// </summary>
        private ushort m_flowAlarmStopDuration;
        public ushort FlowAlarmStopDuration
        {
            get
            {
                return m_flowAlarmStopDuration;
            }
            set
            {
                m_flowAlarmStopDuration = value;
                Dirty();
                RaisePropertyChanged(() => FlowAlarmStopDuration);
            }
        }

        private Limit<ushort> m_flowAlarmStopDurationLimit;
        public Limit<ushort> FlowAlarmStopDurationLimit
        {
            get
            {
                return m_flowAlarmStopDurationLimit;
            }
            set
            {
                m_flowAlarmStopDurationLimit = value;
                RaisePropertyChanged(() => FlowAlarmStopDurationLimit);
            }
        }

        /// <summary>
        /// Alarm activation quantity, moved to and from AlarmConfig.AlarmActivationQuantity. Its
        /// range comes from AlarmsActiveQuantityLimit.
        /// </summary>
        private uint m_alarmsActiveQuantity;
        public uint AlarmsActiveQuantity
        {
            get
            {
                return m_alarmsActiveQuantity;
            }
            set
            {
                m_alarmsActiveQuantity = value;
                Dirty();
                RaisePropertyChanged(() => AlarmsActiveQuantity);
            }
        }


        /// <summary>
        /// Measurement fail On percentage, saved only for Sonata 5.3+ meters. Besides storing the
        /// value, the setter narrows the Off range so Off stays below On.
        /// </summary>
        private uint m_MeasurementFailPercentageOn;
        public uint MeasurementFailPercentageOn
        {
            get
            {
                return m_MeasurementFailPercentageOn;
            }
            set
            {
                m_MeasurementFailPercentageOn = value;
                Dirty();

                // On the first load this limit is still null, because LoadViewModelData sets
                // values before it calls InitLimits. In that case the Off range comes only from
                // InitLimits.
                if (MeasurementFailPercentageOnLimit != null)
                {
                    // A value above the On maximum (100 on Sonata 5.3+) leaves the Off range
                    // unchanged.
                    if (value <= MeasurementFailPercentageOnLimit.Max)
                    {
                        // For example, On = 30 gives an Off range of 0..29. On = 0 takes the else
                        // branch and gives 0..0, because 0 - 1 would wrap the uint.
                        if (value > 0)
                        {
                            MeasurementFailPercentageOffLimit = new Limit<byte>(0, Convert.ToByte(value - 1), "");
                        }
                        else
                        {
                            MeasurementFailPercentageOffLimit = new Limit<byte>(0, Convert.ToByte(value), "");
                        }
                    }
                }

                // Notifies by string name; this string must match the property name.
                RaisePropertyChanged("MeasurementFailPercentageOn");
            }
        }

        private uint m_MeasurementFailPercentageOff;
        public uint MeasurementFailPercentageOff
        {
            get
            {
                return m_MeasurementFailPercentageOff;
            }
            set
            {
                // Off does not touch the On range. Only the validator and
                // the On setter keep Off below On.
                m_MeasurementFailPercentageOff = value;
                Dirty();

                RaisePropertyChanged("MeasurementFailPercentageOff");
            }
        }

        /// <summary>
        /// Range for AlarmsActiveQuantity. Both of its ends are converted into display units for
        /// Sonata meters; for other meters only the upper end is converted.
        /// </summary>
        private Limit<uint> m_alarmsActiveQuantityLimit;
        public Limit<uint> AlarmsActiveQuantityLimit
        {
            get
            {
                return m_alarmsActiveQuantityLimit;
            }
            set
            {
                m_alarmsActiveQuantityLimit = value;
                RaisePropertyChanged(() => AlarmsActiveQuantityLimit);
            }
        }

        #endregion FlowRateAlarm Properties

        #region Visibilities Properties

        /// <summary>
        /// Shown for Allegro meters and for Sonata meters below 5.3. For a Sonata, this property
        /// and DryPipeForSonata53Visible are complementary, so exactly one dry pipe panel is
        /// visible; an Octave gets neither.
        /// </summary>
        public bool DryPipeVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Allegro)
                    || (CurrentMeter.MeterType == MeterType.Sonata & DeviceVersion < DeviceVersion.SonataVersion_5_3);
            }
        }

        /// <summary>
        /// True only for Sonata 5.3+ meters, which are the meters whose dry durations get the wider
        /// 1..18000 range.
        /// </summary>
        public bool DryPipeForSonata53Visible
        {
            get
            {
                return CurrentMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3;
            }
        }

        #region Alarm percentage measurement fail
        /// <summary>
        /// Uses the same Sonata 5.3+ test that gates loading and saving the measurement fail
        /// percentages.
        /// </summary>
        public bool MFPercentageAlarmVisible
        {
            get
            {
                return CurrentMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3;
            }
        }
        #endregion

        /// <summary>
        /// Returns a constant false, so the tamper controls are hidden for every meter type.
        /// </summary>
        public bool TamperVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Flow rate section is shown for every meter type except Allegro.
        /// </summary>
        public bool FlowRateAlarmVisible
        {
            get
            {
                return CurrentMeter.MeterType != MeterType.Allegro;
            }
        }

        /// <summary>
        /// Low pressure section is shown only for Octave meters at version 4.3 or later. It uses a
        /// &gt;= comparison on DeviceVersion.
        /// </summary>
        public bool PSLowPressureVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Octave & DeviceVersion >= DeviceVersion.OctaveVersion_4_3);
            }
        }

        /// <summary>
        /// Checks only user level and version; the meter type is checked by PSLowPressureVisible.
        /// Distributor users never see the filter.
        /// </summary>
        public bool LowPressureFilterVisible
        {
            get
            {
                return CurrentMeter.SecurityManager.UserLevel != UserLevel.Distributor && DeviceVersion >= DeviceVersion.OctaveVersion_4_3;
            }
        }

        /// <summary>
        /// High pressure section uses the same Octave 4.3 test as the low pressure section.
        /// </summary>
        public bool PSHighPressureVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Octave & DeviceVersion >= DeviceVersion.OctaveVersion_4_3);
            }
        }

        /// <summary>
        /// Uses DeviceVersion.IsVersion, the same check that LoadViewModelData and SaveChanges use
        /// for the pressure values, combined with excluding Distributor users.
        /// </summary>
        public bool HighPressureFilterVisible
        {
            get
            {
                return CurrentMeter.SecurityManager.UserLevel != UserLevel.Distributor && DeviceVersion.IsVersion(DeviceVersion.OctaveVersion_4_3);
            }
        }

        /// <summary>
        /// Reads the meter through the IOC container on every call rather than through
        /// CurrentMeter. It is true for every type except Octave.
        /// </summary>
        public bool PipeBurstVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType != MeterType.Octave;
            }
        }

        /// <summary>
        /// Requires a non-Distributor user and meter support for the AlarmLeakageFilter field.
        /// </summary>
        public bool LeakegeAverageFilterVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Distributor &&
                    MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmLeakageFilter);
            }
        }

        /// <summary>
        /// Requires a non-Distributor user and meter support for the AlarmPipeFilter field.
        /// </summary>
        public bool PipeBurstAverageFilterVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Distributor &&
                    MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmPipeFilter);
            }
        }

        /// <summary>
        /// Requires a non-Distributor user and meter support for the AlarmReverseFilter field.
        /// </summary>
        public bool ReverseAverageFilterVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Distributor &&
                    MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmReverseFilter);
            }
        }

        /// <summary>
        /// True in the same Sonata AlarmLeakageFilter case that LoadViewModelData and SaveChanges
        /// use to switch to the enum stop and start choices. The enum pickers are therefore visible
        /// exactly when the enum values are the ones transferred.
        /// </summary>
        public bool AlarmsValuesMinutesVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Sonata &&
                    MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmLeakageFilter);
            }
        }

        /// <summary>
        /// Negation of AlarmsValuesMinutesVisible, so either the numeric minute fields or the enum
        /// pickers are shown, never both.
        /// </summary>
        public bool AlarmsMinutesVisible
        {
            get
            {
                return !AlarmsValuesMinutesVisible;
            }
        }

        public bool ReverseFlowVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType != MeterType.Octave;
            }
        }

        /// <summary>
        /// Label for the flow start duration: minutes for every meter except Octave, seconds for
        /// Octave, each followed by a colon. This matches the Octave 2..3600 range.
        /// </summary>
        public string FlowRateStartDurationUnits
        {
            get
            {
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType != MeterType.Octave)
                {
                    return Resources.StartDurationMin + ":";
                }
                else
                {
                    return Resources.StartDurationSec + ":";
                }
            }
        }

        /// <summary>
        /// Stop duration label chosen by the same meter-type test as FlowRateStartDurationUnits.
        /// </summary>
        public string FlowRateEndDurationUnits
        {
            get
            {
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType != MeterType.Octave)
                {
                    return Resources.StopDurationMin + ":";
                }
                else
                {
                    return Resources.StopDurationSec + ":";
                }
            }
        }

        #endregion Visibilities Properties

        #endregion properties

        #region constructors
        /// <summary>
        /// Initializes a new instance of the AlarmThresholdsViewModel class.
        /// </summary>
        public AlarmThresholdsViewModel()
        {
            // Loading may be queued to the UI thread. If the object is built on another thread,
            // its properties can still hold defaults when the constructor returns.
            LoadViewModelData();
        }

        #endregion constructors

        #region PipeBurstAlarm methods

        /// <summary>
        /// Rebuilds the three low pressure ranges from the current start and stop durations. The
        /// stop range is (start+1, capped at 255)..255, the start range is 1..max(stop-1, 1), and
        /// the filter range is 1..clamp(start-1, 1, 255). For example, start 10 and stop 30 give
        /// stop 11..255, start 1..29 and filter 1..9. A start of 300 gives stop 255..255 and filter
        /// 1..255.
        /// </summary>
        private void UpdateLowPressureLimits()
        {
            PSLowPressureStopDurationLimit = new Limit<ushort>(Math.Min((ushort)(PSLowPressureStartDuration + 1), (ushort)byte.MaxValue),
                byte.MaxValue, "");
            // The subtraction is done in int, so a stop of 0 gives -1 before Math.Max lifts it to
            // 1.
            PSLowPressureStartDurationLimit = new Limit<ushort>(1, (ushort)Math.Max(PSLowPressureStopDuration - 1, 1), "");
            // A start of 0 or 1 makes start-1 fall at or below 0, so the filter range collapses to
            // 1..1.
            PSLowPressureAverageFilterLimit = new Limit<byte>(1, (byte)Math.Max(Math.Min(PSLowPressureStartDuration - 1, byte.MaxValue), 1), "");
        }

        /// <summary>
        /// Mirror of UpdateLowPressureLimits for the high pressure fields, with the same arithmetic
        /// and the same floors and caps.
        /// </summary>
        private void UpdateHighPressureLimits()
        {
            PSHighPressureStopDurationLimit = new Limit<ushort>(Math.Min((ushort)(PSHighPressureStartDuration + 1), (ushort)byte.MaxValue),
                byte.MaxValue, "");
            PSHighPressureStartDurationLimit = new Limit<ushort>(1, (ushort)Math.Max(PSHighPressureStopDuration - 1, 1), "");
            PSHighPressureAverageFilterLimit = new Limit<byte>(1, (byte)Math.Max(Math.Min(PSHighPressureStartDuration - 1, byte.MaxValue), 1), "");
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds every Limit and picker list from the current meter type, firmware version, user
        /// level and display units. LoadViewModelData calls it last, so the ranges that depend on
        /// loaded values (pressure, measurement fail Off) see those values.
        /// </summary>
        private void InitLimits()
        {
            var currentMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            DisplayUnit displayUnits = currentMeter.DisplayProperties.Units;

            // Measurement fail ranges exist only for Sonata 5.3+ meters. The Off range ends up at
            // 1..On-1, replacing the 0-based range the On setter may have set.
            if (currentMeter.MeterType == MeterType.Sonata && currentMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
            {
                MeasurementFailPercentageOnLimit = new Limit<byte>(1, 100, "");
                MeasurementFailPercentageOffLimit = new Limit<byte>(1, 100, "");
                MeasurementFailPercentageOffLimit = new Limit<byte>(1, (byte)(MeasurementFailPercentageOn - 1), "");
            }

            if (currentMeter.MeterType == MeterType.Octave)
            {
                // Octave flow durations are limited to 2..3600, matching the seconds label chosen
                // by FlowRateStartDurationUnits.
                FlowAlarmStartDurationLimit = new Limit<ushort>(2, 3600, "");
                FlowAlarmStopDurationLimit = new Limit<ushort>(2, 3600, "");
                LeakageStopDurationLimit = new Limit<ushort>(1, UInt16.MaxValue, "");

                if (currentMeter.FWSoftwareVersion.Device >= DeviceVersion.OctaveVersion_4_3)
                {
                    // Pressure ranges are derived from the start and stop durations that
                    // LoadViewModelData has already assigned.
                    UpdateLowPressureLimits();
                    UpdateHighPressureLimits();
                }
            }
            else if (currentMeter.MeterType == MeterType.Sonata)
            {
                // Sonata flow durations span 1..65535 and are labelled in minutes.
                FlowAlarmStartDurationLimit = new Limit<ushort>(1, UInt16.MaxValue, "");
                FlowAlarmStopDurationLimit = new Limit<ushort>(1, UInt16.MaxValue, "");
                LeakageStopDurationLimit = new Limit<ushort>(1, 1000, "");
                if (currentMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
                {
                    // Sonata 5.3+ freeze ranges: threshold 1..10, on and off 0..10, counter
                    // 1..3600.
                    FreezeThresholdLimit = new Limit<byte>((byte)1, (byte)10, "");
                    FreezeThresholdOffLimit = new Limit<byte>((byte)0, (byte)10, "");
                    FreezeThresholdOnLimit = new Limit<byte>((byte)0, (byte)10, "");
                    FreezeCounterLimit = new Limit<ushort>((ushort)1, (ushort)3600, "");
                }
            }
            else if (currentMeter.MeterType == MeterType.Allegro)
            {
                // Allegro freeze ranges: threshold 0..10, counter 1..3600.
                FreezeThresholdLimit = new Limit<byte>((byte)0, (byte)10, "");
                FreezeCounterLimit = new Limit<ushort>((ushort)1, (ushort)3600, "");
            }

            // Leakage start maximum by user level: Distributor users get 1000, every other level
            // gets 1059.
            ushort leakageStartDurationMax = 1000;

            if (currentMeter.SecurityManager.UserLevel != UserLevel.Distributor)
            {
                leakageStartDurationMax = 1059;
            }

            LeakageStartDurationLimit = new Limit<ushort>(1, leakageStartDurationMax, "");
            LeakageAverageFilterLimit = new Limit<byte>(1, (byte)255, "");
            // Pipe burst start and stop are limited to 1..255 even though they are stored as
            // ushort.
            PipeBurstStartDurationLimit = new Limit<ushort>(1, Byte.MaxValue, "");
            PipeBurstStopDurationLimit = new Limit<ushort>(1, Byte.MaxValue, "");
            PipeBurstAverageFilterLimit = new Limit<byte>(1, (byte)255, "");
            ReverseAverageFilterLimit = new Limit<byte>(1, (byte)255, "");

            // Only Sonata 5.3+ meters get the wider 1..18000 dry duration range; every other meter
            // is capped at 255.
            if (currentMeter.MeterType == MeterType.Sonata && currentMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
            {
                DryStartDurationLimit = new Limit<ushort>(1, 18000, "");
                DryStopDurationLimit = new Limit<ushort>(1, 18000, "");
            }
            else
            {
                DryStartDurationLimit = new Limit<ushort>(1, Byte.MaxValue, "");
                DryStopDurationLimit = new Limit<ushort>(1, Byte.MaxValue, "");
            }
            TamperAngleThresholdLimit = new Limit<ushort>(UInt16.MinValue, UInt16.MaxValue, "");
            TamperVolumeLevelLimit = new Limit<ushort>(UInt16.MinValue, UInt16.MaxValue, "");
            TamperDetectTimeLimit = new Limit<ushort>(UInt16.MinValue, UInt16.MaxValue, "");

            // Converts 10000 from meter-hour units to display units and rounds to three decimals
            // by formatting and parsing back. Both steps use the current culture, so the decimal
            // separator round-trips.
            var max = Convert.ToDouble((UnitsConverter.FromMeterHour(displayUnits, 10000)).ToString("F3"));
            HighLimit = new Limit<double>(0, max, "F3");
            PipeBurstThresholdLimit = new Limit<double>(0, max, "F3");
            LeakageThresholdLimit = new Limit<double>(0, max, "F3");
            // The reverse start maximum is 65535 converted from meter-cubic-hour units, narrowed
            // to float.
            ReverseStartDurationLimit = new Limit<float>(0, (float)UnitsConverter.FromMeterCubicHour(displayUnits, UInt16.MaxValue), "F3");

            uint alarmsActiveQuantityLimitMin = 1;

            if (currentMeter.MeterType == MeterType.Sonata)
            {
                // For Sonata, the minimum of 1 is converted into display units and then cast to
                // uint, which truncates. A converted value below 1 therefore gives a minimum of 0.
                alarmsActiveQuantityLimitMin = (uint)UnitsConverter.FromMeterCubicHour(displayUnits, alarmsActiveQuantityLimitMin);
            }

            AlarmsActiveQuantityLimit = new Limit<uint>(alarmsActiveQuantityLimitMin, (uint)UnitsConverter.FromMeterCubicHour(displayUnits, 100000), "");

            // Each InitLimits call assigns new collections built from the enum members, raising
            // change notification for the pickers.
            AlarmLeakageStopValues = new ObservableCollection<AlarmLeakageStop>(Enum.GetValues
                (typeof(AlarmLeakageStop)).Cast<AlarmLeakageStop>());

            PressureStopValues = new ObservableCollection<PressureStop>(Enum.GetValues
               (typeof(PressureStop)).Cast<PressureStop>());

            PipeStartMinDurationValues = new ObservableCollection<AlarmPipeBurstStart>(Enum.GetValues
               (typeof(AlarmPipeBurstStart)).Cast<AlarmPipeBurstStart>());

            PipeStopMinDurationValues = new ObservableCollection<AlarmPipeBurstStop>(Enum.GetValues
               (typeof(AlarmPipeBurstStop)).Cast<AlarmPipeBurstStop>());
        }

        #endregion methods

        #region Methods

        /// <summary>
        /// Runs the base revert first, then asks the meter service to read the thresholds again.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            // After the base revert, the thresholds are read again from the meter.
            IOCContainer.Get<MeterServiceManager>().GetAlarmThreshold(null, true);
        }

        public override void SaveChanges()
        {
            // IsValid is read after base.SaveChanges returns. When it is false, nothing is written
            // to the meter model and SetAlarmThreshold is not called.
            base.SaveChanges();

            if (IsValid)
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // Copy made before the flow alarm is overwritten. Comparing the edited flow alarm
                // with this copy yields saveFlow.
                FlowAlarm old = new FlowAlarm(waterMeter.FlowAlarm);
                waterMeter.FlowAlarm.High = High;
                waterMeter.FlowAlarm.Low = Low;
                bool saveFlow = FlowAlarm.NotEquals(waterMeter.FlowAlarm, old);

                // Snapshot of the alarm config taken before any of its groups are modified. Every
                // assignment below up to the freeze block feeds the single saveAlarm flag.
                AlarmConfig oldAlarm = new AlarmConfig(waterMeter.AlarmConfig);

                waterMeter.AlarmConfig.Leakage.Threshold = LeakageThreshold;
                waterMeter.AlarmConfig.Leakage.StartDuration = LeakageStartDuration;

                // Measurement fail percentages are written only for Sonata 5.3+ meters, the same
                // condition under which they are loaded.
                if (waterMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3)
                {
                    waterMeter.AlarmConfig.AlarmCfgMeasurementFailPercentage.EventThresholdON = MeasurementFailPercentageOn;
                    waterMeter.AlarmConfig.AlarmCfgMeasurementFailPercentage.EventThresholdOFF = MeasurementFailPercentageOff;
                }

                /* In case this field are not support by meter FW that use Leakage StopDuration as a 2 bytes for setting*/
                if (waterMeter.MeterType == MeterType.Sonata
                    && MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmLeakageFilter))
                {
                    // Enum choices are cast to their numbers and stored as float. The condition
                    // mirrors the one LoadViewModelData uses, so values are saved in the same form
                    // they were read.
                    waterMeter.AlarmConfig.Leakage.StopDuration = (float)LeakageStopMinDuration;

                    waterMeter.AlarmConfig.PipeBurst.StartDuration = (float)PipeStartMinDuration;
                    waterMeter.AlarmConfig.PipeBurst.StopDuration = (float)PipeStopMinDuration;
                }
                else
                {
                    // Numeric durations are used for every meter outside the Sonata
                    // AlarmLeakageFilter case.
                    waterMeter.AlarmConfig.Leakage.StopDuration = LeakageStopDuration;

                    waterMeter.AlarmConfig.PipeBurst.StartDuration = PipeBurstStartDuration;
                    waterMeter.AlarmConfig.PipeBurst.StopDuration = PipeBurstStopDuration;
                }

                // Filter durations and thresholds are written for every meter type, whatever the
                // visibility of their controls.
                waterMeter.AlarmConfig.Leakage.FilterDurationTime = LeakageAverageFilter;

                waterMeter.AlarmConfig.PipeBurst.Threshold = PipeBurstThreshold;
                waterMeter.AlarmConfig.PipeBurst.FilterDurationTime = PipeBurstAverageFilter;

                waterMeter.AlarmConfig.Reverse.Threshold = ReverseThreshold;
                waterMeter.AlarmConfig.Reverse.StartDuration = ReverseStartDuration;
                waterMeter.AlarmConfig.Reverse.StopDuration = ReverseStopDuration;
                waterMeter.AlarmConfig.Reverse.FilterDurationTime = ReverseAverageFilter;

                waterMeter.AlarmConfig.Dry.Threshold = DryThreshold;
                waterMeter.AlarmConfig.Dry.StartDuration = DryStartDuration;
                waterMeter.AlarmConfig.Dry.StopDuration = DryStopDuration;

                waterMeter.AlarmConfig.Tamper.ThresholdAngle = TamperAngleThreshold;
                waterMeter.AlarmConfig.Tamper.VolumeLevel = TamperVolumeLevel;
                waterMeter.AlarmConfig.Tamper.DetectTime = TamperDetectTime;
                waterMeter.AlarmConfig.AlarmActivationQuantity = AlarmsActiveQuantity;

                // Freeze values are written for Allegro meters and Sonata 5.3+ meters, matching
                // the freeze load condition.
                if (waterMeter.MeterType == MeterType.Allegro ||
                    ((waterMeter.MeterType == MeterType.Sonata) && (DeviceVersion >= DeviceVersion.SonataVersion_5_3)))
                {
                    waterMeter.AlarmConfig.Temperature.CounterRead = FreezeCounter;
                    waterMeter.AlarmConfig.Temperature.ThresholdOn = FreezeThreshold;
                    waterMeter.AlarmConfig.Temperature.ThresholdOff = FreezeThresholdOff;
                }

                // A single flag covers every AlarmConfig change above: leakage, pipe burst,
                // reverse, dry, tamper, activation quantity, measurement fail and freeze.
                bool saveAlarm = AlarmConfig.NotEquals(waterMeter.AlarmConfig, oldAlarm);

                // Flow durations get their own snapshot and flag, so they can be sent without the
                // rest of the alarm config.
                FlowAlarmDuration oldDuration = new FlowAlarmDuration(waterMeter.FlowAlarmDuration);
                waterMeter.FlowAlarmDuration.StartEvent = FlowAlarmStartDuration;
                waterMeter.FlowAlarmDuration.StopEvent = FlowAlarmStopDuration;
                bool saveFlowDuration = FlowAlarmDuration.NotEquals(waterMeter.FlowAlarmDuration, oldDuration);

                // Stays false for every meter that fails the Octave IsVersion(OctaveVersion_4_3)
                // test, so pressure settings are not flagged for those meters.
                bool savePressureAlarm = false;

                if (waterMeter.MeterType == MeterType.Octave && DeviceVersion.IsVersion(DeviceVersion.OctaveVersion_4_3))
                {
                    // Snapshot of the pressure sensor config, taken before both the low and high
                    // alarm values and their filters are overwritten.
                    PressureSensorConfig oldPressureConfig = new PressureSensorConfig(waterMeter.PressureSensorConfig);

                    waterMeter.PressureSensorConfig.LowAlarm.ActThreshold = PSLowPressureThreshold;
                    waterMeter.PressureSensorConfig.LowAlarm.StartDuration = PSLowPressureStartDuration;
                    waterMeter.PressureSensorConfig.LowAlarm.StopDuration = PSLowPressureStopDuration;

                    waterMeter.PressureSensorConfig.HighAlarm.ActThreshold = PSHighPressureThreshold;
                    waterMeter.PressureSensorConfig.HighAlarm.StartDuration = PSHighPressureStartDuration;
                    waterMeter.PressureSensorConfig.HighAlarm.StopDuration = PSHighPressureStopDuration;

                    waterMeter.PressureSensorConfig.LowAlarm.FilterDurationTime = PSLowPressureAverageFilter;
                    waterMeter.PressureSensorConfig.HighAlarm.FilterDurationTime = PSHighPressureAverageFilter;

                    savePressureAlarm = PressureSensorConfig.NotEquals(waterMeter.PressureSensorConfig, oldPressureConfig);
                }

                // Hands over the four change flags; the meter model has already been updated
                // whether or not a given flag is true.
                IOCContainer.Get<MeterServiceManager>().SetAlarmThreshold(saveFlow, saveAlarm, saveFlowDuration, savePressureAlarm);
            }
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // CheckBeginInvokeOnUI runs the body right away when called on the UI thread and
            // queues it otherwise. Every property set below therefore happens on the UI thread,
            // possibly after this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var currentMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                High = currentMeter.FlowAlarm.High;
                Low = currentMeter.FlowAlarm.Low;
                // Off is assigned before On. Once the On range exists from an earlier load, the On
                // setter then rebuilds the Off range from the new On value.
                if (currentMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3)
                {
                    MeasurementFailPercentageOff = currentMeter.AlarmConfig.AlarmCfgMeasurementFailPercentage.EventThresholdOFF;
                    MeasurementFailPercentageOn = currentMeter.AlarmConfig.AlarmCfgMeasurementFailPercentage.EventThresholdON;
                }
                // Meter durations are floats and are truncated to ushort here; for example, 12.9
                // becomes 12.
                LeakageStartDuration = (ushort)currentMeter.AlarmConfig.Leakage.StartDuration;
                LeakageAverageFilter = currentMeter.AlarmConfig.Leakage.FilterDurationTime;
                LeakageThreshold = currentMeter.AlarmConfig.Leakage.Threshold;
                PipeBurstThreshold = currentMeter.AlarmConfig.PipeBurst.Threshold;
                PipeBurstAverageFilter = currentMeter.AlarmConfig.PipeBurst.FilterDurationTime;

                // Same test as in SaveChanges and AlarmsValuesMinutesVisible. Only one of the two
                // forms, enum or numeric, is loaded for each meter.
                if (currentMeter.MeterType == MeterType.Sonata && MeterFieldSupportManager.IsFieldSupport(MeterFieldType.AlarmLeakageFilter))
                {
                    LeakageStopMinDuration = (AlarmLeakageStop)(int)currentMeter.AlarmConfig.Leakage.StopDuration;

                    PipeStartMinDuration = (AlarmPipeBurstStart)(int)currentMeter.AlarmConfig.PipeBurst.StartDuration;
                    PipeStopMinDuration = (AlarmPipeBurstStop)(int)currentMeter.AlarmConfig.PipeBurst.StopDuration;

                }
                else
                {
                    LeakageStopDuration = (ushort)currentMeter.AlarmConfig.Leakage.StopDuration;

                    PipeBurstStartDuration = (ushort)currentMeter.AlarmConfig.PipeBurst.StartDuration;
                    PipeBurstStopDuration = (ushort)currentMeter.AlarmConfig.PipeBurst.StopDuration;
                }

                ReverseThreshold = currentMeter.AlarmConfig.Reverse.Threshold;
                ReverseStartDuration = currentMeter.AlarmConfig.Reverse.StartDuration;
                ReverseStopDuration = currentMeter.AlarmConfig.Reverse.StopDuration;
                ReverseAverageFilter = currentMeter.AlarmConfig.Reverse.FilterDurationTime;

                DryThreshold = currentMeter.AlarmConfig.Dry.Threshold;
                DryStartDuration = (ushort)currentMeter.AlarmConfig.Dry.StartDuration;
                DryStopDuration = (ushort)currentMeter.AlarmConfig.Dry.StopDuration;

                TamperAngleThreshold = currentMeter.AlarmConfig.Tamper.ThresholdAngle;
                TamperVolumeLevel = currentMeter.AlarmConfig.Tamper.VolumeLevel;
                TamperDetectTime = currentMeter.AlarmConfig.Tamper.DetectTime;
                AlarmsActiveQuantity = currentMeter.AlarmConfig.AlarmActivationQuantity;
                FlowAlarmStartDuration = currentMeter.FlowAlarmDuration.StartEvent;
                FlowAlarmStopDuration = currentMeter.FlowAlarmDuration.StopEvent;

                // Assigning the pressure durations runs their setters, which rebuild the pressure
                // ranges with each intermediate pair of values. InitLimits rebuilds them again
                // from the final values.
                if (currentMeter.MeterType == MeterType.Octave && DeviceVersion.IsVersion(DeviceVersion.OctaveVersion_4_3))
                {
                    PSLowPressureThreshold = currentMeter.PressureSensorConfig.LowAlarm.ActThreshold;
                    PSLowPressureStartDuration = currentMeter.PressureSensorConfig.LowAlarm.StartDuration;
                    PSLowPressureStopDuration = currentMeter.PressureSensorConfig.LowAlarm.StopDuration;

                    PSHighPressureThreshold = currentMeter.PressureSensorConfig.HighAlarm.ActThreshold;
                    PSHighPressureStartDuration = currentMeter.PressureSensorConfig.HighAlarm.StartDuration;
                    PSHighPressureStopDuration = currentMeter.PressureSensorConfig.HighAlarm.StopDuration;

                    PSLowPressureAverageFilter = currentMeter.PressureSensorConfig.LowAlarm.FilterDurationTime;
                    PSHighPressureAverageFilter = currentMeter.PressureSensorConfig.HighAlarm.FilterDurationTime;

                    // The unit text comes from translating the pressure sensor's ValueType enum.
                    CurrentPressureUnits = EnumTranslator.TranslateEnum((Enum)currentMeter.PressureSensorConfig.ValueType);
                }

                if (currentMeter.MeterType == MeterType.Allegro ||
                    ((currentMeter.MeterType == MeterType.Sonata) && (DeviceVersion >= DeviceVersion.SonataVersion_5_3)))
                {
                    FreezeThreshold = currentMeter.AlarmConfig.Temperature.ThresholdOn;
                    FreezeCounter = currentMeter.AlarmConfig.Temperature.CounterRead;
                    FreezeThresholdOff = currentMeter.AlarmConfig.Temperature.ThresholdOff;
                }

                // Called after every value setter above has called Dirty(), so what those calls
                // recorded is reset before the limits are built.
                ClearDirty();

                //display units code
                Units = DisplayUnitsConverter.CurrentFlowUnit();
                VolumeUnits = DisplayUnitsConverter.CurrentVolumeUnit();
                // Runs last, so the pressure ranges and the measurement fail Off range come from
                // the values just loaded. On Sonata 5.3+ meters it replaces the Off range the On
                // setter produced.
                InitLimits();
            });
        }

        #region message methods
        /// <summary>
        /// Message method: The models call this method when the water meter is received from the Octave service
        /// </summary>
        /// <param name="pMessage"></param>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            // Adds no handling beyond the base class.
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        #endregion message methods

        #endregion Methods
        #region ViewModelBase Methods

        /// <summary>
        /// Identifies this view model as the alarm thresholds content view.
        /// </summary>
        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.AlarmThresholds;
            }
        }

        /// <summary>
        /// Header text taken from the localized resources.
        /// </summary>
        public override string HeaderTitle
        {
            get
            {
                return Resources.AlarmThresholds;
            }
        }

        public override string HeaderImage
        {
            get
            {
                // Relative path to the header icon image.
                return "../Images/BtnIcons58X50/alarm_icon.png";
            }
        }

        #endregion ViewModelBase Methods

        #region Validator methods
        public override ValidationResult SelfValidate()
        {
            // Runs AlarmThresholdsViewModelValidator against this instance and returns its
            // FluentValidation result. This validator is what keeps Off below On when Off is
            // edited directly.
            var res = ValidationHelper.Validate<AlarmThresholdsViewModelValidator, AlarmThresholdsViewModel>(this);
            return res;
        }
        #endregion
    }
}
