/*
 * Shows and edits the current meter's identity fields, firmware details, pipe geometry and pipe
 * standard type. Many getters fetch the current meter from the service manager on every read; a
 * Distributor user level hides the edit controls and the pipe section and disables the ID fields.
 * Other fields depend on SecurityLevelToIsEnabledConverter or MeterFieldSupportManager. Loading
 * copies values in on the UI thread and then clears the dirty flag. Saving writes three groups
 * back into the meter, device ID, geometry and, for Octave-type meters only, pipe standard. It
 * passes one changed-flag per group to SetMeterInfo.
 */
using GalaSoft.MvvmLight.Threading;
using WaterMeter.Validation.Limits;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic;
using FluentValidation.Results;
using Octave.WaterMeter.Security;
using Octave.UI.IOC;
using Octave.UI.Converters;
using Octave.UI.Properties;
using Octave.UI.OctaveService.MeterDataFields;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class MeterInfoViewModel : ContentViewModelBase
    {
        #region Properties
        public override ContentViewType ViewType => ContentViewType.MeterInfo;

        public override string HeaderTitle => Resources.MeterInfo;
        public override string HeaderImage => "../Images/BtnIcons58X50/info_icon.png";

        /// <summary>
        /// The meter is looked up on each read, so the result follows whichever meter is current at
        /// that moment.
        /// </summary>
        public override bool ShowEditControls
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return waterMeter.SecurityManager.UserLevel != UserLevel.Distributor;
            }
        }

        private string m_meterID;
        public string MeterID
        {
            get { return m_meterID; }
            set { m_meterID = value; Dirty(); RaisePropertyChanged(() => MeterID); }
        }

        private string m_hardwareID;
        public string HardwareID
        {
            get { return m_hardwareID; }
            set { m_hardwareID = value; Dirty(); RaisePropertyChanged(() => HardwareID); }
        }

        /// <summary>
        /// The calibration date is kept as an unsigned integer, and CalibrationDateLimit allows its
        /// full range.
        /// </summary>
        private uint m_calibrationDate;
        public uint CalibrationDate
        {
            get { return m_calibrationDate; }
            set { m_calibrationDate = value; Dirty(); RaisePropertyChanged(() => CalibrationDate); }
        }

        private Limit<uint> m_calibrationDateLimit;
        public Limit<uint> CalibrationDateLimit
        {
            get { return m_calibrationDateLimit; }
            set { m_calibrationDateLimit = value; RaisePropertyChanged(() => CalibrationDateLimit); }
        }

        private string m_version;
        public string Version
        {
            get { return m_version; }
            // This setter doesn't call Dirty, so assigning Version alone doesn't mark the view as
            // edited.
            set { m_version = value; RaisePropertyChanged(() => Version); }
        }

        private string m_asicVersion;
        public string AsicVersion
        {
            get { return m_asicVersion; }
            set { m_asicVersion = value; Dirty(); RaisePropertyChanged(() => AsicVersion); }
        }

        private uint m_checksum;
        public uint Checksum
        {
            get { return m_checksum; }
            set { m_checksum = value; Dirty(); RaisePropertyChanged(() => Checksum); }
        }

        private string m_compDate;
        public string CompDate
        {
            get { return m_compDate; }
            set { m_compDate = value; Dirty(); RaisePropertyChanged(() => CompDate); }
        }

        private double m_pipeLength;
        public double PipeLength
        {
            get { return m_pipeLength; }
            set { m_pipeLength = value; Dirty(); RaisePropertyChanged(() => PipeLength); }
        }
        private Limit<double> m_pipeLengthLimit;
        public Limit<double> PipeLengthLimit
        {
            get { return m_pipeLengthLimit; }
            set { m_pipeLengthLimit = value; RaisePropertyChanged(() => PipeLengthLimit); }
        }

        private double m_pipeDiameter;
        public double PipeDiameter
        {
            get { return m_pipeDiameter; }
            set { m_pipeDiameter = value; Dirty(); RaisePropertyChanged(() => PipeDiameter); }
        }
        private Limit<double> m_pipeDiameterLimit;
        public Limit<double> PipeDiameterLimit
        {
            get { return m_pipeDiameterLimit; }
            set { m_pipeDiameterLimit = value; RaisePropertyChanged(() => PipeDiameterLimit); }
        }

        private string m_pipeStandardType;
        public string PipeStandardType
        {
            get { return m_pipeStandardType; }
            set { m_pipeStandardType = value; Dirty(); RaisePropertyChanged(() => PipeStandardType); }
        }

        /// <summary>
        /// Uses the same Distributor test as ShowEditControls.
        /// </summary>
        public bool PipeVisible => IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Distributor;

        /// <summary>
        /// Shown only when MeterFieldSupportManager reports the PipeStandardType field as
        /// supported.
        /// </summary>
        public bool PipeStandardVisible => MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PipeStandardType);

        public bool MeterIDEnabled
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // Both conditions must hold: the converter must enable the field for MeterID, and
                // the user must not be a Distributor. The three getters below follow the same
                // pattern for their own fields.
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.MeterID) && waterMeter.SecurityManager.UserLevel != UserLevel.Distributor;
            }
        }

        public bool CalibrationDateEnabled
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.CalibrationDate) && waterMeter.SecurityManager.UserLevel != UserLevel.Distributor;
            }
        }

        public bool HardwareIDEnabled
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.HardwareID) && waterMeter.SecurityManager.UserLevel != UserLevel.Distributor;
            }
        }

        public bool PipeStandardTypeEnabled
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.PipeStandardType) && waterMeter.SecurityManager.UserLevel != UserLevel.Distributor;
            }
        }

        #endregion

        #region Ctor
        public MeterInfoViewModel()
        {
            #region Limits Init
            // The limits are fixed values and are set before LoadViewModelData queues the value
            // assignments.
            InitLimits();
            #endregion

            LoadViewModelData();
        }

        private void InitLimits()
        {
            // Zero to uint.MaxValue accepts any stored calibration date value.
            CalibrationDateLimit = new Limit<uint>(0, uint.MaxValue, "");
            // Length and diameter share the same 1 to 350 range.
            PipeLengthLimit = new Limit<double>(1, 350, "");
            PipeDiameterLimit = new Limit<double>(1, 350, "");
        }
        #endregion

        #region Methods
        public override void RevertChanges()
        {
            base.RevertChanges();
            IOCContainer.Get<MeterServiceManager>().GetMeterInfo(null, true);
        }

        public override void SaveChanges()
        {
            base.SaveChanges();
            // Nothing is written to the meter unless validation passes; base.SaveChanges runs
            // either way.
            if (IsValid)
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // settings
                DeviceID oldDeviceID = new DeviceID(waterMeter.DeviceID);
                waterMeter.DeviceID.FirstMeterID = MeterID;
                waterMeter.DeviceID.PcbID = HardwareID;
                waterMeter.DeviceID.CalibrationDate = CalibrationDate;
                bool isDeviceIDChanged = DeviceID.NotEquals(waterMeter.DeviceID, oldDeviceID);

                // pipe
                Geometry oldGeometry = new Geometry(waterMeter.Geometry);
                waterMeter.Geometry.Length = PipeLength;
                waterMeter.Geometry.Diameter = PipeDiameter;
                bool isGeometryChanged = Geometry.NotEquals(waterMeter.Geometry, oldGeometry);

                bool isPipeStandardTypeChanged = false;
                // Only Octave-type meters carry a pipe standard. For any other type the flag stays
                // false and PipeStandard is left untouched.
                if(waterMeter.MeterType == MeterType.Octave)
                {
                    PipeStandard oldPipeStandard = new PipeStandard(waterMeter.PipeStandard);
                    waterMeter.PipeStandard.Type = PipeStandardType;
                    isPipeStandardTypeChanged = PipeStandard.NotEquals(waterMeter.PipeStandard, oldPipeStandard);
                }

                // Called whenever the view is valid, even when all three flags are false. The
                // flags report which groups differ from their earlier values.
                IOCContainer.Get<MeterServiceManager>().SetMeterInfo(isDeviceIDChanged, isGeometryChanged, isPipeStandardTypeChanged, true);
            }
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // CheckBeginInvokeOnUI runs the body immediately when already on the UI thread;
            // otherwise it queues the body to run there later.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                MeterID = waterMeter.DeviceID.FirstMeterID;
                HardwareID = waterMeter.DeviceID.PcbID;
                CalibrationDate = waterMeter.DeviceID.CalibrationDate;

                // Version and AsicVersion are stored as strings made with ToString. Checksum and
                // CompDate are copied as they are.
                Version = waterMeter.FWSoftwareVersion.Device.ToString();
                AsicVersion = waterMeter.AsicVersion.ToString();
                Checksum = waterMeter.FWSoftwareVersion.Checksum;
                CompDate = waterMeter.FWSoftwareVersion.CompilationDate;

                PipeLength = waterMeter.Geometry.Length;
                PipeDiameter = waterMeter.Geometry.Diameter;

                // For non-Octave meters PipeStandardType keeps its previous value, which is null
                // on first load.
                if(waterMeter.MeterType == MeterType.Octave)
                    PipeStandardType = waterMeter.PipeStandard.Type;

                // Resets the dirty flag raised by the assignments above, so a plain load leaves
                // nothing marked as unsaved.
                ClearDirty();
            });
        }
        #endregion

        #region Validation
        public override ValidationResult SelfValidate()
        {
            // Validation rules live in MeterInfoViewModelValidator, applied to this instance.
            return ValidationHelper.Validate<MeterInfoViewModelValidator, MeterInfoViewModel>(this);
        }
        #endregion

        #region Messages
        /// <summary>
        /// Adds nothing of its own and passes the message straight to the base handler.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }
        #endregion
    }
}
