/*
 * Validates a subcontractor work model by checking its entity's Code, Description and SupplierId.
 * Each rule reports failures under a localized label read from the resources.
 */
using static ERP.Core.App;
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity Validator
    /// </summary>
    public class SubcontractorWorkValidator : AbstractValidator<BaseModel<SubcontractorWork, IGenericTable<ITableField>>>
    {
        #region Constructor

        public SubcontractorWorkValidator()
        {
            // Code must be non-empty and at most 5 characters; for example, a 6-character code
            // fails MaximumLength.
            this.RuleFor(subcontractorWorkModel => subcontractorWorkModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // Description must be non-empty and at most 40 characters.
            this.RuleFor(subcontractorWorkModel => subcontractorWorkModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // Only the value 0 is rejected for SupplierId; no other check is applied to it.
            this.RuleFor(subcontractorWorkModel => subcontractorWorkModel.Entity.SupplierId)
                .NotEqual(0)
                .WithName(Resources.GetByKey("Entities.Product.Properties.Supplier.Label"));
        }

        #endregion
    }
}
