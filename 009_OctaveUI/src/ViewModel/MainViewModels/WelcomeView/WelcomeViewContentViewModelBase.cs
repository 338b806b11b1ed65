/*
 * Abstract base for pages shown inside the welcome view; it adds nothing to ContentViewModelBase.
 */
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView
{
	public abstract class WelcomeViewContentViewModelBase : ContentViewModelBase
	{
		protected WelcomeViewContentViewModelBase() { }
	}
}
