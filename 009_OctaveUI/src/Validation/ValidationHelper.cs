/*
 * Static helpers around FluentValidation: one runs a validator type against an entity, the other
 * joins a result's failure messages into one string.
 */
using System;
using System.Linq;
using System.Text;
using FluentValidation;
using FluentValidation.Results;

namespace Octave.UI.Validation
{
    public class ValidationHelper
    {
        #region Functions

        public static ValidationResult Validate<T, TK>(TK entity) where T : IValidator<TK>, new() where TK : class
        {
            return new T().Validate(entity);
        }

        public static string GetError(ValidationResult result)
        {
            StringBuilder msgBuilder = new StringBuilder();
            {
                // Every message ends with a newline, so failures "A" and "B" give "A", newline,
                // "B", newline; no failures give an empty string.
                foreach (ValidationFailure error in result.Errors)
                {
                    msgBuilder.Append(error.ErrorMessage);
                    msgBuilder.Append(Environment.NewLine);
                }
            }

            return msgBuilder.ToString();
        }

        #endregion // Functions
    }
}
