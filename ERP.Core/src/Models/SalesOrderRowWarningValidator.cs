/*
 * Checks a sales order row for warning conditions, each rule adding a message through a separate
 * FluentValidation custom rule. The rules cover production cost, the limits of a linked contract
 * row, agreement with a linked quote row, other rows that share the customer reference, and a
 * minimum price per square metre taken from the product's bill of materials. Every rule that reads
 * data opens its own database container on the selected connection string and disposes of it when
 * the rule ends. Rules don't depend on one another, so one run can collect several messages.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class SalesOrderRowWarningValidator : AbstractValidator<BaseModel<SalesOrderRow, IGenericTable<ITableField>>>
    {
        public SalesOrderRowWarningValidator()
        {
            RuleFor(salesorderRowModel => salesorderRowModel.Entity)
                .Custom(
                    (salesOrderRow, context) => {
                        // The row only counts as failing when the comparison yields a non-empty
                        // error text; the valid flag and the passed message are ignored here.
                        SalesOrderRowValidator.GetProductionCostComparison(salesOrderRow, out bool isValidRow, out string validationPassedMessageText, out string validationErrorMessageText);
                        if (!string.IsNullOrEmpty(validationErrorMessageText))
                        {
                            context.AddFailure(validationErrorMessageText);
                        }
                    });

            RuleFor(salesorderRowModel => salesorderRowModel)
            .Custom((salesorderRowModel, context) => {
                // A null or zero ContractRowId means the row has no contract, so no database work
                // is done.
                if (!salesorderRowModel.Entity.ContractRowId.IsNullOrZero())
                {
                    using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The contract's SalesOrderRows are loaded eagerly because the quantity
                        // check below sums them. First throws if no contract row has that Id.
                        var contractRow = databaseContainer.ContractRows
                                                            .Where(x => x.Id == salesorderRowModel.Entity.ContractRowId)
                                                            .Include(nameof(ContractRow.SalesOrderRows))
                                                            .First();

                        // The date check runs only when the flag is set and holds false; a null
                        // flag or a true flag skips it.
                        if (contractRow.isExpirationDateCheckEnabled.HasValue)
                        {
                            if (!contractRow.isExpirationDateCheckEnabled.Value)
                            {
                                if (salesorderRowModel.Entity.ShippingDate > contractRow.ExpirationDate)
                                {
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractDate);
                                }
                            }
                        }
                        if (contractRow.isQuantityCheckEnabled.HasValue)
                        {
                            if (!contractRow.isQuantityCheckEnabled.Value)
                            {
                                // Deleted rows and the row being validated are left out of the
                                // sum, so an edited row isn't counted twice before its current
                                // Quantity is added back.
                                var totalOrderRowsQuantity = contractRow.SalesOrderRows.Where(x => !x.IsDeleted && x.Id != salesorderRowModel.Entity.Id).Sum(x => x.Quantity);
                                var totalOrderRowsQuantityPlusCrrentQuantity = (salesorderRowModel.Entity.Quantity) + totalOrderRowsQuantity;

                                // Example: contract Quantity 100, other live rows totalling 60 and
                                // this row at 50 give 110, which exceeds 100 and adds the quantity
                                // warning.
                                if (totalOrderRowsQuantityPlusCrrentQuantity > contractRow.Quantity)
                                {
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractQuantity);
                                }
                            }
                        }
                    }
                }
            });

            RuleFor(salesorderRowModel => salesorderRowModel)
             .Custom((salesorderRowModel, context) => {
                 // The quote checks run only when the row comes from a quote row.
                 if (!salesorderRowModel.Entity.QuoteRowId.IsNullOrZero())
                 {
                     using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                     {
                         // First throws if the referenced quote row doesn't exist.
                         var quoteRow = databaseContainer.QuoteRows
                                                            .Where(x => x.Id == salesorderRowModel.Entity.QuoteRowId)
                                                            .First();

                         // Quantity and price are checked separately, so a row that differs in
                         // both gets two messages.
                         if (quoteRow.Quantity != salesorderRowModel.Entity.Quantity)
                         {
                             context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_QuoteQuantity);
                         }
                         if (quoteRow.Price != salesorderRowModel.Entity.Price)
                         {
                             context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_QuotePrice);
                         }
                     }
                 }
             });

            RuleFor(salesOrderRowModel => salesOrderRowModel)
                .Custom((salesOrderRowModel, context) =>
                {
                    // This rule applies only when the customization check returns true; otherwise
                    // it returns without querying.
                    if (!CustomizedCode.IsRalvatia())
                        return;

                    using (var dataBaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The empty-reference test sits inside the query predicate, so a row with
                        // no CustomerReference matches nothing. Order and Customer are included
                        // because the message below reads the document number, date and customer
                        // name.
                        var sameReferenceOrders = dataBaseContext.SalesOrderRows.Where(x => !string.IsNullOrEmpty(salesOrderRowModel.Entity.CustomerReference)
                                                                                            && x.Id != salesOrderRowModel.Entity.Id
                                                                                                && x.CustomerReference == salesOrderRowModel.Entity.CustomerReference).Include(x => x.Order).Include(x => x.Order.Customer).ToList();

                        if (sameReferenceOrders.Count > 0)
                        {
                            // Despite its name, this variable builds the warning text: a label, a
                            // colon and then one line per matching row.
                            string validationPassedMessageText = App.Resources.GetByKey("Orders.Warning.OrdersWithSameReferenceAlreadyExisting.Label") + ":";

                            foreach (var orderRow in sameReferenceOrders)
                            {
                                // Each line is the document number followed by the row number plus
                                // one in two digits, then the order date and the customer's Name1.
                                // For example, RowNumber 0 on document SO10 gives SO1001.
                                validationPassedMessageText = $"{validationPassedMessageText}{Environment.NewLine}{orderRow.Order.DocumentNumber}{(orderRow.RowNumber + 1).ToString("00")}-{orderRow.Order.Date.ToString("dd/MM/yyyy")}-{orderRow.Order.Customer.Name1}";
                            }

                            context.AddFailure(validationPassedMessageText);
                        }
                    }
                });

            // The model is cast to SalesOrderRowModel here because PriceMQ is read from that type.
            RuleFor<SalesOrderRowModel>(salesOrderRowModel => salesOrderRowModel as SalesOrderRowModel)
                .Custom((salesOrderRowModel, context) =>
                {
                    using (var dataBaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Any is checked first so that First on the same filter below can't fail
                        // for a product without a live BOM detail.
                        if (dataBaseContext.BomDetails.Where(x => x.Bom.ProductId == salesOrderRowModel.Entity.ProductId && x.IsDeleted == false).Any())
                        {
                            var bomDetail = dataBaseContext.BomDetails.Where(x => x.Bom.ProductId == salesOrderRowModel.Entity.ProductId && x.IsDeleted == false).Include(x => x.Bom).First();
                            // FirstOrDefault leaves quality null when the BOM detail's production
                            // quality is missing, and the next check then skips the price floor.
                            var quality = dataBaseContext.Qualities.Where(x => x.Id == bomDetail.ProductionQualityId).FirstOrDefault();

                            // Rows with a quantity of zero or less skip the price floor entirely.
                            if (quality != null && salesOrderRowModel.Entity.Quantity > 0)
                            {
                                // Box and sheet BOMs are held to different minimum square-metre
                                // prices from the quality; other BOM types get no price check.
                                if (bomDetail.Bom.Type == (int)BomType.Box)
                                {
                                    if (salesOrderRowModel.PriceMQ < quality.MinimumFinishedGoodM2Price)
                                    {
                                        context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_Price);
                                    }
                                }

                                if (bomDetail.Bom.Type == (int)BomType.SHEET)
                                {
                                    if (salesOrderRowModel.PriceMQ < quality.MinimumSheetsFinishedGoodM2Price)
                                    {
                                        context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_Price);
                                    }
                                }
                            }
                        }
                    }
                });
        }
    }
}
