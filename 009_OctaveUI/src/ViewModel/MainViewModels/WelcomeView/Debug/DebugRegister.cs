/*
 * Holds one register as a pair of settable text properties, name and value.
 */
namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug
{
    public class DebugRegister
    {
        public DebugRegister()
        {
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
