/*
 * Declares the validation rules for a purchase quote row model using FluentValidation. Each rule
 * reads a field of the wrapped Entity, and WithName sets the label used in error messages from a
 * localized resource key.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PurchaseQuoteRowValidator : AbstractValidator<BaseModel<PurchaseQuoteRow, IGenericTable<ITableField>>>
    {
        public PurchaseQuoteRowValidator()
        {
            // A product must be chosen: the rule rejects both null and the id 0.
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // NotEmpty rejects a quantity of 0. ScalePrecision(4, 15) allows at most 4 decimal
            // places and 15 digits in all, so 1.25 passes and 1.23456 fails.
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.Quantity).NotEmpty().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.IsClosed).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Status.Label"));
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.ShippingDate).NotNull().WithName(App.Resources.GetByKey("Entities.Delivery.Properties.ShippingDate.Label"));
            // Only the value 0 is rejected here; unlike ProductId, no NotNull check is chained.
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.ClosingCodeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Quote.Properties.ClosingCode.Label"));
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.InvoiceMeasureUnitId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label"));
            // For strings, NotEmpty also rejects empty and whitespace-only text, so "   " fails.
            RuleFor(purchaseQuoteRowModel => purchaseQuoteRowModel.Entity.Description1).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));
        }
    }
}
