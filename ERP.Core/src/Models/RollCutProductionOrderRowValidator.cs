/*
 * Validates a roll-cut production order row with FluentValidation before it is accepted. The
 * constructor registers two groups of rules: one on the production order row held in the model's
 * Entity, and one on the sales order row that a RollCutProductionOrderRowModel carries. A final
 * custom rule validates each delivery of that sales order row that is not deleted. It copies their
 * failures into this validator's result. Each rule is labelled with a localized resource string,
 * so messages name the field as the user sees it.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Linq;
using System.Linq.Expressions;
using TomsToolbox.Essentials;

namespace ERP.Core.Models
{
    /// <summary>
    /// The generic model type is the base type, but every SalesOrderRow rule casts the instance to
    /// RollCutProductionOrderRowModel. This validator is therefore meant only for that derived
    /// model.
    /// </summary>
    public class RollCutProductionOrderRowValidator : AbstractValidator<BaseModel<ProductionOrderRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// FluentValidation runs rules in the order they are added here. The order only changes the
        /// order of the reported failures.
        /// </summary>
        public RollCutProductionOrderRowValidator()
        {
            // NotEqual(0) rejects an empty quantity. NotNull catches a missing value if the
            // property is nullable. Both failures appear under the same label.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.Quantity)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Order_Properties_Qt_Label);

            // An unset non-nullable DateTime holds default(DateTime), which equals
            // DateTime.MinValue, so NotEqual catches a date that was never assigned.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ProductionDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Properties.Resources.ComboBoxes_ContractReferences_Items_Production);

            // MaximumLength(50) accepts up to 50 characters. A 51-character reference fails, and a
            // null reference passes this length check.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Properties.Resources.Entities_Order_Properties_CustomerReference_Label);

            // LessThan(int.MaxValue) rejects only the single value int.MaxValue. Every smaller row
            // number, including zero and negatives, passes.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Properties.Resources.Entities_Default_Properties_RowNumber_Label);

            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Properties.Resources.Entities_Default_Properties_Date_Label);

            // With no NotNull, NotEqual(0) rejects only an explicit 0. The same pattern applies to
            // DeclarationId, SalesAgentId and VatId below.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CertificationId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Product_Properties_Certification_Label);

            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.DeclarationId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Product_Properties_Declaration_Label);

            // From here on, every rule reads from the SalesOrderRow of the cast model. They repeat
            // the reference, date and id checks applied to the Entity above, and add the
            // commercial fields.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.ShippingDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Properties.Resources.Entities_TabItem_Properties_Shipping_Label);

            // Price is checked only for presence. Any value, including zero or a negative amount,
            // passes.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.Price)
                .NotNull()
                .WithName(Properties.Resources.Entities_SalesOrderRow_Properties_Price_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CustomerReference)
                .MaximumLength(50)
                .WithName(Properties.Resources.Entities_Order_Properties_CustomerReference_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Properties.Resources.Entities_Default_Properties_RowNumber_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Properties.Resources.Entities_Default_Properties_Date_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CertificationId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Product_Properties_Certification_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.DeclarationId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Product_Properties_Declaration_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.SalesAgentId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label);

            // Lookup ids such as payment method, deadline, currency, carriage, transport and
            // measure unit must be present and non-zero. Zero is treated as no selection.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.PaymentMethodId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.DeadlineId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Default_Properties_Deadline_Label);

            // Both the order-level discounts and the row discounts need only be present. Discount1
            // and RowDiscount1 share one label, as do Discount2 and RowDiscount2.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.Discount1)
                .NotNull()
                .WithName(Properties.Resources.Entities_Default_Properties_Discount1_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.Discount2)
                .NotNull()
                .WithName(Properties.Resources.Entities_Default_Properties_Discount2_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.RowDiscount1)
                .NotNull()
                .WithName(Properties.Resources.Entities_Default_Properties_Discount1_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.RowDiscount2)
                .NotNull()
                .WithName(Properties.Resources.Entities_Default_Properties_Discount2_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CurrencyId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Default_Properties_Currency_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.ExchangeRateValue)
                .NotNull()
                .WithName(Properties.Resources.Entities_Default_Properties_ExchangeRate_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.VatId)
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Default_Properties_VatPercentage_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.CarriageTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Customer_Properties_CarriageType_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.TransportTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_Customer_Properties_TransportType_Label);

            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow.MeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(Properties.Resources.Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label);

            // Custom gives access to the validation context, so failures from nested delivery
            // models can be added to this row's result.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as RollCutProductionOrderRowModel).SalesOrderRow)
                .Custom((salesOrderRow, context) =>
            {
                // ToList materializes the non-deleted deliveries before each is wrapped in a new
                // DeliveryModel. Deleted deliveries are never validated.
                foreach (var deliveryModel in salesOrderRow.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)))
                {
                    // Validate returns false when the delivery has failures. Those failures are
                    // then read from Errors.
                    bool res = deliveryModel.Validate();

                    if (!res)
                    {
                        foreach (var validationFailure in deliveryModel.Errors)
                        {
                            // Each nested failure is re-added by message only, under this rule's
                            // property. A null message becomes an empty string so AddFailure still
                            // records the failure.
                            context.AddFailure(validationFailure.ErrorMessage ?? "");
                        }
                    }

                    // Each wrapper is created here solely for validation. It is disposed as soon
                    // as its errors have been copied.
                    deliveryModel.Dispose();
                }
            });
        }
    }
}
