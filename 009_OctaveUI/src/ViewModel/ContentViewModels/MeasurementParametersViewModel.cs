/*
 * Backs the measurement-parameters screen. It copies the current water meter's system ticks and
 * ASIC settings into bindable properties, lets the user edit them, and writes them back through
 * MeterServiceManager. For Octave meters the editable set is the AsicConfigurationSet fields. For
 * other meter types with an ACAM ASIC it is three arrays of register values, held as lowercase hex
 * strings and bound through one property per slot. Each value setter calls Dirty, and loading ends
 * with ClearDirty, so the load itself does not leave the view marked as changed. Saving snapshots
 * the meter's objects, overwrites them in place and tells the service which groups changed, while
 * separate commands read or write one ACAM register by hex address.
 */
using System.Collections.ObjectModel;
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Infra.Converters;
using WaterMeter.Validation.Limits;
using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Sealed content view; the base class supplies Dirty, ClearDirty, IsValid and the load, save
    /// and revert hooks that this class overrides and extends.
    /// </summary>
    public sealed class MeasurementParametersViewModel : ContentViewModelBase
    {
        #region Private members

        /// <summary>
        /// Each editable value has a backing field and a paired Limit field; InitLimits fills the
        /// limits once in the constructor.
        /// </summary>
        private ushort m_system;
        private Limit<ushort> m_systemLimit;
        private ushort m_measurement;
        private Limit<ushort> m_measurementLimit;
        private ushort m_smark;
        private Limit<ushort> m_smarkLimit;
        private ushort m_sspace;
        private Limit<ushort> m_sspaceLimit;
        private ushort m_anasample;
        private Limit<ushort> m_anasampleLimit;
        private ushort m_pWidth;
        private Limit<ushort> m_pWidthLimit;
        private ushort m_ptriglev;
        private Limit<ushort> m_ptriglevLimit;
        private ushort m_low;
        private Limit<ushort> m_lowLimit;
        private ushort m_high;
        private Limit<ushort> m_highLimit;
        private ushort m_loopC;
        private Limit<ushort> m_loopCLimit;
        private uint m_highSetup;
        private Limit<uint> m_highSetupLimit;
        /// <summary>
        /// Backing field for LowSetup.
        /// </summary>
        private uint m_lowhSetup;
        private Limit<uint> m_lowSetupLimit;

        /// <summary>
        /// Hex-string copies of the ACAM config, system and status registers. The constructor sizes
        /// them from the name tables below (15, 6 and 1 entries), and the numbered
        /// AcamConfigValuesN, AcamSystemValuesN and AcamStatusValues0 properties read and write
        /// fixed slots in them.
        /// </summary>
        private string[] m_acamConfigValues;
        private string[] m_acamSystemValues;
        private string[] m_acamStatusValues;

        #endregion
        public override ContentViewType ViewType => ContentViewType.MeasurementParameters;

        public override string HeaderTitle => Resources.MeasurementParameters;

        /// <summary>
        /// Relative path to the header icon, resolved by whatever view binds HeaderImage.
        /// </summary>
        public override string HeaderImage => "../Images/BtnIcons58X50/advanced_icon.png";

        /// <summary>
        /// Discards edits by asking the service to fetch the parameters again. The base revert runs
        /// first, and the branch then picks the Octave or the non-Octave fetch from the current
        /// meter's type.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();

            // Every meter type other than Octave, such as Sonata or Allegro, takes the Sonata
            // fetch.
            if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                IOCContainer.Get<MeterServiceManager>().GetMeasurementParameters(null, true);
            }
            else
            {
                IOCContainer.Get<MeterServiceManager>().GetSonataMeasurementParameters(null, true);
            }
        }

        /// <summary>
        /// Writes the edited values into the current meter's objects and asks the service to send
        /// them, but only when IsValid holds after the base save. When validation fails, nothing is
        /// changed and nothing is sent.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();

            if (IsValid)
            {
                var currentWm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // The copy is taken before the two assignments below, so NotEquals compares the
                // new values against the old ones. Without the snapshot, the comparison would see
                // the mutated object against itself.
                var currSystemTicks = new SystemTicks(currentWm.SystemTicks);
                currentWm.SystemTicks.System = System;
                currentWm.SystemTicks.Measurement = Measurement;

                // Two examples: System stays 1 and Measurement stays 1, so the flag is false.
                // Measurement changes from 1 to 2, so the flag is true and the service is told the
                // ticks changed.
                bool hasSystemTicksChange = SystemTicks.NotEquals(currentWm.SystemTicks, currSystemTicks);

                if (currentWm.MeterType == MeterType.Octave)
                {
                    // Same snapshot-then-overwrite pattern as the system ticks, applied to the
                    // whole ASIC configuration set before any of its fields are assigned.
                    AsicConfigurationSet currAsicConfigurationSet = new AsicConfigurationSet(currentWm.AsicConfigurationSet);

                    currentWm.AsicConfigurationSet.Smark = Smark;
                    currentWm.AsicConfigurationSet.Sspace = Sspace;
                    currentWm.AsicConfigurationSet.Anasample = Anasample;
                    currentWm.AsicConfigurationSet.PulseWidth = PWidth;
                    currentWm.AsicConfigurationSet.LoopC = LoopC;
                    // Ptriglev, Low and High all go into the one PtrigLevel object, as its Value,
                    // Low and High.
                    currentWm.AsicConfigurationSet.PtrigLevel.Value = Ptriglev;
                    currentWm.AsicConfigurationSet.PtrigLevel.Low = Low;
                    currentWm.AsicConfigurationSet.PtrigLevel.High = High;
                    currentWm.AsicConfigurationSet.HighSetupUcv = HighSetup;
                    currentWm.AsicConfigurationSet.LowSetupUcv = LowSetup;

                    bool hasAsciConfigurationSetChange = AsicConfigurationSet.NotEquals(currentWm.AsicConfigurationSet, currAsicConfigurationSet);

                    // Both change flags go to the service, so it can tell which of the two groups
                    // actually changed.
                    IOCContainer.Get<MeterServiceManager>().SetMeasurementParameters(hasSystemTicksChange, hasAsciConfigurationSetChange, true);
                }
                else
                {
                    // Stays false for a non-Octave meter whose ASIC is not ACAM, so only the
                    // system-tick flag can be true for such a meter.
                    bool hasAcamRegistersChange = false;
                    if (currentWm.AsicType == AsicType.ACAM)
                    {
                        AcamRegisters currAcamRegisters = new AcamRegisters(currentWm.AcamRegisters);

                        // The loop bounds come from the snapshot's array lengths, but the same
                        // index is used into m_acamConfigValues. The register arrays therefore
                        // need to be no longer than the name tables (15 config, 6 system, 1
                        // status).
                        for (int i = 0; i < currAcamRegisters.ConfigRegisters.Length; i++)
                        {
                            // Each hex string typed by the user is parsed back to an unsigned
                            // value and stored in place in the live register array.
                            currentWm.AcamRegisters.ConfigRegisters[i] = HexConverter.ConvertStringToUInt(m_acamConfigValues[i]);
                        }

                        for (int i = 0; i < currAcamRegisters.SystemRegisters.Length; i++)
                        {
                            currentWm.AcamRegisters.SystemRegisters[i] = HexConverter.ConvertStringToUInt(m_acamSystemValues[i]);
                        }

                        for (int i = 0; i < currAcamRegisters.StatusRegisters.Length; i++)
                        {
                            currentWm.AcamRegisters.StatusRegisters[i] = HexConverter.ConvertStringToUInt(m_acamStatusValues[i]);
                        }

                        // Compares all three register arrays against the snapshot taken before the
                        // loops.
                        hasAcamRegistersChange = AcamRegisters.NotEquals(currentWm.AcamRegisters, currAcamRegisters);
                    }

                    IOCContainer.Get<MeterServiceManager>().SetSonataMeasurementParameters(hasSystemTicksChange, hasAcamRegistersChange, true);
                }
            }
        }

        /// <summary>
        /// Pulls the current meter's values into the properties. The work is queued through
        /// DispatcherHelper.CheckBeginInvokeOnUI, which runs it at once when already on the UI
        /// thread and otherwise posts it to the dispatcher. Because of that, a caller off the UI
        /// thread can return before the values are set.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var currentWm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // System and Measurement are loaded for every meter type; the remaining fields
                // depend on the branch below.
                System = currentWm.SystemTicks.System;
                Measurement = currentWm.SystemTicks.Measurement;

                // An Octave meter fills the ten ASIC properties. A non-Octave meter with an ACAM
                // ASIC fills the register strings. Any other meter leaves both sets as they were.
                if (currentWm.MeterType == MeterType.Octave)
                {
                    Smark = currentWm.AsicConfigurationSet.Smark;
                    Sspace = currentWm.AsicConfigurationSet.Sspace;
                    Anasample = currentWm.AsicConfigurationSet.Anasample;
                    PWidth = currentWm.AsicConfigurationSet.PulseWidth;
                    LoopC = currentWm.AsicConfigurationSet.LoopC;
                    Ptriglev = currentWm.AsicConfigurationSet.PtrigLevel.Value;
                    Low = currentWm.AsicConfigurationSet.PtrigLevel.Low;
                    High = currentWm.AsicConfigurationSet.PtrigLevel.High;
                    HighSetup = currentWm.AsicConfigurationSet.HighSetupUcv;
                    LowSetup = currentWm.AsicConfigurationSet.LowSetupUcv;
                }
                else if (currentWm.AsicType == AsicType.ACAM)
                {
                    for (int i = 0; i < currentWm.AcamRegisters.ConfigRegisters.Length; i++)
                    {
                        // Registers are shown as lowercase hex. The array is written directly
                        // rather than through the AcamConfigValuesN setters, so no change notice
                        // is raised here; UpdateRegisters sends them afterwards.
                        m_acamConfigValues[i] = HexConverter.ConvertUIntToString(currentWm.AcamRegisters.ConfigRegisters[i], uppercase:false);
                    }

                    for (int i = 0; i < currentWm.AcamRegisters.SystemRegisters.Length; i++)
                    {
                        m_acamSystemValues[i] = HexConverter.ConvertUIntToString(currentWm.AcamRegisters.SystemRegisters[i], uppercase: false);
                    }

                    for (int i = 0; i < currentWm.AcamRegisters.StatusRegisters.Length; i++)
                    {
                        m_acamStatusValues[i] = HexConverter.ConvertUIntToString(currentWm.AcamRegisters.StatusRegisters[i], uppercase: false);
                    }

                    // Notifies the view of all 22 register slots in one go, since the loops above
                    // bypass the properties.
                    UpdateRegisters();
                }

                // Runs last so the Dirty calls made by the property setters above do not mark
                // freshly loaded data as an edit.
                ClearDirty();
            });
        }

        /// <summary>
        /// Adds nothing to the base handling of the data-updated message.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        #region c'tor

        /// <summary>
        /// Display names for the config register slots. The order must match the AcamConfigValuesN
        /// index, and the length, 15, sets the size of m_acamConfigValues.
        /// </summary>
        private string[] m_configNames =
       {
              "Watchdog Disable",
              "Pulse & EEPROM Interface",
              "General Purpose Control",
              "UART Interface",
              "Interrupt & Error handling",
              "Clock- & Power Management",
              "Meas. Rate Generator & Task Sequencer",
              "Temperature Measurement",
              "Ultrasonic Meas. Processing",
              "Ultrasonic Meas. Fire & Receive Control",
              "Ultrasonic Meas. Time of Flight",
              "Ultrasonic Meas. Amplitude Measurement",
              "Trim Parameter 1",
              "Trim Parameter 2",
              "Trim Parameter 3"
       };

        /// <summary>
        /// Display names for the six system register slots, matched by index to AcamSystemValues0
        /// to AcamSystemValues5.
        /// </summary>
        private string[] m_systemNames =
        {
            "Time Of Flight Rate",
            "First Hit Level Up",
            "First Hit Level Down",
            "TOF Start Hit Delay",
            "Executables",
            "Remote Control"
        };

        /// <summary>
        /// The single status register name, matched to AcamStatusValues0.
        /// </summary>
        private string [] m_statusNames =
        {
            "Time Of Flight Cycle Time"
        };

        /// <summary>
        /// The order matters. The name tables, filled by field initializers before this body, size
        /// the value arrays, and the arrays must exist before LoadViewModelData writes into them.
        /// Limits are set before loading and commands after it.
        /// </summary>
        public MeasurementParametersViewModel()
        {
            // The names are copied into observable collections for binding; changing these
            // collections later does not resize the value arrays.
            ConfigNames = new ObservableCollection<string>(m_configNames);
            SystemNames = new ObservableCollection<string>(m_systemNames);
            StatusNames = new ObservableCollection<string>(m_statusNames);

            m_acamConfigValues = new string[m_configNames.Length];
            m_acamSystemValues = new string[m_systemNames.Length];
            m_acamStatusValues = new string[m_statusNames.Length];

            InitLimits();
            LoadViewModelData();
            InitializeCommands();

            // Starts the register editor at address "00" and value "00000000", the X2 and X8
            // formats giving two and eight uppercase hex digits.
            AcamAddressRegister = 0.ToString("X2");
            AcamValueRegister = 0.ToString("X8");
          
        }

        /// <summary>
        /// Sets the bounds exposed through the Limit properties. System and Measurement have both
        /// minimum and maximum at 1, so 1 is the only value inside their range.
        /// </summary>
        private void InitLimits()
        {
            SystemLimit = new Limit<ushort>((ushort)1, (ushort)1, "");
            MeasurementLimit = new Limit<ushort>((ushort)1, (ushort)1, "");
            SmarkLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            // Unlike its neighbours, Sspace has a minimum of 1, not 0; its upper bound is 61439
            // like the other ushort fields.
            SspaceLimit = new Limit<ushort>((ushort)1, (ushort)61439, "");
            AnasampleLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            PWidthLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            PtriglevLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            LowLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            HighLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            LoopCLimit = new Limit<ushort>((ushort)0, (ushort)61439, "");
            // The two setup values use the whole uint range, 0 to 4294967295.
            HighSetupLimit = new Limit<uint>(0u, uint.MaxValue, "");
            LowSetupLimit = new Limit<uint>(0u, uint.MaxValue, "");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every value setter below stores the value, calls Dirty and raises a change notice, with
        /// no equality check. Assigning the same value again still marks the view as changed.
        /// </summary>
        public ushort System
        {
            get { return m_system; }
            set
            {
                m_system = value;
                Dirty();
                RaisePropertyChanged(() => System);
            }
        }

        /// <summary>
        /// Limit setters only raise a change notice; replacing a limit does not mark the view as
        /// changed.
        /// </summary>
        public Limit<ushort> SystemLimit
        {
            get { return m_systemLimit; }
            set
            {
                m_systemLimit = value;
                RaisePropertyChanged(() => SystemLimit);
            }
        }

        public ushort Measurement
        {
            get { return m_measurement; }
            set
            {
                m_measurement = value;
                Dirty();
                RaisePropertyChanged(() => Measurement);
            }
        }

        public Limit<ushort> MeasurementLimit
        {
            get { return m_measurementLimit; }
            set
            {
                m_measurementLimit = value;
                RaisePropertyChanged(() => MeasurementLimit);
            }
        }

        public ushort Smark
        {
            get { return m_smark; }
            set
            {
                m_smark = value;
                Dirty();
                RaisePropertyChanged(() => Smark);
            }
        }

        public Limit<ushort> SmarkLimit
        {
            get { return m_smarkLimit; }
            set
            {
                m_smarkLimit = value;
                RaisePropertyChanged(() => SmarkLimit);
            }
        }

        public ushort Sspace
        {
            get { return m_sspace; }
            set
            {
                m_sspace = value;
                Dirty();
                RaisePropertyChanged(() => Sspace);
            }
        }

        public Limit<ushort> SspaceLimit
        {
            get { return m_sspaceLimit; }
            set
            {
                m_sspaceLimit = value;
                RaisePropertyChanged(() => SspaceLimit);
            }
        }

        public ushort Anasample
        {
            get { return m_anasample; }
            set
            {
                m_anasample = value;
                Dirty();

                RaisePropertyChanged(() => Anasample);
            }
        }

        public Limit<ushort> AnasampleLimit
        {
            get { return m_anasampleLimit; }
            set
            {
                m_anasampleLimit = value;
                RaisePropertyChanged(() => AnasampleLimit);
            }
        }

        public ushort PWidth
        {
            get { return m_pWidth; }
            set
            {
                m_pWidth = value;
                Dirty();

                RaisePropertyChanged(() => PWidth);
            }
        }

        public Limit<ushort> PWidthLimit
        {
            get { return m_pWidthLimit; }
            set
            {
                m_pWidthLimit = value;
                RaisePropertyChanged(() => PWidthLimit);
            }
        }

        public ushort Ptriglev
        {
            get { return m_ptriglev; }
            set
            {
                m_ptriglev = value;
                Dirty();
                RaisePropertyChanged(() => Ptriglev);
            }
        }

        public Limit<ushort> PtriglevLimit
        {
            get { return m_ptriglevLimit; }
            set
            {
                m_ptriglevLimit = value;
                RaisePropertyChanged(() => PtriglevLimit);
            }
        }

        public ushort Low
        {
            get { return m_low; }
            set
            {
                m_low = value;
                Dirty();
                RaisePropertyChanged(() => Low);
            }
        }

        public Limit<ushort> LowLimit
        {
            get { return m_lowLimit; }
            set
            {
                m_lowLimit = value;
                RaisePropertyChanged(() => LowLimit);
            }
        }

        public ushort High
        {
            get { return m_high; }
            set
            {
                m_high = value;
                Dirty();
                RaisePropertyChanged(() => High);
            }
        }

        public Limit<ushort> HighLimit
        {
            get { return m_highLimit; }
            set
            {
                m_highLimit = value;
                RaisePropertyChanged(() => HighLimit);
            }
        }

        public ushort LoopC
        {
            get { return m_loopC; }
            set
            {
                m_loopC = value;
                Dirty();
                RaisePropertyChanged(() => LoopC);
            }
        }

        public Limit<ushort> LoopCLimit
        {
            get { return m_loopCLimit; }
            set
            {
                m_loopCLimit = value;
                RaisePropertyChanged(() => LoopCLimit);
            }
        }

        public uint HighSetup
        {
            get { return m_highSetup; }
            set
            {
                m_highSetup = value;
                Dirty();
                RaisePropertyChanged(() => HighSetup);
            }
        }

        public Limit<uint> HighSetupLimit
        {
            get { return m_highSetupLimit; }
            set
            {
                m_highSetupLimit = value;
                RaisePropertyChanged(() => HighSetupLimit);
            }
        }

        /// <summary>
        /// Stored in m_lowhSetup, the field paired with LowSetupLimit.
        /// </summary>
        public uint LowSetup
        {
            get { return m_lowhSetup; }
            set
            {
                m_lowhSetup = value;
                Dirty();
                RaisePropertyChanged(() => LowSetup);
            }
        }

        public Limit<uint> LowSetupLimit
        {
            get { return m_lowSetupLimit; }
            set
            {
                m_lowSetupLimit = value;
                RaisePropertyChanged(() => LowSetupLimit);
            }
        }

        /// <summary>
        /// Recomputed from the current meter on every read, and no change notice is raised for it
        /// anywhere in this class. Since &amp;&amp; binds tighter than ||, the expression is (not
        /// Sonata and not Allegro) or (Sonata or Allegro, with a DFLOW ASIC). An Octave meter gives
        /// true; a Sonata with an ACAM ASIC gives false.
        /// </summary>
        public bool DFlowVisible
        {
            get
            {
                IWaterMeter currMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return ((currMeter.MeterType != MeterType.Sonata) && (currMeter.MeterType != MeterType.Allegro) // M4 only
                    || ((currMeter.MeterType == MeterType.Sonata) || (currMeter.MeterType == MeterType.Allegro)) && currMeter.AsicType == AsicType.DFLOW);  // or DFlow on Sonata (DFlow and ACAM)
            }
        }

        /// <summary>
        /// True only for a Sonata or Allegro with an ACAM ASIC, so it is never true together with
        /// DFlowVisible. For a Sonata or Allegro whose ASIC is neither DFLOW nor ACAM, both are
        /// false.
        /// </summary>
        public bool AcamVisible
        {
            get
            {
                IWaterMeter currMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                return ((currMeter.MeterType == MeterType.Sonata) || (currMeter.MeterType == MeterType.Allegro)) && currMeter.AsicType == AsicType.ACAM;
            }
        }


        public ObservableCollection<string> ConfigNames { get; set; }

        public ObservableCollection<string> SystemNames { get; set; }

        public ObservableCollection<string> StatusNames { get; set; }

        /// <summary>
        /// Each numbered property is bound to one fixed slot of its array: 0 to 14 for config, 0 to
        /// 5 for system, and 0 for status.
        /// </summary>
        public string AcamConfigValues0
        {
            get { return m_acamConfigValues[0]; }
            set
            {
                m_acamConfigValues[0] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues0);
            }
        }

        public string AcamConfigValues1
        {
            get { return m_acamConfigValues[1]; }
            set
            {
                m_acamConfigValues[1] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues1);
            }
        }

        public string AcamConfigValues2
        {
            get { return m_acamConfigValues[2]; }
            set
            {
                m_acamConfigValues[2] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues2);
            }
        }

        public string AcamConfigValues3
        {
            get { return m_acamConfigValues[3]; }
            set
            {
                m_acamConfigValues[3] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues3);
            }
        }

        public string AcamConfigValues4
        {
            get { return m_acamConfigValues[4]; }
            set
            {
                m_acamConfigValues[4] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues4);
            }
        }

        public string AcamConfigValues5
        {
            get { return m_acamConfigValues[5]; }
            set
            {
                m_acamConfigValues[5] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues5);
            }
        }

        public string AcamConfigValues6
        {
            get { return m_acamConfigValues[6]; }
            set
            {
                m_acamConfigValues[6] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues6);
            }
        }

        public string AcamConfigValues7
        {
            get { return m_acamConfigValues[7]; }
            set
            {
                m_acamConfigValues[7] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues7);
            }
        }

        public string AcamConfigValues8
        {
            get { return m_acamConfigValues[8]; }
            set
            {
                m_acamConfigValues[8] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues8);
            }
        }

        public string AcamConfigValues9
        {
            get { return m_acamConfigValues[9]; }
            set
            {
                m_acamConfigValues[9] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues9);
            }
        }

        public string AcamConfigValues10
        {
            get { return m_acamConfigValues[10]; }
            set
            {
                m_acamConfigValues[10] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues10);
            }
        }

        public string AcamConfigValues11
        {
            get { return m_acamConfigValues[11]; }
            set
            {
                m_acamConfigValues[11] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues11);
            }
        }

        public string AcamConfigValues12
        {
            get { return m_acamConfigValues[12]; }
            set
            {
                m_acamConfigValues[12] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues12);
            }
        }

        public string AcamConfigValues13
        {
            get { return m_acamConfigValues[13]; }
            set
            {
                m_acamConfigValues[13] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues13);
            }
        }

        public string AcamConfigValues14
        {
            get { return m_acamConfigValues[14]; }
            set
            {
                m_acamConfigValues[14] = value;
                Dirty();
                RaisePropertyChanged(() => AcamConfigValues14);
            }
        }

        public string AcamSystemValues0
        {
            get { return m_acamSystemValues[0]; }
            set
            {
                m_acamSystemValues[0] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues0);
            }
        }

        public string AcamSystemValues1
        {
            get { return m_acamSystemValues[1]; }
            set
            {
                m_acamSystemValues[1] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues1);
            }
        }

        public string AcamSystemValues2
        {
            get { return m_acamSystemValues[2]; }
            set
            {
                m_acamSystemValues[2] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues2);
            }
        }

        public string AcamSystemValues3
        {
            get { return m_acamSystemValues[3]; }
            set
            {
                m_acamSystemValues[3] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues3);
            }
        }

        public string AcamSystemValues4
        {
            get { return m_acamSystemValues[4]; }
            set
            {
                m_acamSystemValues[4] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues4);
            }
        }

        public string AcamSystemValues5
        {
            get { return m_acamSystemValues[5]; }
            set
            {
                m_acamSystemValues[5] = value;
                Dirty();
                RaisePropertyChanged(() => AcamSystemValues5);
            }
        }

        public string AcamStatusValues0
        {
            get { return m_acamStatusValues[0]; }
            set
            {
                m_acamStatusValues[0] = value;
                Dirty();
                RaisePropertyChanged(() => AcamStatusValues0);
            }
        }

        /// <summary>
        /// Raises change notices for every register slot without calling Dirty. It is used after
        /// the arrays have been filled directly during loading.
        /// </summary>
        private void UpdateRegisters()
        {
            RaisePropertyChanged(() => AcamConfigValues0);
            RaisePropertyChanged(() => AcamConfigValues1);
            RaisePropertyChanged(() => AcamConfigValues2);
            RaisePropertyChanged(() => AcamConfigValues3);
            RaisePropertyChanged(() => AcamConfigValues4);
            RaisePropertyChanged(() => AcamConfigValues5);
            RaisePropertyChanged(() => AcamConfigValues6);
            RaisePropertyChanged(() => AcamConfigValues7);
            RaisePropertyChanged(() => AcamConfigValues8);
            RaisePropertyChanged(() => AcamConfigValues9);
            RaisePropertyChanged(() => AcamConfigValues10);
            RaisePropertyChanged(() => AcamConfigValues11);
            RaisePropertyChanged(() => AcamConfigValues12);
            RaisePropertyChanged(() => AcamConfigValues13);
            RaisePropertyChanged(() => AcamConfigValues14);

            RaisePropertyChanged(() => AcamSystemValues0);
            RaisePropertyChanged(() => AcamSystemValues1);
            RaisePropertyChanged(() => AcamSystemValues2);
            RaisePropertyChanged(() => AcamSystemValues3);
            RaisePropertyChanged(() => AcamSystemValues4);
            RaisePropertyChanged(() => AcamSystemValues5);

            RaisePropertyChanged(() => AcamStatusValues0);
        }

        /// <summary>
        /// The register editor fields are not part of the saved state: their setters do not call
        /// Dirty, so typing an address or value does not mark the view as changed.
        /// </summary>
        private string m_acamAddressRegister;

        public string AcamAddressRegister
        {
            get { return m_acamAddressRegister; }
            set
            {
                m_acamAddressRegister = value;
                RaisePropertyChanged(() => AcamAddressRegister);
            }
        }

        private string m_acamValueRegister;

        public string AcamValueRegister
        {
            get { return m_acamValueRegister; }
            set
            {
                m_acamValueRegister = value;
                RaisePropertyChanged(() => AcamValueRegister);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The commands are built without a can-execute check, so they stay enabled whatever the
        /// meter type or validation state.
        /// </summary>
        public RelayCommand FhlCalibrationCommand { get; private set; }
        public RelayCommand RegistersGetCommand { get; private set; }
        public RelayCommand RegistersSetCommand { get; private set; }

        private void InitializeCommands()
        {
            FhlCalibrationCommand = new RelayCommand(FhlCalibration);
            RegistersGetCommand = new RelayCommand(RegistersGet);
            RegistersSetCommand = new RelayCommand(RegistersSet);
        }

        /// <summary>
        /// Only broadcasts a request on the default messenger; the calibration view is shown by
        /// whichever handler listens for the message.
        /// </summary>
        private void FhlCalibration()
        {
            Messenger.Default.Send(new ShowAcamCalibrationViewMessage());
        }

        /// <summary>
        /// Reads one ACAM register asynchronously. It refuses and shows an error while the view
        /// model as a whole fails validation, even when the failing field has nothing to do with
        /// registers.
        /// </summary>
        private void RegistersGet()
        {
            if (!IsValid)
            {
                SystemNotification.ShowError(Resources.SaveNotValid);
                return;
            }
            // The address is parsed as a ushort and then cast to byte, which keeps only the low
            // eight bits. For example, "1FF" parses to 511 and becomes address 255. Data is sent
            // as 0 for a read.
            AcamRegister register = new AcamRegister() { Address = (byte)HexConverter.ConvertStringToUShort(AcamAddressRegister), Data = 0 };

            IOCContainer.Get<MeterServiceManager>().GetAcamRegister(register, new GetAcamRegisterCompletionDelegatecs((ResponseStatus pStatus, AcamRegister pRegister) =>
              {
                  // Runs when the meter answers, and shows the read value as lowercase hex in the
                  // value field. A failed read has no register and leaves the field as it was.
                  if (pStatus == ResponseStatus.Success)
                      AcamValueRegister = HexConverter.ConvertUIntToString(pRegister.Data, uppercase:false);
              }), true);
        }

        /// <summary>
        /// Writes one ACAM register from the editor's address and value strings, behind the same
        /// whole-view validation gate as RegistersGet.
        /// </summary>
        private void RegistersSet()
        {
            if (!IsValid)
            {
                SystemNotification.ShowError(Resources.SaveNotValid);
                return;
            }
            // The address gets the same ushort-to-byte narrowing as in RegistersGet; the value is
            // parsed as a full uint.
            AcamRegister register = new AcamRegister() { Address = (byte)HexConverter.ConvertStringToUShort(AcamAddressRegister), Data = HexConverter.ConvertStringToUInt(AcamValueRegister) };

            // No completion callback is passed here, so the value field is not refreshed from the
            // meter after a write.
            IOCContainer.Get<MeterServiceManager>().SetAcamRegister(register, true);
        }
        #endregion

        #region IValidation
        /// <summary>
        /// Delegates to ValidationHelper with MeasurementParametersViewModelValidator, where the
        /// rules for this view model are defined.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<MeasurementParametersViewModelValidator, MeasurementParametersViewModel>(this);
        }
        #endregion
    }
}
