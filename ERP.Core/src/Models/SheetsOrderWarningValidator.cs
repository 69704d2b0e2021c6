/*
 * Checks an order model for two conditions and reports each one as a validation failure. The first
 * is another recent, non-deleted order from the same customer with the same customer reference.
 * The second is a block on the customer. Each rule opens its own database context against the
 * selected connection string and disposes it when the check ends. The block check applies only to
 * customers whose risk-blocking bypass flag is set.
 */
namespace ERP.Core.Models
{
    using ERP.Core.Properties;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;
    using FluentValidation;
    using System.Data.Entity;
    using System.Linq;

    public class SheetsOrderWarningValidator : AbstractValidator<Domain.BaseModel<Order, IGenericTable<ITableField>>>
    {
        public SheetsOrderWarningValidator()
        {
            this.RuleFor(orderModel => orderModel.Entity).Custom((order, context) =>
            {
                // An empty or null reference skips the lookup, so orders without a reference never
                // trigger the duplicate check.
                if (!string.IsNullOrEmpty(order.CustomerReference))
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Both sides are truncated to dates, so the comparison is strictly later
                        // by day. If today is the 15th, lastWeek falls on the 8th, so orders dated
                        // the 9th or later count and orders dated the 8th do not. The order's own
                        // Id is excluded so it does not match itself.
                        var lastWeek = System.DateTime.Now.AddDays(-7);
                        var existsOrdersWithSameCustomerRef = dbContext
                            .Orders
                            .Where(x => x.Id != order.Id && x.CustomerId == order.CustomerId
                            && x.CustomerReference == order.CustomerReference
                            && !x.IsDeleted && DbFunctions.TruncateTime(x.Date) > DbFunctions.TruncateTime(lastWeek))
                            .Any();
                        if (existsOrdersWithSameCustomerRef)
                        {
                            context.AddFailure(Resources.Orders_Warning_ExistsOrderWithSameReference_Label);
                        }
                    }
                }
            });

            this.RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customerId = orderModel.Entity.CustomerId;
                    // The block id is read only when IsRiskBlockingsBypassActive is true.
                    // Otherwise FirstOrDefault returns the default value, which IsNullOrZero
                    // treats as no block.
                    var blockId = dbContext.Customers.Where(x => x.Id == customerId && x.IsRiskBlockingsBypassActive).Select(x => x.BlockId).FirstOrDefault();
                    if (!MathExtensions.IsNullOrZero(blockId))
                    {
                        // A full block or an orders block fails regardless of the order's
                        // contents.
                        if (blockId == CustomerModel.BlockedId || blockId == CustomerModel.OrdersBlockId)
                        {
                            context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                        }
                        // A production-orders block fails only if the order has at least one new
                        // production row that is not deleted.
                        if (blockId == CustomerModel.ProductionOrdersBlockId)
                        {
                            if (orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.IsNew).Any())
                            {
                                context.AddFailure(Resources.Entities_Default_Properties_ProductionBlockedCustomer_Label);
                            }
                        }
                    }
                }
            });
        }
    }
}
