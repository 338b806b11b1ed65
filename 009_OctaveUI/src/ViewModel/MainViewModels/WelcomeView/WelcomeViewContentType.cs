/*
 * Pages within the welcome view, explicitly numbered 0 to 6 with no gaps.
 */
namespace Octave.UI.ViewModel.MainViewModels.WelcomeView
{
    public enum WelcomeViewContentType
    {
        Login = 0,
        LoginToDataCollector = 1,
        Settings = 2,
        ReadDebug = 3,
        AcceptTermsOfUse = 4,
        ShowTermsOfUse=5,
        AutoUpdate =6
    }
}
