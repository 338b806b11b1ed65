/*
 * Exposes view models to XAML bindings as read-only properties, and each property resolves its own
 * type from IOCContainer on every read. The locator stores nothing itself. Whether repeated reads,
 * or a binding and a navigation message, receive the same instance depends on how IOCContainer
 * registers each type. The welcome and main window view models fetch their pages through the same
 * IOCContainer.Get calls, so bindings and in-code navigation share one source of instances.
 */
using GalaSoft.MvvmLight.Ioc;
using Octave.UI.IOC;
using Octave.UI.ViewModel.CustomControlsViewModel;
using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;
using Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl;
using Octave.UI.ViewModel.MainViewModels;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.AutoUpdates;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;

namespace Octave.UI.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Resolving this may construct the main window view model, which at once fetches the
        /// welcome page and subscribes to navigation messages.
        /// </summary>
        public ApplicationMainWindowViewModel ApplicationMainWindowViewModel => IOCContainer.Get<ApplicationMainWindowViewModel>();

        /// <summary>
        /// The welcome view also resolves this type when TermsAccepted is true or when a Login
        /// message arrives.
        /// </summary>
        public LoginUserControlViewModel LoginUserControlViewModel => IOCContainer.Get<LoginUserControlViewModel>();

        /// <summary>
        /// The welcome view also resolves this type when a Settings navigation message arrives.
        /// </summary>
        public SettingsUserControlViewModel SettingsUserControlViewModel => IOCContainer.Get<SettingsUserControlViewModel>();

        /// <summary>
        /// The welcome view also resolves this type when a ReadDebug navigation message arrives.
        /// </summary>
        public ReadDebugUserControlViewModel ReadDebugUserControlViewModel => IOCContainer.Get<ReadDebugUserControlViewModel>();

        /// <summary>
        /// ApplicationMainWindowViewModel resolves this same type for its starting page and on a
        /// WelcomeView message, and constructing it reads TermsAccepted.
        /// </summary>
        public WelcomeViewUserControlViewModel WelcomeViewUserControlViewModel => IOCContainer.Get<WelcomeViewUserControlViewModel>();
    
        /// <summary>
        /// The main window also resolves this type when a MainView navigation message arrives.
        /// </summary>
        public MainViewUserControlViewModel MainViewUserControlViewModel => IOCContainer.Get<MainViewUserControlViewModel>();

        public AutoUpdatesViewModel AutoUpdatesViewModel => IOCContainer.Get<AutoUpdatesViewModel>();
        
        public ReportsViewModel ReportsViewModel => IOCContainer.Get<ReportsViewModel>();

        public OutputSettingsViewModel OutputSettingsViewModel => IOCContainer.Get<OutputSettingsViewModel>();

        public SonataOutputSettingsViewModel SonataOutputSettingsViewModel => IOCContainer.Get<SonataOutputSettingsViewModel>();

        public AlarmThresholdsViewModel AlarmThresholdsViewModel => IOCContainer.Get<AlarmThresholdsViewModel>();

        public DisplaySettingsViewModel DisplaySettingsViewModel => IOCContainer.Get<DisplaySettingsViewModel>();

        public MeasureThresholdViewModel MeasureThresholdViewModel => IOCContainer.Get<MeasureThresholdViewModel>();

        public AboutViewModel AboutViewModel => IOCContainer.Get<AboutViewModel>();
        
        public ClockSettingsViewModel ClockSettingsViewModel => IOCContainer.Get<ClockSettingsViewModel>();
        
        public ConfigurationFileViewModel ConfigurationFileViewModel => IOCContainer.Get<ConfigurationFileViewModel>();
        
        public HydraulicCalibrationViewModel HydraulicCalibrationViewModel => IOCContainer.Get<HydraulicCalibrationViewModel>();

        /// <summary>
        /// This is a distinct type from HydraulicCalibrationViewModel, so each one is resolved
        /// separately through its own property.
        /// </summary>
        public HydraulicCalibrationViewModel43 HydraulicCalibrationViewModel43 => IOCContainer.Get<HydraulicCalibrationViewModel43>();
        
        public LCDTestViewModel LCDTestViewModel => IOCContainer.Get<LCDTestViewModel>();
        
        public ZeroFlowCalibrationViewModel ZeroFlowCalibrationViewModel => IOCContainer.Get<ZeroFlowCalibrationViewModel>();
      
        public ResetViewModel ResetViewModel => IOCContainer.Get<ResetViewModel>();
        
        public MeterInfoViewModel MeterInfoViewModel => IOCContainer.Get<MeterInfoViewModel>();
        
        public TotalizerDataViewModel TotalizerDataViewModel => IOCContainer.Get<TotalizerDataViewModel>();
        
        public MeasurementParametersViewModel MeasurementParametersViewModel => IOCContainer.Get<MeasurementParametersViewModel>();
        
        public SecuritySettingsViewModel SecuritySettingsViewModel => IOCContainer.Get<SecuritySettingsViewModel>();

        public AsicRegistersUserControlViewModel AsicRegistersUserControlViewModel => IOCContainer.Get<AsicRegistersUserControlViewModel>();

        public FlowSimulationUserControlViewModel FlowSimulationUserControlViewModel => IOCContainer.Get<FlowSimulationUserControlViewModel>();

        public EnablePasswordUserControlViewModel EnablePasswordUserControlViewModel => IOCContainer.Get<EnablePasswordUserControlViewModel>();

        /// <summary>
        /// GraphWindowViewModel and GraphUserControlViewModel are resolved independently, and
        /// neither property reaches the other.
        /// </summary>
        public GraphWindowViewModel GraphWindowViewModel => IOCContainer.Get<GraphWindowViewModel>();

        public GraphUserControlViewModel GraphUserControlViewModel => IOCContainer.Get<GraphUserControlViewModel>();

        /// <summary>
        /// The two LCD display view models are separate types, and each is bound through its own
        /// property.
        /// </summary>
        public OctaveLCDDisplayControlViewModel OctaveLCDDisplayControlViewModel => IOCContainer.Get<OctaveLCDDisplayControlViewModel>();

        public SonataLCDDisplayControlViewModel SonataLCDDisplayControlViewModel => IOCContainer.Get<SonataLCDDisplayControlViewModel>();
     
        public LogsViewModel LogsViewModel => IOCContainer.Get<LogsViewModel>();
        public SpecialFunctionsViewModel SpecialFunctionsViewModel => IOCContainer.Get<SpecialFunctionsViewModel>();
        public PressureConfigurationViewModel PressureConfigurationViewModel => IOCContainer.Get<PressureConfigurationViewModel>();
        public AcamCalibrationUserControlViewModel AcamCalibrationUserControlViewModel => IOCContainer.Get<AcamCalibrationUserControlViewModel>();
        public SystemNotificationViewModel SystemNotificationViewModel => IOCContainer.Get<SystemNotificationViewModel>();

        /// <summary>
        /// The space inside the generic brackets doesn't change which type is resolved.
        /// </summary>
        public AllegroOutputSettingsViewModel AllegroOutputSettingsViewModel => IOCContainer.Get< AllegroOutputSettingsViewModel>();


        /// <summary>
        /// Static and empty, so calling it leaves every view model held by IOCContainer in place.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
