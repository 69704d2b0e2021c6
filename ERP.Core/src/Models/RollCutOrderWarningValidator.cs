/*
 * Checks an order against the blocking state of its customer, read through a fresh database
 * context. Customers whose block id equals CustomerModel.BlockedId or OrdersBlockId fail the order
 * outright. A production-orders block fails the order only when it carries new, undeleted
 * production rows.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;

namespace ERP.Core.Models
{

    public class RollCutOrderWarningValidator : AbstractValidator<BaseModel<Order, IGenericTable<ITableField>>>
    {

        public RollCutOrderWarningValidator()
        {
            RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int customerId = orderModel.Entity.CustomerId;
                    // Only customers with IsRiskBlockingsBypassActive are matched. Any other
                    // customer yields the default block id, which IsNullOrZero treats as no block.
                    var customer = dbContext.Customers.Where(x => x.Id == customerId && x.IsRiskBlockingsBypassActive)
                        .Select(x => x.BlockId).FirstOrDefault();

                    if (!customer.IsNullOrZero())
                    {
                        // These are separate checks, so each block id is tested against both
                        // branches independently.
                        if (customer == CustomerModel.BlockedId || customer == CustomerModel.OrdersBlockId)
                        {
                            context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                        }
                        if (customer == CustomerModel.ProductionOrdersBlockId)
                        {
                            // Existing or deleted production rows are ignored, so only rows being
                            // newly added trigger the production block.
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
