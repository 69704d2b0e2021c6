/*
 * Validates a BomStatus model with FluentValidation: the wrapped entity needs a non-empty code of
 * at most five characters, a non-empty description of at most fifty, and a product status id that
 * is neither null nor zero. Each property is named in messages by a resource label.
 */
using FluentValidation;
using Domain=ERP.Domain;
using ERP.Domain;
using ERP.Database;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// BomStatusValidator.
    /// </summary>
    public class BomStatusValidator : AbstractValidator<Domain.BaseModel<BomStatus, IGenericTable<ITableField>>>
    {
		#region Public_Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="BomStatusValidator" /> class.
        /// </summary>
        public BomStatusValidator()
        {
            //Validate Code
            RuleFor(BomStatusModel => BomStatusModel.Entity.Code).NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // A 51-character description fails MaximumLength, and an empty or whitespace-only one
            // fails NotEmpty.
            RuleFor(BomStatusModel => BomStatusModel.Entity.Description).NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // NotNull rejects an unset id and NotEqual(0) rejects zero, so both null and 0 fail.
            RuleFor(BomStatusModel => BomStatusModel.Entity.ProductStatusId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"));
        }
		#endregion
    }
}
