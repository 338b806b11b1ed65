using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Octave.UI.Validation;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Base user control that contains the magic.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public BaseUserControl()
        {
            // This builds in code a Loaded event trigger, so every derived control invokes
            // CommandHandleLoaded without declaring it in XAML.
            InvokeCommandAction commandHandleAction = new InvokeCommandAction();

            // The binding has no Source, so it resolves against the control's DataContext. If that
            // lacks CommandHandleLoaded, nothing is invoked.
            var triggerBinding = new Binding
            {
                Path = new System.Windows.PropertyPath("CommandHandleLoaded")
            };

            BindingOperations.SetBinding(commandHandleAction, InvokeCommandAction.CommandProperty, triggerBinding);

            var eventTrigger = new EventTrigger { EventName = "Loaded" };

            eventTrigger.Actions.Add(commandHandleAction);

            Interaction.GetTriggers(this).Add(eventTrigger);
        }
        /// <summary>
        /// Method that handles exceptions ocurred during update source event.
        /// </summary>
        /// <param name="bindExpression">The expression of the binding which update failed.</param>
        /// <param name="exception">The exception that ocurred during the binding update.</param>
        /// <returns></returns>
        internal object OnUpdateSourceExceptionFilter(object bindExpression, Exception exception)
        {
            // Errors reach the view model only when both casts succeed. The returned exception
            // becomes the validation error's content.
            if (DataContext is ViewModelValidationBase viewModelValidationBase)
            {
                if (bindExpression is BindingExpression bindingExpression)
                    viewModelValidationBase.ReceiveBindingErrorInformation(bindingExpression.ParentBinding.Path.Path, exception);
            }

            return exception;
        }
    }
}
