/*
 * Copies the current water meter's permission grid into bindable boolean properties and writes
 * those properties back to the meter. The grid is SecurityConfiguration.SecurityTable, keyed by a
 * Tuple of SecLevel and SecurityModule. User, Distributor and Administrator each use eleven
 * modules, and Supervisor uses those eleven plus SecuritySettings, for 45 entries in all.
 * LoadViewModelData copies every entry into its property on the UI thread and then clears the
 * dirty flag. SaveChanges copies every property back into the table and calls SetSecuritySettings,
 * but only when IsValid holds. A WaterMeterDataUpdatedMessage reloads every property, so any
 * incoming update replaces edits that have not been saved.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using FluentValidation.Results;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.OctaveService;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// In each override of RevertChanges, SaveChanges and LoadViewModelData, the base class's
    /// version runs before this class's own work. Every settable property calls Dirty and then
    /// raises a change notification.
    /// </summary>
    public sealed class SecuritySettingsViewModel : ContentViewModelBase
    {
        #region Member Variables

        /// <summary>
        /// Backing fields for the User row of the grid, one per module. In this class they are
        /// written only through their properties, so every change also reaches Dirty.
        /// </summary>
        bool m_userMeterSize;
        bool m_userCalibration;
        bool m_userLogAlarm;
        bool m_userLockingLocks;
        bool m_userQMinMax;
        bool m_userAccumulation;
        bool m_userUnits;
        bool m_userDatTime;
        bool m_userAlarms;
        bool m_userDisplay;
        bool m_userOutputModules;

        /// <summary>
        /// Backing fields for the Distributor row, with the same eleven modules in the same order
        /// as the User row. DatTime stands for the DateTime module and Accumulation for the
        /// Accumulator module.
        /// </summary>
        bool m_distMeterSize;
        bool m_distCalibration;
        bool m_distLogAlarm;
        bool m_distLockingLocks;
        bool m_distQMinMax;
        bool m_distAccumulation;
        bool m_distUnits;
        bool m_distDatTime;
        bool m_distAlarms;
        bool m_distDisplay;
        bool m_distOutputModules;

        /// <summary>
        /// Backing fields for the Administrator row, again the same eleven modules in the same
        /// order.
        /// </summary>
        bool m_adminMeterSize;
        bool m_adminCalibration;
        bool m_adminLogAlarm;
        bool m_adminLockingLocks;
        bool m_adminQMinMax;
        bool m_adminAccumulation;
        bool m_adminUnits;
        bool m_adminDatTime;
        bool m_adminAlarms;
        bool m_adminDisplay;
        bool m_adminOutputModules;


        /// <summary>
        /// Backing fields for the Supervisor row. This row has a twelfth entry that no other level
        /// carries in the mappings below.
        /// </summary>
        bool m_superMeterSize;
        bool m_superCalibration;
        bool m_superLogAlarm;
        bool m_superLockingLocks;
        bool m_superQMinMax;
        bool m_superAccumulation;
        bool m_superUnits;
        bool m_superDatTime;
        bool m_superAlarms;
        bool m_superDisplay;
        bool m_superOutputModules;
        /// <summary>
        /// This field has no User, Distributor or Administrator counterpart. It maps to the
        /// (Supervisor, SecuritySettings) key.
        /// </summary>
        bool m_superSecuritySettings;

        /// <summary>
        /// Password text for the Distributor, Administrator and User levels, exposed through the
        /// password properties. No Supervisor password field is kept.
        /// </summary>
        string m_distributorPassword;
        string m_adminPassword;
        string m_userPassword;

        #endregion


        #region Properties

        /// <summary>
        /// Identifies this page as the security settings content view. The value is fixed and does
        /// not depend on the meter's state.
        /// </summary>
        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.SecuritySettings;
            }
        }

        /// <summary>
        /// The title comes from the resource file, so it follows the resource culture in use.
        /// </summary>
        public override string HeaderTitle
        {
            get { return Properties.Resources.SecuritySettings; }
        }

        /// <summary>
        /// A relative path string. WPF resolves it where the header binds it, not here.
        /// </summary>
        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        #endregion

        #region ContentViewModelBase Methods

        /// <summary>
        /// Runs the base revert and then asks the meter service for the security settings again.
        /// The bound properties change only when LoadViewModelData next runs, for example when a
        /// WaterMeterDataUpdatedMessage arrives.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();

            // The service manager is taken from the container on each call rather than kept in a
            // field.
            MeterServiceManager meterServiceManager =
                IOCContainer.Get<MeterServiceManager>();

            meterServiceManager.GetSecuritySettings(null, true);
        }

        /// <summary>
        /// Runs the base save first. Then, only if IsValid is true, it writes all 45 properties
        /// into the current meter's table and calls SetSecuritySettings. When IsValid is false,
        /// nothing is written and this method raises no error.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();
            
            // The whole write sits behind this one check, so an invalid page changes none of the
            // table entries.
            if (IsValid)
            {
                MeterServiceManager meterServiceManager =
                    IOCContainer.Get<MeterServiceManager>();

                // The target is whichever meter is current when the save runs. If that differs
                // from the meter read in LoadViewModelData, these values land on the new meter.
                IWaterMeter waterMeter = 
                    meterServiceManager.GetCurrentWaterMeter();


                // Each key is a new Tuple. Tuple equality and hash codes depend on the component
                // values, so a new instance finds the same entry as an equal stored key. This
                // block makes the eleven User writes.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.MeterSize)] = UserMeterSize;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Calibration)] = UserCalibration;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.LogAlarm)] = UserLogAlarm;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.LockingLocks)] = UserLockingLocks;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.QMinMax)] = UserQMinMax;
                // UserAccumulation is stored under SecurityModule.Accumulator. The same pairing
                // holds for every level below.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Accumulator)] = UserAccumulation;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Units)] = UserUnits;
                // UserDatTime is stored under SecurityModule.DateTime, and each other row pairs
                // its DatTime property the same way.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.DateTime)] = UserDatTime;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Alarms)] = UserAlarms;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Display)] = UserDisplay;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.OutputModules)] = UserOutputModules;

                // The Distributor row writes the same eleven modules in the same order as the User
                // row.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.MeterSize)] = DistMeterSize;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Calibration)] = DistCalibration;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.LogAlarm)] = DistLogAlarm;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.LockingLocks)] = DistLockingLocks;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.QMinMax)] = DistQMinMax;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Accumulator)] = DistAccumulation;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Units)] = DistUnits;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.DateTime)] = DistDatTime;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Alarms)] = DistAlarms;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Display)] = DistDisplay;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.OutputModules)] = DistOutputModules;

                // The Administrator row follows the same eleven-entry pattern.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.MeterSize)] = AdminMeterSize;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Calibration)] = AdminCalibration;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.LogAlarm)] = AdminLogAlarm;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.LockingLocks)] = AdminLockingLocks;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.QMinMax)] = AdminQMinMax;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Accumulator)] = AdminAccumulation;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Units)] = AdminUnits;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.DateTime)] = AdminDatTime;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Alarms)] = AdminAlarms;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Display)] = AdminDisplay;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.OutputModules)] = AdminOutputModules;

                // The Supervisor row writes eleven shared modules and then its extra entry.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.MeterSize)] = SuperMeterSize;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Calibration)] = SuperCalibration;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.LogAlarm)] = SuperLogAlarm;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.LockingLocks)] = SuperLockingLocks;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.QMinMax)] = SuperQMinMax;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Accumulator)] = SuperAccumulation;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Units)] = SuperUnits;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.DateTime)] = SuperDatTime;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Alarms)] = SuperAlarms;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Display)] = SuperDisplay;
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.OutputModules)] = SuperOutputModules;
                // This entry exists only at the Supervisor level. It is the forty-fifth write.
                waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.SecuritySettings)] = SuperSecuritySettings;

                // Called only after all 45 entries are assigned, so the meter object holds the
                // whole grid when the service runs.
                meterServiceManager.SetSecuritySettings(null, true);
            }
        }

        /// <summary>
        /// Reads the current meter's table into all 45 properties. It runs from the constructor and
        /// again after every WaterMeterDataUpdatedMessage.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // CheckBeginInvokeOnUI runs the lambda at once on the UI thread and otherwise queues
            // it on the dispatcher. Called from a background thread, this method can therefore
            // return before any property changes. Either way, the setters and their notifications
            // run on the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {

                MeterServiceManager meterServiceManager =
                    IOCContainer.Get<MeterServiceManager>();

                // The meter is looked up inside the lambda, so a queued run reads the meter that
                // is current when it executes, not the one current when it was queued.
                IWaterMeter waterMeter = meterServiceManager.GetCurrentWaterMeter();

                // Each setter calls Dirty, so after these assignments the page looks modified
                // until ClearDirty runs below.
                UserMeterSize = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.MeterSize)];
                UserCalibration = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Calibration)];
                UserLogAlarm = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.LogAlarm)];
                UserLockingLocks = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.LockingLocks)];
                UserQMinMax = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.QMinMax)];
                // In every row the Accumulator module feeds the Accumulation property and the
                // DateTime module feeds DatTime.
                UserAccumulation = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Accumulator)];
                UserUnits = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Units)];
                UserDatTime = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.DateTime)];
                UserAlarms = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Alarms)];
                UserDisplay = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.Display)];
                UserOutputModules = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.User, SecurityModule.OutputModules)];

                // The Distributor row reads the same modules in the same order as the User row.
                DistMeterSize = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.MeterSize)];
                DistCalibration = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Calibration)];
                DistLogAlarm = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.LogAlarm)];
                DistLockingLocks = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.LockingLocks)];
                DistQMinMax = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.QMinMax)];
                DistAccumulation = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Accumulator)];
                DistUnits = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Units)];
                DistDatTime = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.DateTime)];
                DistAlarms = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Alarms)];
                DistDisplay = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.Display)];
                DistOutputModules = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Distributor, SecurityModule.OutputModules)];


                // The Administrator row reads the same eleven keys with its own level.
                AdminMeterSize = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.MeterSize)];
                AdminCalibration = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Calibration)];
                AdminLogAlarm = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.LogAlarm)];
                AdminLockingLocks = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.LockingLocks)];
                AdminQMinMax = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.QMinMax)];
                AdminAccumulation = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Accumulator)];
                AdminUnits = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Units)];
                AdminDatTime = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.DateTime)];
                AdminAlarms = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Alarms)];
                AdminDisplay = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.Display)];
                AdminOutputModules = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Administrator, SecurityModule.OutputModules)];


                // The Supervisor row reads the eleven shared modules first.
                SuperMeterSize = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.MeterSize)];
                SuperCalibration = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Calibration)];
                SuperLogAlarm = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.LogAlarm)];
                SuperLockingLocks = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.LockingLocks)];
                SuperQMinMax = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.QMinMax)];
                SuperAccumulation = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Accumulator)];
                SuperUnits = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Units)];
                SuperDatTime = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.DateTime)];
                SuperAlarms = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Alarms)];
                SuperDisplay = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.Display)];
                SuperOutputModules = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.OutputModules)];
                // Read last in the row. Neither the User, Distributor nor Administrator rows read
                // this module.
                SuperSecuritySettings = waterMeter.SecurityConfiguration.SecurityTable[new System.Tuple<SecLevel, SecurityModule>(SecLevel.Supervisor, SecurityModule.SecuritySettings)];

                // This call must stay after the last assignment. If it moved earlier, the
                // remaining setters would call Dirty again and a freshly loaded page would count
                // as having unsaved changes.
                ClearDirty();

            });
        }
        #endregion

        #region Message Bus Methods

        /// <summary>
        /// After the base handler runs, any meter data update triggers a full reload of the grid.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);

            // Loading overwrites all 45 properties and then clears the dirty flag, so edits not
            // yet saved are lost when this message arrives.
            LoadViewModelData();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter calls Dirty and raises PropertyChanged on every assignment, even when the new
        /// value equals the old one.
        /// </summary>
        public string UserPassword
        {
            get { return m_userPassword; }
            set
            {
                m_userPassword = value;
                Dirty();
                RaisePropertyChanged<string>(() => UserPassword);
            }
        }

        /// <summary>
        /// Holds the Administrator level password text and is backed by m_adminPassword. It uses
        /// the same setter pattern.
        /// </summary>
        public string AdministratorPassword
        {
            get { return m_adminPassword; }
            set
            {
                m_adminPassword = value;
                Dirty();
                RaisePropertyChanged<string>(() => AdministratorPassword);
            }
        }

        /// <summary>
        /// Holds the Distributor level password text and uses the same setter pattern.
        /// </summary>
        public string DistributorPassword
        {
            get { return m_distributorPassword; }
            set
            {
                m_distributorPassword = value;
                Dirty();
                RaisePropertyChanged<string>(() => DistributorPassword);
            }
        }


        /// <summary>
        /// Bound to the (User, MeterSize) entry. Passing an expression lambda lets MvvmLight read
        /// the property name from the expression, so renaming the property keeps the notification
        /// correct.
        /// </summary>
        public bool UserMeterSize
        {
            get { return m_userMeterSize; }
            set
            {
                m_userMeterSize = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserMeterSize);
            }
        }

        /// <summary>
        /// Bound to the (User, Calibration) entry. Setting it marks the page dirty.
        /// </summary>
        public bool UserCalibration
        {
            get { return m_userCalibration; }
            set
            {
                m_userCalibration = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserCalibration);
            }
        }

        /// <summary>
        /// Bound to the (User, LogAlarm) entry.
        /// </summary>
        public bool UserLogAlarm
        {
            get { return m_userLogAlarm; }
            set
            {
                m_userLogAlarm = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserLogAlarm);
            }
        }

        /// <summary>
        /// Bound to the (User, LockingLocks) entry.
        /// </summary>
        public bool UserLockingLocks
        {
            get { return m_userLockingLocks; }
            set
            {
                m_userLockingLocks = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserLockingLocks);
            }
        }

        /// <summary>
        /// Bound to the (User, QMinMax) entry.
        /// </summary>
        public bool UserQMinMax
        {
            get { return m_userQMinMax; }
            set
            {
                m_userQMinMax = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserQMinMax);
            }
        }

        /// <summary>
        /// Bound to the (User, Accumulator) entry. The property name and the module name differ.
        /// </summary>
        public bool UserAccumulation
        {
            get { return m_userAccumulation; }
            set
            {
                m_userAccumulation = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserAccumulation);
            }
        }

        /// <summary>
        /// Bound to the (User, Units) entry.
        /// </summary>
        public bool UserUnits
        {
            get { return m_userUnits; }
            set
            {
                m_userUnits = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserUnits);
            }
        }

        /// <summary>
        /// Bound to the (User, DateTime) entry.
        /// </summary>
        public bool UserDatTime
        {
            get { return m_userDatTime; }
            set
            {
                m_userDatTime = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserDatTime);
            }
        }

        /// <summary>
        /// Bound to the (User, Alarms) entry.
        /// </summary>
        public bool UserAlarms
        {
            get { return m_userAlarms; }
            set
            {
                m_userAlarms = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserAlarms);
            }
        }

        /// <summary>
        /// Bound to the (User, Display) entry.
        /// </summary>
        public bool UserDisplay
        {
            get { return m_userDisplay; }
            set
            {
                m_userDisplay = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserDisplay);
            }
        }

        /// <summary>
        /// Bound to the (User, OutputModules) entry, the last in the User row.
        /// </summary>
        public bool UserOutputModules
        {
            get { return m_userOutputModules; }
            set
            {
                m_userOutputModules = value;
                Dirty();
                RaisePropertyChanged<bool>(() => UserOutputModules);
            }
        }


        /// <summary>
        /// Bound to the (Distributor, MeterSize) entry. Every Dist property uses the
        /// SecLevel.Distributor key.
        /// </summary>
        public bool DistMeterSize
        {
            get { return m_distMeterSize; }
            set
            {
                m_distMeterSize = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistMeterSize);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, Calibration) entry.
        /// </summary>
        public bool DistCalibration
        {
            get { return m_distCalibration; }
            set
            {
                m_distCalibration = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistCalibration);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, LogAlarm) entry.
        /// </summary>
        public bool DistLogAlarm
        {
            get { return m_distLogAlarm; }
            set
            {
                m_distLogAlarm = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistLogAlarm);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, LockingLocks) entry.
        /// </summary>
        public bool DistLockingLocks
        {
            get { return m_distLockingLocks; }
            set
            {
                m_distLockingLocks = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistLockingLocks);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, QMinMax) entry.
        /// </summary>
        public bool DistQMinMax
        {
            get { return m_distQMinMax; }
            set
            {
                m_distQMinMax = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistQMinMax);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, Accumulator) entry.
        /// </summary>
        public bool DistAccumulation
        {
            get { return m_distAccumulation; }
            set
            {
                m_distAccumulation = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistAccumulation);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, Units) entry.
        /// </summary>
        public bool DistUnits
        {
            get { return m_distUnits; }
            set
            {
                m_distUnits = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistUnits);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, DateTime) entry.
        /// </summary>
        public bool DistDatTime
        {
            get { return m_distDatTime; }
            set
            {
                m_distDatTime = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistDatTime);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, Alarms) entry.
        /// </summary>
        public bool DistAlarms
        {
            get { return m_distAlarms; }
            set
            {
                m_distAlarms = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistAlarms);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, Display) entry.
        /// </summary>
        public bool DistDisplay
        {
            get { return m_distDisplay; }
            set
            {
                m_distDisplay = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistDisplay);
            }
        }

        /// <summary>
        /// Bound to the (Distributor, OutputModules) entry.
        /// </summary>
        public bool DistOutputModules
        {
            get { return m_distOutputModules; }
            set
            {
                m_distOutputModules = value;
                Dirty();
                RaisePropertyChanged<bool>(() => DistOutputModules);
            }
        }


        /// <summary>
        /// Bound to the (Administrator, MeterSize) entry. Every Admin property uses the
        /// SecLevel.Administrator key.
        /// </summary>
        public bool AdminMeterSize
        {
            get { return m_adminMeterSize; }
            set
            {
                m_adminMeterSize = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminMeterSize);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, Calibration) entry.
        /// </summary>
        public bool AdminCalibration
        {
            get { return m_adminCalibration; }
            set
            {
                m_adminCalibration = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminCalibration);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, LogAlarm) entry.
        /// </summary>
        public bool AdminLogAlarm
        {
            get { return m_adminLogAlarm; }
            set
            {
                m_adminLogAlarm = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminLogAlarm);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, LockingLocks) entry.
        /// </summary>
        public bool AdminLockingLocks
        {
            get { return m_adminLockingLocks; }
            set
            {
                m_adminLockingLocks = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminLockingLocks);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, QMinMax) entry.
        /// </summary>
        public bool AdminQMinMax
        {
            get { return m_adminQMinMax; }
            set
            {
                m_adminQMinMax = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminQMinMax);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, Accumulator) entry.
        /// </summary>
        public bool AdminAccumulation
        {
            get { return m_adminAccumulation; }
            set
            {
                m_adminAccumulation = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminAccumulation);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, Units) entry.
        /// </summary>
        public bool AdminUnits
        {
            get { return m_adminUnits; }
            set
            {
                m_adminUnits = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminUnits);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, DateTime) entry.
        /// </summary>
        public bool AdminDatTime
        {
            get { return m_adminDatTime; }
            set
            {
                m_adminDatTime = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminDatTime);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, Alarms) entry.
        /// </summary>
        public bool AdminAlarms
        {
            get { return m_adminAlarms; }
            set
            {
                m_adminAlarms = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminAlarms);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, Display) entry.
        /// </summary>
        public bool AdminDisplay
        {
            get { return m_adminDisplay; }
            set
            {
                m_adminDisplay = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminDisplay);
            }
        }

        /// <summary>
        /// Bound to the (Administrator, OutputModules) entry.
        /// </summary>
        public bool AdminOutputModules
        {
            get { return m_adminOutputModules; }
            set
            {
                m_adminOutputModules = value;
                Dirty();
                RaisePropertyChanged<bool>(() => AdminOutputModules);
            }
        }

        
        /// <summary>
        /// Bound to the (Supervisor, MeterSize) entry. Every Super property uses the
        /// SecLevel.Supervisor key.
        /// </summary>
        public bool SuperMeterSize
        {
            get { return m_superMeterSize; }
            set
            {
                m_superMeterSize = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperMeterSize);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, Calibration) entry.
        /// </summary>
        public bool SuperCalibration
        {
            get { return m_superCalibration; }
            set
            {
                m_superCalibration = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperCalibration);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, LogAlarm) entry.
        /// </summary>
        public bool SuperLogAlarm
        {
            get { return m_superLogAlarm; }
            set
            {
                m_superLogAlarm = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperLogAlarm);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, LockingLocks) entry.
        /// </summary>
        public bool SuperLockingLocks
        {
            get { return m_superLockingLocks; }
            set
            {
                m_superLockingLocks = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperLockingLocks);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, QMinMax) entry.
        /// </summary>
        public bool SuperQMinMax
        {
            get { return m_superQMinMax; }
            set
            {
                m_superQMinMax = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperQMinMax);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, Accumulator) entry.
        /// </summary>
        public bool SuperAccumulation
        {
            get { return m_superAccumulation; }
            set
            {
                m_superAccumulation = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperAccumulation);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, Units) entry.
        /// </summary>
        public bool SuperUnits
        {
            get { return m_superUnits; }
            set
            {
                m_superUnits = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperUnits);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, DateTime) entry.
        /// </summary>
        public bool SuperDatTime
        {
            get { return m_superDatTime; }
            set
            {
                m_superDatTime = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperDatTime);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, Alarms) entry.
        /// </summary>
        public bool SuperAlarms
        {
            get { return m_superAlarms; }
            set
            {
                m_superAlarms = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperAlarms);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, Display) entry.
        /// </summary>
        public bool SuperDisplay
        {
            get { return m_superDisplay; }
            set
            {
                m_superDisplay = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperDisplay);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, OutputModules) entry.
        /// </summary>
        public bool SuperOutputModules
        {
            get { return m_superOutputModules; }
            set
            {
                m_superOutputModules = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperOutputModules);
            }
        }

        /// <summary>
        /// Bound to the (Supervisor, SecuritySettings) entry, the only grid property without a
        /// counterpart at the other levels.
        /// </summary>
        public bool SuperSecuritySettings
        {
            get { return m_superSecuritySettings; }
            set
            {
                m_superSecuritySettings = value;
                Dirty();
                RaisePropertyChanged<bool>(() => SuperSecuritySettings);
            }
        }

        /// <summary>
        /// True only when the current meter's security level is Supervisor. It is worked out again
        /// on each read, and nothing in this class raises PropertyChanged for it. A bound view
        /// therefore sees a change in level only when it reads the property again.
        /// </summary>
        public bool SecurityLevelsVisible
        {
            // Goes through the container and the current meter on every read rather than using a
            // cached value.
            get { return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityLevel.Level == SecLevel.Supervisor; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Loading during construction means MeterServiceManager must already be registered in the
        /// container when this page is created.
        /// </summary>
        public SecuritySettingsViewModel()
        {
            InitializeViewModel();

            // Loading here calls Dirty for each property and then ClearDirty, so when the load
            // runs synchronously a new page starts without pending changes.
            LoadViewModelData();
        }

        private void InitializeViewModel()
        {

        }
        #endregion

        #region Validation
        #region ValidateSelf

        /// <summary>
        /// Returns the result of running SecuritySettingsViewModelValidator on this instance
        /// through ValidationHelper. The rules themselves live in that validator, not in this
        /// class.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<SecuritySettingsViewModelValidator, SecuritySettingsViewModel>(this);
        }
        #endregion
        #endregion
    }
}
