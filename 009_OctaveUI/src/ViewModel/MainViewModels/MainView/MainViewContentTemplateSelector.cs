/*
 * Picks the WPF DataTemplate that shows the main view's current content. SelectTemplate reads the
 * item's ViewType and returns the matching template property, which whoever creates the selector
 * fills in before use. For display settings and output settings, the choice also depends on the
 * current meter's security user level, so distributor users get their own variants. An unknown
 * view type throws, and a null item yields no template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.Security;

namespace Octave.UI.ViewModel.MainViewModels.MainView
{
    public class MainViewContentTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// WPF calls this with the content object. The cast throws InvalidCastException for an item
        /// that is not a ContentViewModelBase, while null passes through to the final return null.
        /// </summary>
        public override DataTemplate SelectTemplate(object pItem, DependencyObject pContainer)
        {
            ContentViewModelBase element = (ContentViewModelBase)pItem;
            if (element != null)
            {
                // The current meter is looked up through the IOC container before the switch. Only
                // the DisplaySettings and OutputSettings cases read it, through its security
                // manager's user level.
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                switch (element.ViewType)
                {
                    case ContentViewType.About:
                        return AboutDataTemplate;
                    case ContentViewType.AlarmThresholds:
                        return AlarmThresholdsDataTemplate;
                    case ContentViewType.ClockSettings:
                        return ClockSettingsDataTemplate;
                    case ContentViewType.ConfigurationFile:
                        return ConfigurationFileDataTemplate;
                    case ContentViewType.DisplaySettings:
                        // UserLevel.Distributor selects the distributor display template; any
                        // other level gets the standard one.
                        return waterMeter.SecurityManager.UserLevel == UserLevel.Distributor ? DistributorDisplaySettingsDataTemplate : DisplaySettingsDataTemplate;
                    case ContentViewType.HydraulicCalibration:
                        return HydraulicCalibrationDataTemplate;
                    case ContentViewType.HydraulicCalibration43:
                        return HydraulicCalibrationDataTemplate43;
					case ContentViewType.LCDTest:
						return LCDTestDataTemplate;
                    case ContentViewType.MeasureThreshold:
                        return MeasureThresholdDataTemplate;
                    case ContentViewType.MeasurementParameters:
                        return MeasurementParametersDataTemplate;
                    case ContentViewType.MeterInfo:
                        return MeterInfoDataTemplate;
                    case ContentViewType.OutputSettings:
                        // Follows the same rule as display settings. Distributor selects
                        // DistributorOutputSettingsDataTemplate and any other level selects
                        // OutputSettingsDataTemplate. The Sonata and Allegro output settings below
                        // have fixed templates with no level check.
                        return waterMeter.SecurityManager.UserLevel == UserLevel.Distributor ? DistributorOutputSettingsDataTemplate : OutputSettingsDataTemplate;
                    case ContentViewType.Reports:
                        return ReportsDataTemplate;
                    case ContentViewType.Reset:
                        return ResetDataTemplate;
                    case ContentViewType.SecuritySettings:
                        return SecuritySettingsDataTemplate;
                    case ContentViewType.TotalizerData:
                        return TotalizerDataDataTemplate;
                    case ContentViewType.ZeroFlowCalibration:
                        return ZeroFlowCalibrationDataTemplate;
                    case ContentViewType.Logs:
                        return LogsDataTemplate;
                    case ContentViewType.SpecialFunctions:
                        return SpecialFunctionsDataTemplate;
                    case ContentViewType.ApplicationSettings:
                        return ApplicationSettingsTemplate;
                    case ContentViewType.SonataOutputSettings:
                        return SonataOutputSettingsDataTemplate;
                    case ContentViewType.AllegroOutputSettings:
                        return AllegroOutputSettingsDataTemplate;
                    case ContentViewType.PressureConfiguration:
                        return PressureConfigDataTemplate;
                    default:
                        // Adding a ContentViewType value without a case here makes template
                        // selection throw when that content is shown, and the message names the
                        // missing type.
                        throw new NotImplementedException(String.Format("ContentViewType {0} not implemented", element.ViewType));
                }

            }

            // Reached only when the item is null, leaving the container with no selected template.
            return null;
        }

        /// <summary>
        /// Each template property below is plain storage. If one is never assigned, its view type
        /// gets null from SelectTemplate rather than an error.
        /// </summary>
        public DataTemplate AboutDataTemplate
        {
            get;
            set;
        }

        public DataTemplate AlarmThresholdsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ClockSettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ConfigurationFileDataTemplate
        {
            get;
            set;
        }

        public DataTemplate DisplaySettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate HydraulicCalibrationDataTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Returned for the separate HydraulicCalibration43 view type, not as a variant of
        /// HydraulicCalibrationDataTemplate.
        /// </summary>
        public DataTemplate HydraulicCalibrationDataTemplate43
        {
            get;
            set;
        }

		public DataTemplate LCDTestDataTemplate
		{
			get;
			set;
		}

		public DataTemplate MeasurementParametersDataTemplate
        {
            get;
            set;
        }

        public DataTemplate MeasureThresholdDataTemplate
        {
            get;
            set;
        }

        public DataTemplate MeterInfoDataTemplate
        {
            get;
            set;
        }

        public DataTemplate OutputSettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ReportsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ResetDataTemplate
        {
            get;
            set;
        }

        public DataTemplate SecuritySettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate TotalizerDataDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ZeroFlowCalibrationDataTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Returned instead of DisplaySettingsDataTemplate when the current meter's user level is
        /// Distributor.
        /// </summary>
        public DataTemplate DistributorDisplaySettingsDataTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Returned instead of OutputSettingsDataTemplate when the current meter's user level is
        /// Distributor.
        /// </summary>
        public DataTemplate DistributorOutputSettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate LogsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate SpecialFunctionsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate ApplicationSettingsTemplate
        {
            get;
            set;
        }

        public DataTemplate SonataOutputSettingsDataTemplate
        {
            get;
            set;
        }

        public DataTemplate PressureConfigDataTemplate
        {
            get;
            set;
        }

        public DataTemplate AllegroOutputSettingsDataTemplate
        {
            get;
            set;
        }
    }
}
