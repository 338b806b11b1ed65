/*
 * Registers the UI view models and the WaterMeter class with Ninject, each bound to its own type
 * so that resolving it builds it with its constructor dependencies. IOCContainer loads this module
 * into its kernel together with the communication and water meter modules. Bindings without a
 * scope call use Ninject's default transient scope and give a new instance on every request.
 * WelcomeViewUserControlViewModel, GraphUserControlViewModel, SystemNotificationViewModel and
 * WaterMeter are singletons, so each request for them shares one instance and its state.
 */
using Ninject.Modules;
using Ninject.Planning.Bindings;
using Octave.UI.CustomControls.UserControls;
using Octave.UI.MarkupExtensions;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.CustomControlsViewModel;
using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;
using Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl;
using Octave.UI.ViewModel.MainViewModels;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.AutoUpdates;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.IOC
{
    /// <summary>
    /// The ViewModel Ninject Module
    /// </summary>
    public class UIModule : NinjectModule
    {
        /// <summary>
        /// Load the module
        /// </summary>
        public override void Load()
        {                               
            // Transient binding: any state set on one of these view models is lost when another
            // part of the UI resolves the same type, because it gets a fresh object.
            Bind<DisplaySettingsViewModel>().ToSelf();
            Bind<MeasureThresholdViewModel>().ToSelf();
            Bind<ApplicationMainWindowViewModel>().ToSelf();
            Bind<LoginUserControlViewModel>().ToSelf();  
            Bind<AutoUpdatesViewModel>().ToSelf(); 
            Bind<ReadDebugUserControlViewModel>().ToSelf();          
            Bind<MainViewUserControlViewModel>().ToSelf();
            Bind<OutputSettingsViewModel>().ToSelf();
            Bind<AlarmThresholdsViewModel>().ToSelf();
            Bind<ReportsViewModel>().ToSelf();
            Bind<ClockSettingsViewModel>().ToSelf();
            Bind<LCDTestViewModel>().ToSelf();
            Bind<HydraulicCalibrationViewModel>().ToSelf();
            Bind<HydraulicCalibrationViewModel43>().ToSelf();
            Bind<ZeroFlowCalibrationViewModel>().ToSelf();
            Bind<ResetViewModel>().ToSelf();
            Bind<ConfigurationFileViewModel>().ToSelf();
            Bind<AboutViewModel>().ToSelf();
            Bind<MeterInfoViewModel>().ToSelf();
            Bind<TotalizerDataViewModel>().ToSelf();
            Bind<MeasurementParametersViewModel>().ToSelf();
            // Singleton, so every resolver of the welcome view model sees the same instance and
            // state.
            Bind<WelcomeViewUserControlViewModel>().ToSelf().InSingletonScope();
            Bind<SettingsUserControlViewModel>().ToSelf();
            Bind<SecuritySettingsViewModel>().ToSelf();
            Bind<GraphWindowViewModel>().ToSelf();
            // Singleton, so the graph user control state is shared rather than rebuilt on each
            // request.
            Bind<GraphUserControlViewModel>().ToSelf().InSingletonScope();
            Bind<OctaveLCDDisplayControlViewModel>().ToSelf();
            Bind<SonataLCDDisplayControlViewModel>().ToSelf();
            Bind<AsicRegistersUserControlViewModel>().ToSelf();
            Bind<FlowSimulationUserControlViewModel>().ToSelf();
            Bind<EnablePasswordUserControlViewModel>().ToSelf();
            Bind<LogsViewModel>().ToSelf();
            Bind<SpecialFunctionsViewModel>().ToSelf();
            Bind<SonataOutputSettingsViewModel>().ToSelf();
            Bind<PressureConfigurationViewModel>().ToSelf();
            Bind<AcamCalibrationUserControlViewModel>().ToSelf();
            Bind<AllegroOutputSettingsViewModel>().ToSelf();
            // Singleton, so every resolver shares one notification view model.
            Bind<SystemNotificationViewModel>().ToSelf().InSingletonScope();

            // One WaterMeter instance is shared by everything that asks the kernel for this
            // concrete type.
            Bind<WaterMeter.MeterLogic.WaterMeter>().ToSelf().InSingletonScope();
        }
    }
}
