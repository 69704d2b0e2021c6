/*
 * Builds FluentValidation rules for a purchase request model, checking fields of its entity plus a
 * product id read from the model itself. Rules split by request type: Production requests need a
 * machine and a deposit, while Purchase requests need supplier, payment, transport, currency and
 * deadline data, with extra reason and price checks switched by CustomizedCode.IsObnora() and
 * PurchaseValidationHelper.HasPurchaseValidationRules. The remaining rules apply to every request,
 * and the last block queries the database to keep document numbers unique within a calendar year.
 * Every display name comes from App.Resources, looked up once when the validator is constructed.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Linq;

namespace ERP.Core.Models
{
    public class PurchaseRequestValidator : AbstractValidator<BaseModel<PurchaseRequest, IGenericTable<ITableField>>>
    {
        public PurchaseRequestValidator()
        {
            // The When predicate is a lambda, so the request type is read on each validation run,
            // and the rules inside the block run only when it matches.
            When(purchaseRequestModel => purchaseRequestModel.Entity.Type == PurchaseRequestType.Production, () =>
            {
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.MachineId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.DepositId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"));
            });

            When(purchaseRequestModel => purchaseRequestModel.Entity.Type == PurchaseRequestType.Purchase, () =>
            {
                // Most ids here use only NotEqual(0), so a null value passes if the property is
                // nullable; PaymentMethodId is the only one that also needs NotNull.
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.SupplierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.MachineId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.PaymentMethodId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.CarriageTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.TransportTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.CurrencyId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
                // ScalePrecision(15, 25) allows at most 15 decimal places within 25 digits in
                // total.
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.ExchangeRateValue).ScalePrecision(15, 25).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));//OPTIONAL: Nullable decimal
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.DeadlineId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

                // The reason is required only for Purchase requests when
                // CustomizedCode.IsObnora() holds. For that case the unconditional price rules
                // below are turned off.
                When(purchaseRequestModel =>
                {
                    return CustomizedCode.IsObnora();
                }, () =>
                {                    
                    RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.PurchaseOrderReasonId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.PurchaseOrder.Properties.Reason.Label"));
                });

                // This block does not depend on IsObnora, so when the helper flag holds outside
                // IsObnora, both these strict rules and the looser price rules further down apply.
                When(purchaseRequestModel =>
                {
                    return PurchaseValidationHelper.HasPurchaseValidationRules;
                }, () =>
                {
                    // Prices here must be strictly positive: 0 or -1 fails. ScalePrecision(7, 17)
                    // allows up to 7 decimals within 17 digits, leaving at most 10 integer digits.
                    RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.ValuePerUnit).NotNull().NotEqual(decimal.Zero).GreaterThan(decimal.Zero).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"));
                    RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.InvoiceValuePerUnit).NotNull().NotEqual(decimal.Zero).GreaterThan(decimal.Zero).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceValuePerUnit.Label"));
                });
            });

            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.ProductionOrderRowId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));
            // ProductId is read from the model cast to PurchaseRequestModel, not from the entity
            // like the other rules.
            RuleFor(purchaseRequestModel => (purchaseRequestModel as PurchaseRequestModel).ProductId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // The quantity must be above zero with up to 4 decimals within 15 digits, for example
            // 2.5 passes while 0 and 1.23456 fail.
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.MainQuantity).ScalePrecision(4, 15).GreaterThan(decimal.Zero).NotEqual(decimal.Zero).NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            // Only the digit limits apply, so an invoice quantity of zero or below passes.
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.InvoiceQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.InvoiceMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"));

            // Outside IsObnora, prices must be present but may be zero or negative. With
            // IsObnora, Purchase requests get price checks only through the block above.
            When(purchaseRequestModel => !CustomizedCode.IsObnora(), () => {
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.ValuePerUnit).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"));
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.InvoiceValuePerUnit).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceValuePerUnit.Label"));
            });            

            // Discounts allow up to 4 decimals within 7 digits, for example 12.3456 passes while
            // 12.34567 fails on scale.
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.Discount1).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount1.Label"));
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.Discount2).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount2.Label"));
            
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.StatusId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"));
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.ApplicantUserId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.PurchaseRequests.Properties.ApplicantUser.Label"));
            // Unlike ApplicantUserId, only NotEqual(0) applies, so a null granting user passes if
            // the property is nullable.
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.GrantingUserId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.PurchaseRequests.Properties.GrantingUser.Label"));
            // NotEmpty rejects the type's default value, so an unset date fails even though it is
            // not null.
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.DocumentDate).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));
            RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.Type).NotNull().WithName(App.Resources.GetByKey("Entities.CheckList.Properties.CheckListType.Label"));

            // The predicate returns true when the document number is free or is not looked up,
            // choosing the normal rule; false means a duplicate was found and selects Otherwise.
            When(purchaseRequestModel =>
            {
                // The placeholder and blank numbers skip the lookup and take the normal branch,
                // where a blank number then fails NotEmpty while the placeholder passes.
                if (purchaseRequestModel.Entity.DocumentNumber != "#######" && !string.IsNullOrEmpty(purchaseRequestModel.Entity.DocumentNumber) && !string.IsNullOrWhiteSpace(purchaseRequestModel.Entity.DocumentNumber))
                {
                    // A new database context is opened on the selected connection string for every
                    // validation that reaches this point, and it is disposed when the using block
                    // ends.
                    using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A match is another non-deleted request with the same number and a
                        // DocumentDate in the same year, so reusing a number in a different year
                        // passes. Excluding the entity's own Id keeps a saved request from
                        // matching itself.
                        var query = database.PurchaseRequests.Where(x => x.Id != purchaseRequestModel.Entity.Id && !x.IsDeleted && x.DocumentNumber == purchaseRequestModel.Entity.DocumentNumber && x.DocumentDate.Year == purchaseRequestModel.Entity.DocumentDate.Year);
                        if (!purchaseRequestModel.Entity.IsNew) query = query.Where(x => x.Id != purchaseRequestModel.Entity.Id);
                        return !query.Any();
                    }
                }
                else
                {
                    return true;
                }
            }, () =>
            {
                // A free number must be non-empty and at most 150 characters long.
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.DocumentNumber).MaximumLength(150).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            }).Otherwise(() =>
            {
                // This branch runs only for a non-blank number already in use, so NotNull and
                // NotEmpty pass and MaximumLength(0) always fails, which reports the already-used
                // message.
                RuleFor(purchaseRequestModel => purchaseRequestModel.Entity.DocumentNumber).NotNull().NotEmpty().MaximumLength(0).WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label")).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });
        }
    }
}
