/*
 * Declares the field rules a reservation row must pass before it is saved. Each rule takes its
 * display name from the localized resources, so messages show the user-facing label. The validator
 * targets the generic BaseModel over ReservationRow, so it accepts any model that wraps that
 * entity.
 */
using FluentValidation;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ReservationRowValidator : AbstractValidator<BaseModel<Database.ReservationRow, Database.IGenericTable<Database.ITableField>>>
    {
        public ReservationRowValidator()
        {
            RuleFor(reservationRowModel => reservationRowModel.Entity.RowNumber).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"));
            // A zero id counts as missing, as well as null.
            RuleFor(reservationRowModel => reservationRowModel.Entity.ProductionOrderRowId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // Only the first description is required. The second and third are optional, with
            // limits of 50 and 100 characters.
            RuleFor(reservationRowModel => reservationRowModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.Description2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.Description3).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));
            // ScalePrecision(0, 18) allows whole numbers only, up to 18 digits. For example, 12.5
            // fails. Because the last argument is false, trailing zeros count toward the scale.
            RuleFor(reservationRowModel => reservationRowModel.Entity.Dimension1).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.Dimension2).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.Dimension3).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));
            // Scale 4 within precision 15 allows up to 11 integer digits and 4 decimals. For
            // example, 1.2345 passes and 1.23456 fails.
            RuleFor(reservationRowModel => reservationRowModel.Entity.MainQuantity).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.MainMeasureUnitId).NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.AlternativeQuantity).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));
            RuleFor(reservationRowModel => reservationRowModel.Entity.AlternativeMeasureUnitId).NotNull().WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.AlternativeMeasureUnit.Label"));
        }
    }
}
