/*
 * Sets FluentValidation rules on a ProductStatus model: Code is required and at most 5 characters,
 * and Description is required and at most 50. Error messages use display names read from resource
 * labels.
 */
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Product status validator.
    /// </summary>
    public class ProductStatusValidator : AbstractValidator<BaseModel<ProductStatus, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStatusValidator"/> class.
        /// </summary>
        public ProductStatusValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only strings, so a Code of "      "
            // fails before the length check matters.
            RuleFor(productStatus => productStatus.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(productStatus => productStatus.Entity.Description)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
