/*
 * Joins the error messages of a FluentValidation result into one string, each message on its own
 * line with a blank line between messages.
 */
using FluentValidation.Results;
using System.Linq;
using System.Text;

namespace ERP.Domain.Helpers
{
    public static class ValidationResultHelper
    {
        public static string GetMessage(this ValidationResult validationResult)
        {
            // Gives null rather than an empty string when there is nothing to report.
            if (validationResult == null || !validationResult.Errors.Any())
                return null;

            var sb = new StringBuilder();
            foreach (var error in validationResult.Errors)
            {
                // For errors "A" and "B" this yields "A", a blank line, then "B", with a trailing
                // newline.
                if (sb.Length > 0)
                    sb.AppendLine(string.Empty);

                sb.AppendLine(error.ErrorMessage);
            };

            return sb.ToString();
        }
    }
}
