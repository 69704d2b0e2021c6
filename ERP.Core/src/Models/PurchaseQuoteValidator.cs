/*
 * Builds the FluentValidation rules for a purchase quote model. The model is cast to
 * PurchaseQuoteModel, and its HasCounter flag picks one of two rule sets for the document number.
 * The other rules apply in every case and require a supplier, date, payment method, carriage type,
 * transport type and deadline. Each rule's display name comes from a localized resource key.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Purchase quote validator.
    /// </summary>
    public class PurchaseQuoteValidator : AbstractValidator<BaseModel<PurchaseQuote, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseQuoteValidator"/> class.
        /// </summary>
        public PurchaseQuoteValidator()
        {
            // With a counter, the document number may be empty and only its length is capped at
            // 30.
            When(quoteModel => (quoteModel as PurchaseQuoteModel).HasCounter, () =>
            {
                RuleFor(quoteModel => quoteModel.Entity.DocumentNumber)
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });

            // Without a counter the number must be entered, be at most 30 characters, and differ
            // from the fixed string given to NotEqual.
            When(quoteModel => !(quoteModel as PurchaseQuoteModel).HasCounter, () =>
            {
                RuleFor(quoteModel => quoteModel.Entity.DocumentNumber)
                    .NotEmpty()
                    .MaximumLength(30)
                    .NotEqual("########")
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });

            // NotNull catches a missing value and NotEqual(default(int)) rejects 0, so a
            // SupplierId of 0 fails.
            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.SupplierId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"));

            // NotEmpty also rejects the type's default value, so an unset date fails.
            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.Date)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

            // This uses the same null-or-zero check as the supplier.
            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.PaymentMethodId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.CarriageTypeId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.TransportTypeId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));

            // The deadline has the same null-or-zero check and is the last required reference.
            RuleFor(purchaseQuoteModel => purchaseQuoteModel.Entity.DeadlineId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));
        }
    }
}
