/*
 * Collects failure messages for a production order row model through three independent
 * FluentValidation rules, each reporting through the validation context instead of throwing. The
 * first rule checks the row against its linked contract row's expiration date and total quantity.
 * The second compares the production date with machine free dates from the row's routings,
 * depending on machine load settings. The third lists open purchase order rows that deliver after
 * the production date. Rules that need stored data open their own database context on the selected
 * connection string and share no state.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows;

namespace ERP.Core.Models {
    public class ProductionOrderRowWarningValidator : AbstractValidator<BaseModel<ProductionOrderRow, IGenericTable<ITableField>>>
    {
        public ProductionOrderRowWarningValidator()
        {
            RuleFor(productionOrderRowModel => productionOrderRowModel).Custom((productionOrderRowModel, context) =>
            {
                // IsNullOrZero treats both null and 0 as no linked contract row, so the contract
                // checks are skipped entirely.
                if (!productionOrderRowModel.Entity.ContractRowId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the id matches no contract row. The Include loads the
                        // contract's production order rows, which the quantity sum below relies
                        // on.
                        var contractRow = dbContext.ContractRows.Where(x => x.Id == productionOrderRowModel.Entity.ContractRowId).Include(x => x.ProductionOrderRows).First();

                        // The date check runs only when the flag has a value and that value is
                        // false; null or true skips it.
                        if (contractRow.isExpirationDateCheckEnabled.HasValue)
                            if (!contractRow.isExpirationDateCheckEnabled.Value)
                                if (productionOrderRowModel.Entity.ProductionDate > contractRow.ExpirationDate)
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractDate);

                        if (contractRow.isQuantityCheckEnabled.HasValue)
                        {
                            if (!contractRow.isQuantityCheckEnabled.Value)
                            {
                                // Deleted rows and the row being validated are excluded, so a
                                // stored row's old quantity is not added to its edited one.
                                // Example: contract 1000, others 600, this row 500 gives 1100 >
                                // 1000 and a failure; this row 400 gives exactly 1000, which
                                // passes.
                                var othersProductionOrdersQuantity = contractRow.ProductionOrderRows.Where(x => !x.IsDeleted && x.Id != productionOrderRowModel.Entity.Id).Sum(x => x.Quantity);
                                var sumQuantity = productionOrderRowModel.Entity.Quantity + othersProductionOrdersQuantity;
                                if (sumQuantity > contractRow.Quantity)
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractQuantity);
                            }
                        }
                    }
                }
            });

            RuleFor(productionOrderRow => productionOrderRow.Entity).Custom((productionOrderRow, context) =>
            {
                // The check applies only when machine load is enabled and its own save validation
                // setting is off.
                if (DRUtils.IsMachineLoadEnabled && !DRUtils.ShouldMachineLoadValidateOrderSave)
                {
                    // Rows with ShouldSync false are skipped unless the setting asks for them to
                    // be validated too.
                    if (!DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse && !productionOrderRow.ShouldSync)
                        return;

                    var dates = new List<DateTime>();

                    using (var ctx = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Any non-deleted routing status record for this row skips the whole date
                        // comparison.
                        if (!ctx.ProductionOrderRowRoutingStatus.Where(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted).Any())
                        {
                            // An existing row whose stored production date equals the edited one
                            // is not rechecked, so only new rows or changed dates are compared.
                            if (!productionOrderRow.IsNew)
                            {
                                var db_productionDate = ctx.ProductionOrderRows.Where(x => x.Id == productionOrderRow.Id).Select(x => x.ProductionDate).FirstOrDefault();
                                if (db_productionDate == productionOrderRow.ProductionDate)
                                    return;
                            }

                            var corrugatorGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                            var singleCorrugatorGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                            var bagsCorrugatorGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                            var shouldFirstDateBeConsidered = AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldUseFirstDate");
                            // These group ids are used only to skip corrugator machines under the
                            // customization below.
                            var corrugatorsIds = new List<int> { corrugatorGroupId, singleCorrugatorGroupId, bagsCorrugatorGroupId };
                            foreach (var productionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted))
                            {
                                // A routing whose machine is not found adds no dates.
                                var machine = ctx.Machines.AsNoTracking().Where(x => x.Id == productionOrderRowRouting.MachineId).FirstOrDefault();

                                if (machine != null)
                                {
                                    if (CustomizedCode.IsZALVIFEN() && corrugatorsIds.Contains(machine.MachineGroupId))
                                        continue;

                                    if (machine.FirstFreeDate.HasValue)
                                        dates.Add(machine.FirstFreeDate.Value);

                                    // With the setting false both free dates are collected; with
                                    // it true only the first one counts.
                                    if (!shouldFirstDateBeConsidered)
                                    {
                                        if (machine.SecondFreeDate.HasValue)
                                            dates.Add(machine.SecondFreeDate.Value);
                                    }
                                }
                            }

                            // The latest collected date is the limit. Example: free dates 10/05
                            // and 12/05 with production on 11/05 fails and shows 12/05; production
                            // on 12/05 passes because the comparison is strict.
                            if (dates.Any() && productionOrderRow.ProductionDate < dates.Max())
                                context.AddFailure($"{Properties.Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate")} ({dates.Max():dd/MM/yyyy})");
                        }
                    }
                }
            });

            RuleFor(productionOrderRowModel => productionOrderRowModel).Custom((productionOrderRowModel, context) =>
            {
                // Only rows that are not new are checked.
                if (!productionOrderRowModel.Entity.IsNew)
                {
                    using (var ctx = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Matches purchase order rows linked to this row that are not deleted, not
                        // closed, and due for delivery after the production date.
                        var extraMGsProductionOrders = ctx.PurchaseOrderRows.Where(x => x.DeliveryDate > productionOrderRowModel.Entity.ProductionDate && !x.IsDeleted && x.ProductionOrderRowId != null && x.ProductionOrderRowId == productionOrderRowModel.Entity.Id && !x.IsClosed);
                        var purchaseOrders = extraMGsProductionOrders.Select(x => new
                        {
                            x.PurchaseOrder.DocumentNumber,
                            x.RowNumber,
                            x.DeliveryDate,
                            x.Product
                        }).ToList();
                        if (purchaseOrders.Any())
                        {
                            StringBuilder poStr = new StringBuilder();
                            poStr.AppendLine(Properties.Resources.Validator_ValidationRules_Custom_PurchaseOrders_Add_ProductionDate);
                            foreach (var po in purchaseOrders)
                                poStr.AppendLine(string.Format("{0}.{1:00} - {2:dd/MM/yyyy} - {3} {4}", po.DocumentNumber, (po.RowNumber + 1), po.DeliveryDate, po.Product.Code, po.Product.Description1));
                            // All matching rows are joined into a single failure: the heading line
                            // first, then one line for each purchase order row.
                            context.AddFailure(poStr.ToString());
                        }
                    }
                }
            });
        }
    }
}
