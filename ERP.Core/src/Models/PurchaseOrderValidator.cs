/*
 * Declares the FluentValidation rules for a purchase order held in a BaseModel wrapper, all set up
 * once in the constructor and evaluated against Entity each time the validator runs. Most rules
 * require a reference id to be set and non-zero, or cap the digits of a decimal. Three conditional
 * blocks are re-evaluated on every validation: one depends on a global series flag, one queries
 * the database for a clashing document number, and one compares the currency with the default
 * currency.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using ERP.Core.Properties;
using ERP.Domain.Helpers;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PurchaseOrderValidator : FluentValidation.AbstractValidator<BaseModel<PurchaseOrder, IGenericTable<ITableField>>>
    {
        public PurchaseOrderValidator()
        {
            // The condition reads only the static SeriesHelpers.HasSeries flag and ignores the
            // model, so a series is required for every order or for none.
            When(purchaseOrderModel => SeriesHelpers.HasSeries, () =>
            {
                RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.SeriesId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_Series_Label);
            });

            // Returns true when the number may be used, which selects the normal length and empty
            // checks, and false on a clash, which selects Otherwise. A null, empty or whitespace
            // number, or the literal "#######", skips the lookup and returns true, so NotEmpty
            // below reports it.
            When(purchaseOrderModel =>
            {
                if (
                    purchaseOrderModel.Entity.DocumentNumber != "#######" &&
                    !string.IsNullOrEmpty(purchaseOrderModel.Entity.DocumentNumber) && !string.IsNullOrWhiteSpace(purchaseOrderModel.Entity.DocumentNumber))
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A clash is another non-deleted order with the same number whose
                        // DocumentDate falls in the same calendar year, so one number may be
                        // reused across different years.
                        var purchaseOrders = databaseContext.PurchaseOrders
                                     .Where(x => x.Id != purchaseOrderModel.Entity.Id &&
                                          !x.IsDeleted &&
                                          x.DocumentNumber == purchaseOrderModel.Entity.DocumentNumber &&
                                          x.DocumentDate.Year == purchaseOrderModel.Entity.DocumentDate.Year);

                        // The Id exclusion keeps a saved order from matching itself when it is
                        // validated again.
                        if (!purchaseOrderModel.Entity.IsNew)
                        {
                            purchaseOrders = purchaseOrders.Where(x => x.Id != purchaseOrderModel.Entity.Id);
                        }

                        return !purchaseOrders.Any();
                    }
                }
                else
                {
                    return true;
                }
            }, () =>
            {
                RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DocumentNumber)
                         .MaximumLength(100)
                         .NotEmpty()
                         .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            })
            .Otherwise(() =>
            {
                // Runs only for a non-empty, already used number, so NotEmpty passes and
                // MaximumLength(0) always fails; the custom message is attached to that failure
                // and reports the number as already used.
                RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DocumentNumber)
                          .NotEmpty().MaximumLength(0)
                          .WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label"))
                          .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });

            // The exchange-rate rule applies only when CurrencyId is neither null nor zero, a
            // default currency exists, and the two ids differ; an order in the default currency
            // needs no exchange rate.
            When(purchaseOrderModel =>
            {
                using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Currency defaultCurrency = CurrencyModel.GetDefaultCurrency();
                    return !((int?)purchaseOrderModel.Entity.CurrencyId).IsNullOrZero() && defaultCurrency != null && purchaseOrderModel.Entity.CurrencyId != defaultCurrency.Id;
                }
            }, () =>
            {
                RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.ExchangeRateValue)
                        .NotNull()
                        .NotEqual(decimal.Zero)
                     .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));
            });

            // The error name here is the literal property name and not a resource label, unlike
            // the other rules.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DocumentNumberCounterId)
                .NotNull()
                .NotEqual(0)
                .WithName("DocumentNumberCounterId");

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DocumentDate)
               .NotEmpty()
            .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.SupplierId)
                .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.PaymentMethodId)
                 .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.CarriageTypeId)
                 .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.TransportTypeId)
                 .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));

            // ScalePrecision(7, 17) allows at most 17 significant digits with at most 7 after the
            // point, which leaves 10 before it: 1234567890.1234567 passes, while 12345678901
            // fails.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.Price)
                  .ScalePrecision(7, 17)
               .WithName(App.Resources.GetByKey("Entities.PurchaseOrder.Properties.AdditionalCosts.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.CurrencyId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));

            // With scale 15 and precision 25 the rate also allows 10 integer digits, but keeps up
            // to 15 decimals. This check applies whatever the currency, while the non-zero check
            // above applies only to foreign currencies.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.ExchangeRateValue)
                 .ScalePrecision(15, 25)
              .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));

            // Scale 4 within precision 7 leaves 3 integer digits, so 100.0000 passes and 1000
            // fails; Discount2 below follows the same limit and label.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.Discount1)
                .ScalePrecision(4, 7)
             .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.Discount2)
                .ScalePrecision(4, 7)
             .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DepositId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DeadlineId)
                 .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.PurchaseOrderReasonId)
                 .NotNull()
                 .NotEqual(0)
                 .WithName(App.Resources.GetByKey("Entities.PurchaseOrder.Properties.Reason.Label"));

            // Unlike the ids above, DestinationId and UserId have no NotNull, so a missing value
            // passes and only an explicit zero is rejected.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.DestinationId)
              .NotEqual(0)
              .WithName(App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"));

            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.UserId)
              .NotEqual(0)
              .WithName(App.Resources.GetByKey("Entities.UsersTableFieldApplicationFunctionalities.Properties.User.Label"));

            // This second rule on PurchaseOrderReasonId repeats the non-zero check under the
            // status label, so a zero reason id produces two errors with different names.
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.PurchaseOrderReasonId)
            .NotEqual(0)
            .WithName(App.Resources.GetByKey("Entities.Default.Properties.Status.Label"));
        }
    }
}
