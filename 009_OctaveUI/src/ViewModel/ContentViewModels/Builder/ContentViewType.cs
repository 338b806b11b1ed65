/*
 * Content views the UI can build. Each member has an explicit value from 0 to 25 with no gaps or
 * repeats, so reordering the lines keeps the numbers fixed, and the next free value is 26.
 */
namespace Octave.UI.ViewModel.ContentViewModels.Builder
{
    public enum ContentViewType
    {
        DisplaySettings = 0,
        MeasureThreshold = 1,
        OutputSettings = 2,
        AlarmThresholds = 3,
        Reports = 4,
        About = 5,
        ClockSettings = 6,
        ConfigurationFile = 7,
        HydraulicCalibration = 8,
        LCDTest = 9,
        Reset = 10,
        ZeroFlowCalibration = 11,
        MeterInfo = 12,
        TotalizerData = 13,
        MeasurementParameters = 14,
        SecuritySettings = 15,
        Logs = 16,
        SpecialFunctions = 17,
        ApplicationSettings = 18,
        LoginUser = 19,
        SonataOutputSettings = 20,
        PressureConfiguration= 21,
        AllegroOutputSettings = 22,
        /// <summary>
        /// This member is distinct from HydraulicCalibration (8).
        /// </summary>
        HydraulicCalibration43 = 23,
        TermsOfUse = 24,
        AcceptTermsOfUse = 25
    }
}
