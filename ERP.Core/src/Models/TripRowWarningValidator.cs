/*
 * Adds a blocked-customer failure when a new trip row points at a delivery whose sales order
 * customer is blocked. A single custom rule checks the entity's flags and delivery id, and only
 * then loads the delivery with its order row, order and customer through a short-lived, untracked
 * database context. It fails on a manual block, or else on one of two specific block ids.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// A validator for <see cref="TripRow"/>.
    /// </summary>
    public class TripRowWarningValidator : AbstractValidator<BaseModel<TripRow, IGenericTable<ITableField>>>
    {
        #region methods

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowWarningValidator"/> class.
        /// </summary>
        public TripRowWarningValidator()
        {
            // The rule targets the whole model so the lambda can read the entity and add failures
            // directly.
            this.RuleFor(tripRowModel => tripRowModel)
                .Custom((tripRowModel, context) =>
                {
                    // Existing rows and rows whose delivery id is null or 0 skip the database
                    // query entirely.
                    if (tripRowModel.Entity.IsNew
                        && !MathExtensions.IsNullOrZero((int?)tripRowModel.Entity.DeliveryId))
                    {
                        using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if no delivery has this id; Include fetches the
                            // customer chain in the same query.
                            var delivery = container.Deliveries
                                .AsNoTracking()
                                .Include(x => x.SalesOrderRow.Order.Customer)
                                .Where(x => x.Id == tripRowModel.Entity.DeliveryId)
                                .First();
                            // A delivery without a sales order row stops here, before
                            // SalesOrderRow is dereferenced.
                            if (!MathExtensions.IsNullOrZero(delivery.SalesOrderRowId)
                                && delivery.SalesOrderRow.Order.Customer.IsRiskBlockingsBypassActive)
                            {
                                // A manual block fails regardless of the BlockId value.
                                if (delivery.SalesOrderRow.Order.Customer.IsBlockIdManual)
                                {
                                    context.AddFailure(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                }
                                else
                                {
                                    // Any other non-zero block id, or none, adds no failure.
                                    if (!MathExtensions.IsNullOrZero(delivery.SalesOrderRow.Order.Customer.BlockId)
                                        && (delivery.SalesOrderRow.Order.Customer.BlockId == CustomerModel.BlockedId
                                        || delivery.SalesOrderRow.Order.Customer.BlockId == CustomerModel.ShippingsBlockId))
                                    {
                                        context.AddFailure(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                    }
                                }
                            }
                        }
                    }
                });
        }

        #endregion methods
    }
}
