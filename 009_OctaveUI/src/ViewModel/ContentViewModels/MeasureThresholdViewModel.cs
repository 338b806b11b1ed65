/*
 * Edits the current meter's high, low and reverse flow thresholds in the display's flow units.
 * Loading runs on the UI thread: it reads the meter from the service manager, builds the allowed
 * ranges from a 10000 m³/h ceiling converted to display units, copies the thresholds in, and then
 * clears the dirty flag that those assignments raised. Saving writes the values into the meter's
 * FlowLimit only when the view is valid. It calls SetMeasureThreshold only if a value differs from
 * the snapshot taken before the writes.
 */
using GalaSoft.MvvmLight.Threading;
using WaterMeter.Validation.Limits;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using FluentValidation.Results;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic;
using Octave.UI.IOC;
using Octave.UI.Converters;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.UI.Properties;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class MeasureThresholdViewModel : ContentViewModelBase
    {
        #region Properties
        public override ContentViewType ViewType => ContentViewType.MeasureThreshold;
        public override string HeaderTitle => Resources.MeasureThreshold;
        public override string HeaderImage => "../Images/BtnIcons58X50/measure_icon.png";

        private double m_high;
        public double High
        {
            get { return m_high; }
            set { m_high = value; Dirty(); RaisePropertyChanged(() => High); }
        }

        private Limit<double> m_highLimit;
        public Limit<double> HighLimit
        {
            get { return m_highLimit; }
            set { m_highLimit = value; RaisePropertyChanged(() => HighLimit); }
        }

        private double m_low;
        public double Low
        {
            get { return m_low; }
            set { m_low = value; Dirty(); RaisePropertyChanged(() => Low); }
        }

        private Limit<double> m_lowLimit;
        public Limit<double> LowLimit
        {
            get { return m_lowLimit; }
            set { m_lowLimit = value; RaisePropertyChanged(() => LowLimit); }
        }

        private double m_reverse;
        public double Reverse
        {
            get { return m_reverse; }
            set { m_reverse = value; Dirty(); RaisePropertyChanged(() => Reverse); }
        }

        private Limit<double> m_reverseLimit;
        public Limit<double> ReverseLimit
        {
            get { return m_reverseLimit; }
            set { m_reverseLimit = value; RaisePropertyChanged(() => ReverseLimit); }
        }

        private string m_units;
        public string Units
        {
            get { return m_units; }
            set { m_units = value; RaisePropertyChanged(() => Units); }
        }

        /// <summary>
        /// Four-decimal fixed format, shared by all three limits and by the rounding of the
        /// converted ceiling below.
        /// </summary>
        public string ValuesFormat => "F4";
        #endregion

        #region Ctor
        /// <summary>
        /// Loads at construction, so the limits and values are ready before the view binds to them.
        /// </summary>
        public MeasureThresholdViewModel()
        {
            LoadViewModelData();
        }
        #endregion

        #region Methods
        public override void RevertChanges()
        {
            base.RevertChanges();
            IOCContainer.Get<MeterServiceManager>().GetMeasureThreshold(null, true);
        }

        public override void SaveChanges()
        {
            base.SaveChanges();
            // base.SaveChanges always runs first; the meter is changed only if validation passes.
            if (IsValid)
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The NotEquals check below relies on this object keeping the values from before
                // the three assignments.
                FlowLimit oldFlowLimit = new FlowLimit(waterMeter.FlowLimit);

                waterMeter.FlowLimit.High = High;
                waterMeter.FlowLimit.Low = Low;
                waterMeter.FlowLimit.Reverse = Reverse;

                bool isFlowLimitChanged = FlowLimit.NotEquals(waterMeter.FlowLimit, oldFlowLimit);
                // When every threshold equals its earlier value, nothing is sent.
                if (isFlowLimitChanged)
                    IOCContainer.Get<MeterServiceManager>().SetMeasureThreshold(null, true);
            }
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // Converts 10000 m³/h into the meter's display units, formats the result with F4
                // and parses it back. This rounds the ceiling to four decimals, the same precision
                // the values are shown with.
                double meterMaximumFlowLimitAfterConversion = System.Convert.ToDouble(UnitsConverter.FromMeterHour(waterMeter.DisplayProperties.Units, 10000.0).ToString(ValuesFormat));

                HighLimit = new Limit<double>(0.0, meterMaximumFlowLimitAfterConversion, ValuesFormat);
                LowLimit = new Limit<double>(0.0, meterMaximumFlowLimitAfterConversion, ValuesFormat);
                // The reverse range mirrors the forward one. For a ceiling of 10000 it runs from
                // -10000 up to 0.
                ReverseLimit = new Limit<double>(-meterMaximumFlowLimitAfterConversion, 0.0, ValuesFormat);

                High = waterMeter.FlowLimit.High;
                Low = waterMeter.FlowLimit.Low;
                Reverse = waterMeter.FlowLimit.Reverse;
                Units = DisplayUnitsConverter.CurrentFlowUnit();

                // Each setter above calls Dirty, so this reset keeps freshly loaded values from
                // counting as unsaved edits.
                ClearDirty();
            });
        }
        #endregion

        #region Validation
        /// <summary>
        /// Validation rules live in MeasureThresholdViewModelValidator, applied to this instance.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<MeasureThresholdViewModelValidator, MeasureThresholdViewModel>(this);
        }
        #endregion

        #region Messages
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }
        #endregion
    }
}
