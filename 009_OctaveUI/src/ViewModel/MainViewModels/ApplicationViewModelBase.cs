/*
 * Abstract base for top-level main window pages; it adds nothing to ViewModelValidationBase.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using Newtonsoft.Json.Linq;
using Octave.UI.Validation;

namespace Octave.UI.ViewModel.MainViewModels
{
	public abstract class ApplicationViewModelBase : ViewModelValidationBase
	{
		protected ApplicationViewModelBase() { }
		
	}
}
