/*
 * Checks a delivery, wrapped in a generic base model, with FluentValidation rules declared once in
 * the constructor. Mode, shipping date, quantity and destination must be set, and the customer
 * reference fields must stay within limits. Two conditional blocks add rules only when their
 * customization checks return true. One makes the customer reference mandatory. The other loads
 * the chosen destination from the database and rejects it when its distance or transport area is
 * missing.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Linq;

namespace ERP.Core.Models
{
    public class DeliveryValidator : AbstractValidator<BaseModel<Delivery, IGenericTable<ITableField>>>
    {
        public DeliveryValidator()
        {
            // Zero is treated like null here, so an id of 0 fails as "not chosen".
            RuleFor(deliveryModel => deliveryModel.Entity.DeliveryModeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_SalesOrder_Properties_DeliveryMode_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.ShippingDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_Delivery_Properties_ShippingDate_Label);

            RuleFor(salesorderRowModel => salesorderRowModel.Entity.ShippingQuantity)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Order_Properties_Qt_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.DestinationId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_Destination_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.TransactionTypeId)
                .NotEqual(0)
                .WithName(Resources.Entities_ProductTransaction_Properties_TransactionType_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);

            // Only the exact value int.MaxValue is rejected by this bound.
            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_Default_Properties_Date_Label);

            // The condition ignores the model and is evaluated on each validation, adding to the
            // unconditional length rule above rather than replacing it.
            When(salesorderRowModel => CustomizedCode.IsDraderel(), () =>
            {
                RuleFor(deliveryModel => deliveryModel.Entity.CustomerReference)
                .MaximumLength(50)
                .NotNull()
                .NotEmpty()
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);
            });

            When(deliveryModel => CustomizedCode.IsRalvoro(), () =>
            {
                RuleFor(deliveryModel => deliveryModel.Entity.DestinationId)
                    .Custom((destinationId, context) =>
                        {
                            // Unset ids skip the lookup; the unconditional destination rule
                            // already reports them.
                            if (!destinationId.IsNullOrZero())
                            {
                                // A fresh context is opened for each validation and disposed right
                                // after the query.
                                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    var destination = db.Destinations
                                    .Where(x => x.Id == destinationId && !x.IsDeleted)
                                    .FirstOrDefault();

                                    // A missing or deleted destination yields null and adds no
                                    // failure from this rule.
                                    if (destination != null)
                                    {
                                        // Either missing value alone is enough to fail, e.g. a
                                        // distance with no transport area.
                                        if (destination.Distance == null || destination.TransportAreaId == null)
                                        {
                                            context.AddFailure("Destino con dati incorretti!");
                                        }
                                    }
                                }
                            }
                        });
            });
        }
    }
}
