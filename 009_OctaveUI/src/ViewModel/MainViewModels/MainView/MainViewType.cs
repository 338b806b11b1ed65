/*
 * Top-level screen: the welcome view (0) or the main view (1).
 */
namespace Octave.UI.ViewModel.MainViewModels.MainView
{
    public enum MainViewType
    {
        WelcomeView = 0,
        MainView = 1
    }
}
