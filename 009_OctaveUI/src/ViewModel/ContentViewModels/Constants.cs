namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Display formats of the simulated flow and register (volume) limits: three decimals, as the
    /// other flow and volume limits of the screens.
    /// </summary>
    public static class Constants
    {
        public const string FormFlowText = "F3";
        public const string FormRegisterText = "F3";
    }
}
