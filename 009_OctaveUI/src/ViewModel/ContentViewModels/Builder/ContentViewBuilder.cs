/*
 * Maps a ContentViewType to the content view model that backs it by resolving the matching view
 * model type from IOCContainer. Build is a single switch. Each supported value pulls one concrete
 * type from the container and returns it as ContentViewModelBase. Any value without a case throws
 * NotImplementedException. The lock rules in ContentViewSecurityValidator are a separate table
 * keyed by the same enum, so a view added here has no lock entry there until one is added.
 */
using System;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.IOC;
using Octave.UI.Properties;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;

namespace Octave.UI.ViewModel.ContentViewModels.Builder
{
    /// <summary>
    /// Holds no state; each Build call asks the container again, so whether callers get a fresh or
    /// a shared view model depends on how IOCContainer resolves the type.
    /// </summary>
    public static class ContentViewBuilder
    {
        /// <summary>
        /// Build the appropriate UCViewModel based on the chosen UCType
        /// </summary>
        /// <param name="pContentViewType"></param>
        /// <returns></returns>
        public static ContentViewModelBase Build(ContentViewType pContentViewType)
        {
            // Declared without a value; every case assigns it or the default throws, so the
            // language's definite-assignment rule accepts the return below.
            ContentViewModelBase contentViewModel;

            switch (pContentViewType)
            {
                case ContentViewType.DisplaySettings:
                    contentViewModel = IOCContainer.Get<DisplaySettingsViewModel>();
                    break;
                case ContentViewType.MeasureThreshold:
                    contentViewModel = IOCContainer.Get<MeasureThresholdViewModel>();
                    break;
                case ContentViewType.OutputSettings:
                    contentViewModel = IOCContainer.Get<OutputSettingsViewModel>();
                    break;
                case ContentViewType.AlarmThresholds:
                    contentViewModel = IOCContainer.Get<AlarmThresholdsViewModel>();
                    break;
                case ContentViewType.Reports:
                    contentViewModel = IOCContainer.Get<ReportsViewModel>();
                    break;
                case ContentViewType.About:
                    contentViewModel = IOCContainer.Get<AboutViewModel>();
                    break;
                case ContentViewType.ClockSettings:
                    contentViewModel = IOCContainer.Get<ClockSettingsViewModel>();
                    break;
                case ContentViewType.ConfigurationFile:
                    contentViewModel = IOCContainer.Get<ConfigurationFileViewModel>();
                    break;
                case ContentViewType.HydraulicCalibration:
                    contentViewModel = IOCContainer.Get<HydraulicCalibrationViewModel>();
                    break;
                // HydraulicCalibration43 resolves its own view model type, distinct from the plain
                // HydraulicCalibration case above.
                case ContentViewType.HydraulicCalibration43:
                    contentViewModel = IOCContainer.Get<HydraulicCalibrationViewModel43>();
                    break;
                case ContentViewType.LCDTest:
                    contentViewModel = IOCContainer.Get<LCDTestViewModel>();
                    break;
                case ContentViewType.Reset:
                    contentViewModel = IOCContainer.Get<ResetViewModel>();
                    break;
                case ContentViewType.ZeroFlowCalibration:
                    contentViewModel = IOCContainer.Get<ZeroFlowCalibrationViewModel>();
                    break;
                case ContentViewType.MeterInfo:
                    contentViewModel = IOCContainer.Get<MeterInfoViewModel>();
                    break;
                case ContentViewType.TotalizerData:
                    contentViewModel = IOCContainer.Get<TotalizerDataViewModel>();
                    break;
                case ContentViewType.MeasurementParameters:
                    contentViewModel = IOCContainer.Get<MeasurementParametersViewModel>();
                    break;
                case ContentViewType.SecuritySettings:
                    contentViewModel = IOCContainer.Get<SecuritySettingsViewModel>();
                    break;
                case ContentViewType.Logs:
                    contentViewModel = IOCContainer.Get<LogsViewModel>();
                    break;
                case ContentViewType.SpecialFunctions:
                    contentViewModel = IOCContainer.Get<SpecialFunctionsViewModel>();
                    break;
                // ApplicationSettings is served by SettingsUserControlViewModel, whose name does
                // not follow the pattern of the other cases.
                case ContentViewType.ApplicationSettings:
                    contentViewModel = IOCContainer.Get<SettingsUserControlViewModel>();
                    break;
                // SonataOutputSettings and AllegroOutputSettings each get their own view model,
                // apart from the generic OutputSettings case.
                case ContentViewType.SonataOutputSettings:
                    contentViewModel = IOCContainer.Get<SonataOutputSettingsViewModel>();
                    break;
                case ContentViewType.AllegroOutputSettings:
                    contentViewModel = IOCContainer.Get<AllegroOutputSettingsViewModel>();
                    break;
                case ContentViewType.PressureConfiguration:
                    contentViewModel = IOCContainer.Get<PressureConfigurationViewModel>();
                    break;
                default:
                    // Any value without a case ends here, including an out-of-range cast such as
                    // (ContentViewType)99, which formats as "Type 99 not implemented".
                    throw new NotImplementedException(string.Format("Type {0} not implemented", pContentViewType));
            }

            return contentViewModel;
        }
    }
}
