/*
 * Validates roll cut orders. Field rules check lengths, a required customer and non-default dates.
 * A custom rule then reads the customer's block status through its own context on the selected
 * connection string. Blocked or orders-blocked customers always fail, while production-blocked
 * customers fail only when the order adds production rows.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Linq;

namespace ERP.Core.Models
{
	/// <summary>
	/// Roll cut order validator.
	/// </summary>
	/// <seealso cref="FluentValidation.AbstractValidator{T}" />
	public class RollCutOrderValidator : AbstractValidator<BaseModel<Order, IGenericTable<ITableField>>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RollCutOrderValidator"/> class.
		/// </summary>
		public RollCutOrderValidator()
		{
			RuleFor(orderModel => orderModel.Entity.DocumentNumber).MaximumLength(30).WithName(Resources.Entities_Order_Properties_DocumentNumber_Label);
			RuleFor(orderModel => orderModel.Entity.Date).NotNull().NotEqual(DateTime.MinValue).WithName(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);
			RuleFor(orderModel => orderModel.Entity.CustomerId).NotNull().NotEqual(0).WithName(Resources.Entities_Default_Properties_Customer_Label);
			RuleFor(orderModel => orderModel.Entity.CustomerReference).MaximumLength(50).WithName(Resources.Entities_Order_Properties_CustomerReference_Label);
			RuleFor(orderModel => orderModel.Entity.CustomerReferenceRow).LessThan(int.MaxValue).WithName(Resources.Entities_Default_Properties_RowNumber_Label);
			RuleFor(orderModel => orderModel.Entity.CustomerReferenceDate).NotEqual(DateTime.MinValue).WithName(Resources.Entities_Default_Properties_Date_Label);

			RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
			{
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// A customer with the risk blocking bypass active matches no row, so the
					// result is null or zero and no block check runs; the same holds for an
					// unknown customer id.
					int? customerBlockId = dbContext.Customers.Where(x => x.Id == orderModel.Entity.CustomerId && !(x.IsRiskBlockingsBypassActive)).Select(x => x.BlockId).FirstOrDefault();

					if (!customerBlockId.IsNullOrZero())
					{
						if (customerBlockId == CustomerModel.BlockedId || customerBlockId == CustomerModel.OrdersBlockId)
						{
							context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
						}
						if (customerBlockId == CustomerModel.ProductionOrdersBlockId)
						{
							// Only rows that are new and not deleted count, so an order whose
							// production rows were all saved earlier passes for a
							// production-blocked customer.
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
