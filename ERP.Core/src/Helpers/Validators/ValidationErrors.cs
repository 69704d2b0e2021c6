/*
 * Exposes the not-null validation message, looked up from resources on every read.
 */
namespace ERP.Core.Helpers.Validators
{
    public class ValidationErrors
    {
        public static string NotNullValidationError => App.Resources.GetByKey("Validator.ValidationRules.NotNull");
    }
}
