/*
 * Declares a warning validator for the same model type that has no rules, so validating with it
 * yields no failures.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class StereoDefinitionWarningValidator : AbstractValidator<BaseModel<StereoDefinition, IGenericTable<ITableField>>>
    {
        public StereoDefinitionWarningValidator()
        {
        }
    }
}
