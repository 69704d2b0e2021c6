/*
 * Defines a warning validator for alternative cycles with no rules, so it reports no warnings.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class BomAlternativeCycleWarningValidator : AbstractValidator<BaseModel<BomAlternativeCycle, IGenericTable<ITableField>>>
    {
        public BomAlternativeCycleWarningValidator()
        {
        }
    }
}
