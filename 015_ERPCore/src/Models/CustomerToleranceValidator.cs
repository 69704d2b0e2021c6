using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Validation class of the CustomerTolerance model
    /// </summary>
    public class CustomerToleranceValidator : AbstractValidator<BaseModel<CustomerTolerance, IGenericTable<ITableField>>>
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public CustomerToleranceValidator()
        {
        }
    }
}
