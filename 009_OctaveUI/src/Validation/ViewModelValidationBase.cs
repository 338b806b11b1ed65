using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight;

namespace Octave.UI.Validation
{
    /// <summary>
    /// View model that also implements IDataErrorInfo to support validation.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
        Justification = "Class is also not sealed, so derived classes should be able to call these methods.")]
    public abstract class ViewModelValidationBase : ViewModelBase, IDataErrorInfo
    {
        #region Members

        /// <summary>
        /// Property paths whose binding conversion failed; these make IsValid false even though
        /// SelfValidate cannot see them.
        /// </summary>
        private readonly HashSet<string> m_bindingErrors = new HashSet<string>();

        #endregion // Members

        #region Methods

        public abstract FluentValidation.Results.ValidationResult SelfValidate();

        /// <summary>
        /// check if the VM data is valid
        /// </summary>
        /// <returns></returns>
        public bool IsValid
        {
            // Runs the full validator on every read, so the cost grows with the rule count.
            get { return (SelfValidate().IsValid && m_bindingErrors.Count == 0); }
        }

        /// <summary>
        /// gets the VM validation error, empty string when valid
        /// </summary>
        public string Error
        {
            get
            {
                return ValidationHelper.GetError(SelfValidate());
            }
        }

        /// <summary>
        /// validate a VM property
        ///  - remove saved binding error if exists
        ///  - check if a validation error of the property exists
        /// </summary>
        /// <param name="pColumnName"></param>
        /// <returns></returns>
        public string this[string pColumnName]
        {
            get
            {
                // Reading the indexer for a property drops its recorded binding error, on the
                // assumption that the value now reaching validation is fresh.
                m_bindingErrors.Remove(pColumnName);
                var results = SelfValidate();
                if (results == null)
                {
                    return string.Empty;
                }

                // Property names are matched ignoring case; only the first failure for the
                // property is shown beside the field.
                var error = results.Errors.FirstOrDefault(pX => string.Compare(pX.PropertyName, pColumnName, StringComparison.OrdinalIgnoreCase) == 0);

                return error == null ? string.Empty : error.ErrorMessage;
            }
        }

        /// <summary>
        /// The exception is ignored; only the path is recorded. A duplicate path is stored once.
        /// </summary>
        public void ReceiveBindingErrorInformation(string path, Exception exception)
        {
            m_bindingErrors.Add(path);
        }

        #endregion // Methods
    }
}
