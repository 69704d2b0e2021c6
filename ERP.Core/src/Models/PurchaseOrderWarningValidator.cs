/*
 * Reports, as a validation failure, each product that appears on more than one non-deleted
 * purchase order row. Each message lists that product's row numbers.
 */
using FluentValidation;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PurchaseOrderWarningValidator : AbstractValidator<BaseModel<PurchaseOrder, IGenericTable<ITableField>>>
    {
        public PurchaseOrderWarningValidator()
        {
            RuleFor(purchaseOrderModel => purchaseOrderModel.Entity.PurchaseOrderRows)
				.Custom((purchaseOrderRows, context) =>
				{
					// Rows marked deleted are skipped, so a removed duplicate does not trigger a
					// warning.
					foreach (var purchaseOrderRow in purchaseOrderRows.Where(x => !x.IsDeleted).GroupBy(x => x.ProductId))
					{
                        var rowNumbers = purchaseOrderRow.Select(x => x.RowNumber).ToList();

                        // For example, one product on rows 2 and 5 gives one failure that lists
                        // "2, 5".
                        if (rowNumbers.Count > 1)
                        {
                            context.AddFailure(string.Format(Resources.PurchaseOrders_Validator_Message_SameProduct, rowNumbers.Select(x => $"{x}").JoinWith(", ")));
                        }
                    }
                });
        }
    }
}
