/*
 * Checks a pallet movement model with FluentValidation: the product id must not be empty, and the
 * quantity must be nonzero and fit the given scale and precision.
 */
namespace ERP.Core.Models
{
    using System.Data.Entity;
    using System.Linq.Expressions;
    using System.Linq.Dynamic.Core;
    using System.Windows.Forms;
    using DocumentFormat.OpenXml.Spreadsheet;
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;

    public class PalletMovementValidator : AbstractValidator<BaseModel<PalletMovement, IGenericTable<ITableField>>>
    {
        public PalletMovementValidator()
        {
            RuleFor(palletMovementModel => palletMovementModel.Entity.ProductId)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // The cast throws InvalidCastException unless the model is a PalletMovementModel.
            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in total, so
            // 1.23456 fails.
            RuleFor(palletMovementModel => ((PalletMovementModel)palletMovementModel).Quantity)
                .NotEqual(decimal.Zero)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
        }
    }
}
