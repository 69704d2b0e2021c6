/*
 * Loads, validates, soft-deletes and updates production order rows, and works out derived values
 * for them. The read methods open a short-lived context and query without tracking, so the
 * entities they return are detached. The static helpers that take a dbContext only change or read
 * tracked data and never call SaveChanges. Closing a row spreads to its reservation rows and
 * requirements. Shipping quantity sums outbound transaction rows over the row's deliveries. The
 * earliest production date is the latest free date across the row's routing machines, with
 * subcontractor machines dated through _getSubcontractorMachineLoad. Inherited notes come from the
 * product, its BOM and the order's customer.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using FluentValidation;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Services;
using System.Data.Entity.Migrations;
using Microsoft.Win32;

namespace ERP.Core.Models;

public partial class ProductionOrderRowModel : BaseModel<ERP.Database.ProductionOrderRow, IGenericTable<ITableField>>
{
    #region LIFECYCLE FUNCTIONS

    /// <summary>
    /// Adds each include path by name, then returns the first row with this id, or null when there
    /// is none. The context is disposed on return, so any related data the caller needs must be
    /// asked for through defaultIncludes.
    /// </summary>
    public override ERP.Database.ProductionOrderRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            var query = dbContext.ProductionOrderRows.AsQueryable();

            if (defaultIncludes != null)
            {
                foreach (var defaultInclude in defaultIncludes)
                {
                    query = query.Include(defaultInclude);
                }
            }

            var finalQuery = query
                .Where(x => x.Id == id)
                .AsNoTracking();

            var entity = finalQuery.FirstOrDefault();
            return entity;
        }
    }

    /// <summary>
    /// Applies the caller's predicate with the same include handling as GetEntity. ToList runs the
    /// query inside the using block; a deferred query would otherwise run only after the context
    /// had been disposed.
    /// </summary>
    public override IEnumerable<ERP.Database.ProductionOrderRow> GetEntities(System.Linq.Expressions.Expression<Func<ERP.Database.ProductionOrderRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            var query = dbContext.ProductionOrderRows.AsQueryable();

            if (defaultIncludes != null)
            {
                foreach (var defaultInclude in defaultIncludes)
                {
                    query = query.Include(defaultInclude);
                }
            }

            var finalQuery = query
                .Where(predicate)
                .AsNoTracking()
                .ToList();

            return finalQuery.AsEnumerable();
        }
    }

    public override bool Validate()
    {
        // The validators are created on the first call and kept for later calls, so they are in
        // place before base.Validate runs.
        Validator ??= new ProductionOrderRowValidator();
        WarningValidator ??= new ProductionOrderRowWarningValidator();
        return base.Validate();
    }

    /// <summary>
    /// Deletes the model's current entity through the id overload, inside the caller's context.
    /// </summary>
    public override bool Delete(ErpDatabaseContainer dbContext)
    {
        return Delete(Entity.Id, dbContext);
    }

    /// <summary>
    /// Soft delete: the row, its deliveries and its routings are flagged IsDeleted and nothing is
    /// removed. First throws when no row has this id. Only a context created here is disposed; a
    /// context passed in by the caller stays open.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
        var shouldCloseDbContext = false;
        if (dbContext == null)
        {
            dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            shouldCloseDbContext = true;
        }

        // Both collections are loaded in this single query, so the loops below flag every delivery
        // and routing of the row.
        var productionOrderRow = dbContext.ProductionOrderRows.Include("ProductionOrderRowRoutings").Include("Deliveries").Where(x => x.Id == id).First();

        foreach (var delivery in productionOrderRow.Deliveries)
        {
            delivery.IsDeleted = true;
        }

        foreach (var productionOrderRow_ProductionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings)
        {
            productionOrderRow_ProductionOrderRowRouting.IsDeleted = true;
        }

        productionOrderRow.IsDeleted = true;

        var dbResult = dbContext.SaveChanges();

        if (shouldCloseDbContext)
        {
            dbContext.Dispose();
        }

        // SaveChanges counts every changed entity, so any positive count means the save
        // succeeded.
        return dbResult > 0;
    }

    /// <summary>
    /// Changes tracked entities only, so the caller must save. IsClosedByOrder marks reservations
    /// that this row closed, and reopening clears only those. For example, with A open and B
    /// already closed, closing the row sets A closed and by-order and leaves B alone; reopening
    /// then reopens A only.
    /// </summary>
    public static void SetProductionOrderRowIsClosed(ERP.Database.ErpDatabaseContainer dbContext, ERP.Database.ProductionOrderRow productionOrderRow, bool isClosed)
    {
        productionOrderRow.IsClosed = isClosed;

        var reservationRowsToClose = dbContext.ReservationRows.Where(x => (x.ProductionOrderRowId == productionOrderRow.Id) && !x.IsDeleted);

        foreach (var reservationRowToClose in reservationRowsToClose)
        {
            if (isClosed)
            {
                if (!reservationRowToClose.IsClosed)
                {
                    reservationRowToClose.IsClosed = isClosed;
                    reservationRowToClose.IsClosedByOrder = isClosed;
                }
            }
            else
            {
                if (reservationRowToClose.IsClosedByOrder)
                {
                    reservationRowToClose.IsClosed = isClosed;
                    reservationRowToClose.IsClosedByOrder = isClosed;
                }
            }
        }

        // Both status ids come from settings. Closing moves RequestMade requirements to
        // ClosedByOrder, and reopening moves back only the ClosedByOrder ones, so requirements
        // with any other status are never touched.
        var closedByOrder = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:ClosedByOrder");
        var made = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

        if (isClosed)
        {
            var requirementsToClose = dbContext.Requirements.Where(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted && x.StatusId == made);
            foreach (var requirementToClose in requirementsToClose)
            {
                requirementToClose.StatusId = closedByOrder;
            }
        }
        else
        {
            var requirementsToUnclose = dbContext.Requirements.Where(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted && x.StatusId == closedByOrder);
            foreach (var requirementToUnclose in requirementsToUnclose)
            {
                requirementToUnclose.StatusId = made;
            }
        }
    }

    /// <summary>
    /// Keeps the lots in step with the row, ignoring deleted lots. With no live lots, one new lot
    /// is added with the row's quantity and date. With exactly one, that lot takes the row's
    /// values. With two or more, every lot is left as it is.
    /// </summary>
    public static void UpdateProductionOrderRowLotsQuantity(ERP.Database.ProductionOrderRow productionOrderRow)
    {
        var lots = productionOrderRow.ProductionOrderRowLots.Where(x => !x.IsDeleted).ToList();
        if (!lots.Any())
        {
            productionOrderRow.ProductionOrderRowLots.Add(new ProductionOrderRowLot
            {
                ProductionQuantity = productionOrderRow.ProductionQuantity,
                ProductionDate = productionOrderRow.ProductionDate,
                HandledByMES = false
            });
        }
        else if (lots.Count == 1)
        {
            lots.First().ProductionQuantity = productionOrderRow.ProductionQuantity;
            lots.First().ProductionDate = productionOrderRow.ProductionDate;
        }
    }

    /// <summary>
    /// Opens its own context with lazy loading off, so only the explicit includes are loaded. Sums
    /// MainQuantity over non-deleted rows of non-deleted outbound transactions on non-deleted
    /// deliveries. For example, outbound rows of 10 and 5 on one delivery and 3 on another give 18;
    /// with none, the result is zero.
    /// </summary>
    public static decimal GetShippingQuantity(ERP.Database.ProductionOrderRow productionOrderRow)
    {
        var outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

        var result = decimal.Zero;
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            dbContext.Configuration.LazyLoadingEnabled = false;

            var deliveries = dbContext.Deliveries.Include(x => x.ProductTransactionRows)
                                                    .Include("ProductTransactionRows.ProductTransaction")
                                                    .Include("ProductTransactionRows.ProductTransaction.TransactionType")
                                                    .Where(x => !x.IsDeleted &&
                                                                x.ProductionOrderRowId == productionOrderRow.Id).ToList();

            foreach (var delivery in deliveries)
            {
                var productTransactionRows = delivery.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == outboundId && !x.IsDeleted && !x.ProductTransaction.IsDeleted);
                if (productTransactionRows != null && productTransactionRows.Any())
                {
                    result += productTransactionRows.Sum(x => x.MainQuantity);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Collects notes from three sources in turn. For each source, the linking rules are filtered
    /// by entity name to get usage ids, and then non-deleted notes with those usages and a matching
    /// TableRecordId are appended. Each rule's NoteUsage must be loaded. A note found twice is not
    /// removed as a duplicate.
    /// </summary>
    public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
    {
        var inheritedNotes = new List<Note>();

        #region PRODUCT

        if (!MathExtensions.IsNullOrZero(Entity.ProductId))
        {
            var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(ERP.Database.Product)).Select(x => x.NoteUsageId).ToList();
            inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && (x.TableRecordId == Entity.ProductId)).ToList()).ToList();
        }

        #endregion PRODUCT

        #region BOM

        if (!MathExtensions.IsNullOrZero(Entity.ProductId))
        {
            var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(ERP.Database.Bom)).Select(x => x.NoteUsageId).ToList();

            // DefaultIfEmpty(0) gives 0 when the product has no BOM, and the check below then
            // skips the lookup. With several BOMs, First takes one of them with no ordering
            // applied.
            var bomId = dbContext.Boms.Where(x => x.ProductId == Entity.ProductId).Select(x => x.Id).DefaultIfEmpty(0).First();

            if (!MathExtensions.IsNullOrZero(bomId))
            {
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && (x.TableRecordId == bomId)).ToList()).ToList();
            }
        }

        #endregion BOM

        #region CUSTOMER

        if (!MathExtensions.IsNullOrZero(Entity.ProductionOrderId))
        {
            // First throws when the order id does not exist.
            var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
            var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(ERP.Database.Customer)).Select(x => x.NoteUsageId).ToList();
            inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && (x.TableRecordId == order.CustomerId)).ToList()).ToList();
        }

        #endregion CUSTOMER

        return inheritedNotes;
    }

    /// <summary>
    /// Overload that opens and disposes its own context around the main overload.
    /// </summary>
    public static DateTime? GetMinProductionDate(ERP.Database.ProductionOrderRow productionOrderRow, IEnumerable<int> machineids = null)
    {
        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            return GetMinProductionDate(dbContext, productionOrderRow, machineids);
        }
    }

    /// <summary>
    /// Returns the maximum of the collected free dates, or null when no machine gives one. When no
    /// machine ids are passed, the row's non-deleted routings supply them, so those routings must
    /// be loaded. With ShouldUseFirstDate set, second free dates are left out. Example: A is free
    /// on the 3rd and then the 5th, and B on the 4th. With the setting off the result is the 5th;
    /// with it on, the 4th.
    /// </summary>
    public static DateTime? GetMinProductionDate(ERP.Database.ErpDatabaseContainer dbContext, ERP.Database.ProductionOrderRow productionOrderRow, IEnumerable<int> machineids = null)
    {
        List<DateTime> tmpResult = new List<DateTime>();
        if (machineids == null)
        {
            machineids = productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Select(x => x.MachineId);
        }

        int corrugatorGroupId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
        int singleCorrugatorGroupId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
        int bagsCorrugatorGroupId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
        int subContractorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
        var corrugatorMachineGroupIds = new List<int>() { corrugatorGroupId, singleCorrugatorGroupId, bagsCorrugatorGroupId };

        var shouldUseFirstDate = AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldUseFirstDate");

        // Both dates start at today and carry across iterations. A subcontractor machine is dated
        // from the values left by earlier machines, so the order of the machine ids can change the
        // result.
        DateTime firstDate = DateTime.Today, secondDate = DateTime.Today;
        foreach (var machineId in machineids)
        {
            var machine = dbContext.Machines.AsNoTracking().Where(x => x.Id == machineId).FirstOrDefault();

            if (machine == null)
            {
                continue;
            }

            if (machine.MachineGroupId == subContractorMachineGroupId)
            {
                // Each of the two lookups starts from its own base date. secondDate is updated
                // even when ShouldUseFirstDate stops it from being collected.
                var date = _getSubcontractorMachineLoad(dbContext, productionOrderRow, machineId, firstDate);
                var secondDate1 = _getSubcontractorMachineLoad(dbContext, productionOrderRow, machineId, secondDate);
                if (date != null)
                {
                    firstDate = date.Value;
                    tmpResult.Add(firstDate);
                }
                if (secondDate1 != null)
                {
                    secondDate = secondDate1.Value;
                    if (!shouldUseFirstDate)
                    {
                        tmpResult.Add(secondDate);
                    }
                }
                continue;
            }


            var tmp = new List<DateTime>();
            // When CustomizedCode.IsZALVIFEN() is true, machines in the three corrugator groups
            // are skipped and add no dates.
            if (CustomizedCode.IsZALVIFEN() && corrugatorMachineGroupIds.Contains(machine.MachineGroupId))
            {
                continue;
            }
            if (machine.FirstFreeDate != null)
            {
                // firstDate is updated here so that a later subcontractor machine counts its lead
                // time from this date.
                firstDate = machine.FirstFreeDate ?? DateTime.Today;
                tmp.Add(machine.FirstFreeDate.Value);
            }

            if (!shouldUseFirstDate && machine.SecondFreeDate != null)
            {
                secondDate = machine.SecondFreeDate ?? DateTime.Today;
                tmp.Add(machine.SecondFreeDate.Value);
            }

            if (tmp.Any())
            {
                tmpResult.AddRange(tmp);
            }
        }

        if (tmpResult.Any())
        {
            return tmpResult.Max();
        }

        return null;
    }

    /// <summary>
    /// Returns null when the row or its product is missing. Lead time comes from the first
    /// non-deleted BOM component whose routing is on this machine and has subcontractor work, and
    /// is 0 when there is none. The delay from OrderLeadTimeHelper is rounded up to whole days (2.3
    /// becomes 3) and added to the start date. That date then goes through GetValidDate.
    /// </summary>
    public static DateTime? _getSubcontractorMachineLoad(ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow, int machineId, DateTime shippingToSubcontractorDate)
    {
        if (productionOrderRow == null)
        {
            return null;
        }

        if (MathExtensions.IsNullOrZero(productionOrderRow.ProductId))
        {
            return null;
        }

        var leadTime = (decimal)dbContext.BomComponents
            .Where(x => x.Bom.ProductId == productionOrderRow.ProductId).Where(x => !x.IsDeleted).Where(x => x.BomRoutingId != null).Where(x => x.BomRouting.MachineId == machineId).Where(x => x.BomRouting.SubcontractorWorkId != null).
            Select(x => x.BomRouting.SubContractorWork.LeadTime).DefaultIfEmpty(0).FirstOrDefault();

        var leadTimeDelay = OrderLeadTimeHelper.GetValidDelay(shippingToSubcontractorDate, leadTime, dbContext);
        return OrderLeadTimeHelper.GetValidDate(shippingToSubcontractorDate.AddDays((int)Math.Ceiling(leadTimeDelay)), dbContext, true);
    }
    #endregion LIFECYCLE FUNCTIONS
}
