/*
 * Saves a sales order row after its delivery edits pass validation. When delivery dates are
 * master, it first recomputes the row's shipping date from lead time. When trips are managed, it
 * then logs the matching production order row for sync, unless that row's product routes through
 * exactly one machine and that machine is marketed. If validation fails, nothing is saved or
 * logged.
 */
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Core.Helpers;
using ERP.Core.ViewModels.BomsViews;
using FluentValidation.Results;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using ERP.Database.Views;
using ERP.Domain.Extensions;
using ERP.Domain.Components;
using ERP.Domain.Properties;






namespace ERP.Core.ViewModels.OrderRowsViews
{
            public partial class OrderRowsViewListViewModel : BaseViewListViewModel <OrderRowItem>
    {
        private static void UpdateSalesOrderRow(ErpDatabaseContainer dbContext, SalesOrderRow salesOrderRow, SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
                    // Called before the error checks so that the deliveries list reports its final
                    // state through HasErrors.
                    salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowClosed();

                    if (!salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors
                            && !salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model).Errors.Any())
                    {
                        if (OrderLeadTimeHelper.IsDeliveryDateMaster)
                        {
                            // Finds the production row by treating the sales order id as the
                            // production order id and matching the row number; FirstOrDefault
                            // leaves it null when none exists.
                            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber && x.IsDeleted == false).Include(x => x.Deliveries).FirstOrDefault();
                            var caculatedDelayInDaystuple = OrderLeadTimeHelper.GetMinimumShippingDate(dbContext, salesOrderRow.Order, salesOrderRowCollectionItemViewModel.Model.Entity, productionOrderRow);
                            // A null date and DateTime.MinValue both mean no shipping date was
                            // computed, so the stored date is kept.
                            if ((caculatedDelayInDaystuple.Item1 ?? DateTime.MinValue) != DateTime.MinValue)
                            {
                                var validatedDelay = OrderLeadTimeHelper.GetValidDelay(caculatedDelayInDaystuple.Item1.Value, (-1) * (caculatedDelayInDaystuple.Item3 ?? 0), dbContext);
                                // Ceiling rounds fractional delays up to whole days: a validated
                                // delay of 1.2 adds 2 days, and -1.5 gives -1, moving the date
                                // back 1 day, before GetValidDate adjusts the result.
                                salesOrderRowCollectionItemViewModel.SetCollectionItemShippingDate(OrderLeadTimeHelper.GetValidDate(caculatedDelayInDaystuple.Item1.Value.AddDays((int)Math.Ceiling(validatedDelay)), dbContext));
                            }
                        }                        
                        // Runs whenever validation passes, even when no shipping date was set.
                        dbContext.SaveChanges();

                    if (DRUtils.IsVelbeNorManagingTrips)
                    {
                        // Only rows flagged ShouldSync are considered, so an unflagged or deleted
                        // row skips logging entirely.
                        var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber && x.ProductionOrderId == salesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId && x.IsDeleted == false && x.ShouldSync == true).FirstOrDefault();
                        if (productionOrderRow != null)
                        {
                            var marketedMachinesIDs = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                            var marketedMachinesIdsList = dbContext.Machines.Where(x => x.MachineGroupId == marketedMachinesIDs && !x.IsDeleted).Select(x => x.Id).ToList();
                            var boms = dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId);
                            bool hasMarketedMachine;
                            // Counts non-deleted routed components across all BOMs of the product;
                            // zero or several components count as not marketed, so the row is
                            // logged.
                            if (boms.SelectMany(x => x.BomComponents.Where(bc => bc.BomRoutingId != null && !bc.IsDeleted)).Count() == 1)
                            {
                                var machineIds = boms.SelectMany(x => x.BomComponents.Where(bc => bc.BomRoutingId != null && !bc.IsDeleted)).Select(x => x.BomRouting.MachineId).ToList();
                                // With exactly one component, First takes its routing's machine
                                // and checks it against the marketed group.
                                hasMarketedMachine = marketedMachinesIdsList.Contains(machineIds.First());
                            }
                            else
                            {
                                hasMarketedMachine = false;
                            }

                            if (!hasMarketedMachine)
                            {
                                SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrder, productionOrderRow.Id, productionOrderRow.ProductionOrderId);
                            }
                        }
                    }
                    }
        }

    }
}
