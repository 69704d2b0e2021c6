/*
 * Read-only computed properties for a sales order row: product text, open or closed status,
 * customer and commercial names, shipping dates, machine routing, pallet counts and quantities.
 * Most database-backed getters open their own context on the selected connection string, so each
 * read runs fresh queries; only ProducedQuantity keeps its result, in _producedQuantity, after the
 * first read. The production order row tied to this sales row is found through the sales order id
 * together with the row number. ToProduceQuantity builds on the cached ProducedQuantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Core.Exceptions;
using ERP.Domain;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity.Infrastructure;
using ERP.Core.Helpers;
using Humanizer;


namespace ERP.Core.Models;

public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
{
    /// <summary>
    /// Counts the pallets still in stock for the matching production row: received, not shipped,
    /// not downloaded. If there is no production row, or no pallet was ever received for it, it
    /// estimates the count from the ordered quantity and the routing's quantity per pallet.
    /// </summary>
    public int ReportUdcNumber
    {
        get
        {
            using (ErpDatabaseContainer db = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws if the sales order is missing, and productionOrderRow may be null
                // here, in which case the count is estimated from the routing.
                var order = db.Orders.Include($"ProductionOrderRows").First(x => x.Id == Entity.SalesOrderId);

                var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();

                // The fallback test counts every received pallet, including shipped ones. Once any
                // pallet exists, the else branch is used, and it can return 0 when all pallets
                // have left stock.
                if (productionOrderRow == null || db.Pallets.Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id).Count() == 0)
                {
                    var productId = 0;

                    // productId stays 0 when the row has no product, so the method returns 0
                    // without querying the bill of materials.
                    if (Entity != null && !MathExtensions.IsNullOrZero(Entity.ProductId)) productId = Entity.ProductId;

                    if (MathExtensions.IsNullOrZero(productId))
                        return 0;

                    // The query has no ordering, so if the product has several non-deleted BOM
                    // components, which one supplies the routing is not fixed.
                    var bomComponentForProduct = db.BomComponents
                        .Include($"BomRouting")
                        .Where(x => x.ProductId == productId && !x.IsDeleted)
                        .AsNoTracking().FirstOrDefault();

                    if (bomComponentForProduct != null)
                    {
                        if (bomComponentForProduct.BomRouting == null || bomComponentForProduct.BomRouting.QuantityPerPallet.IsNullOrZero()) return 0;

                        // Rounds up so a partial pallet counts as one: OrderedQuantity 250 with
                        // QuantityPerPallet 100 gives 2.5, which becomes 3.
                        return (int)Math.Ceiling(OrderedQuantity / (decimal)bomComponentForProduct.BomRouting.QuantityPerPallet);
                    }

                    return 0;
                }
                else
                {
                    return db.Pallets.Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && x.HasBeenDownloaded == false && !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id).Count();
                }
            }
        }
    }


    /// <summary>
    /// Counts only top-level pallets (no father pallet) received for the matching production row,
    /// whether or not they were later shipped or downloaded. It returns 0 when the order has no
    /// production rows or none matches this row number.
    /// </summary>
    public int OrderProducedPallets
    {
        get
        {
            using (ErpDatabaseContainer db = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var order = db.Orders.Include($"ProductionOrderRows").First(x => x.Id == Entity.SalesOrderId);
                if (order.ProductionOrderRows.Any())
                {
                    var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow != null)
                        return db.Pallets.Where(x => x.FatherPalletId == null && x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id).Count();
                    else
                        return 0;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// This property and the three description properties below return an empty string instead of
    /// null when no Product is attached to the entity.
    /// </summary>
    public string ProductCode
    {
        get
        {
            if (Entity.Product != null)
                return Entity.Product.Code;

            return string.Empty;
        }
    }


    public string ProductDescription1
    {
        get
        {
            if (Entity.Product != null)
                return Entity.Product.Description1;

            return string.Empty;
        }
    }

    public string ProductDescription2
    {
        get
        {
            if (Entity.Product != null)
                return Entity.Product.Description2;

            return string.Empty;
        }
    }

    public string ProductDescription3
    {
        get
        {
            if (Entity.Product != null)
                return Entity.Product.Description3;

            return string.Empty;
        }
    }

    /// <summary>
    /// The production row is looked up by using the sales order id as the production order id. The
    /// result is a localized open or closed label, or an empty string when no non-deleted row
    /// matches.
    /// </summary>
    public string ProductionStatus
    {
        get
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductionOrderRow row = db.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                if (row != null)
                {
                    if (row.IsClosed)
                        return App.Resources.GetByKey("Entities.Default.Properties.ClosedRow.Label");
                    else
                        return App.Resources.GetByKey("Entities.Default.Properties.OpenRow.Label");
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses this row's own IsClosed flag with the same resource keys as ProductionStatus, so the
    /// two labels can be compared directly.
    /// </summary>
    public string SalesStatus
    {
        get
        {
            if (Entity != null)
            {
                if (Entity.IsClosed)
                    return App.Resources.GetByKey("Entities.Default.Properties.ClosedRow.Label");
                else
                    return App.Resources.GetByKey("Entities.Default.Properties.OpenRow.Label");
            }
            return string.Empty;
        }
    }



    /// <summary>
    /// Reads Name1 from CustomerModel only; no other name fields are joined.
    /// </summary>
    public string CustomerFullName
    {
        get
        {
            return CustomerModel.Entity.Name1;
        }
    }

    /// <summary>
    /// When no commercial is set, both null-conditional parts are null and concatenate as empty, so
    /// the result is " - " rather than an empty string.
    /// </summary>
    public string CommercialFullName
    {
        get
        {
            return Entity.Order.Customer.Commercial?.Code + " - " + Entity.Order.Customer.Commercial?.Description;
        }
    }

    /// <summary>
    /// Same format as CommercialFullName for the second commercial, with the same " - " result when
    /// it is missing.
    /// </summary>
    public string Commercial2FullName
    {
        get
        {
            return Entity.Order.Customer.Commercial2?.Code + " - " + Entity.Order.Customer.Commercial2?.Description;
        }
    }


    /// <summary>
    /// Earliest shipping date among non-deleted deliveries that have no non-deleted transaction
    /// row, or an empty string when there are none. In the format string, "/" is replaced by the
    /// current culture's date separator.
    /// </summary>
    public string FirstNotReferencedShippingDate
    {
        get
        {
            return Entity.Deliveries.Where(x => !x.IsDeleted && !x.ProductTransactionRows.Any(y => !y.IsDeleted)).OrderBy(x => x.ShippingDate).FirstOrDefault()?.ShippingDate.ToString("dd/MM/yyyy") ?? string.Empty;
        }
    }


    /// <summary>
    /// Unlike FirstNotReferencedShippingDate, this includes deliveries that already have
    /// transaction rows, and it returns null when there are no deliveries.
    /// </summary>
    public DateTime? FirstShippingDate
    {
        get
        {
            return Entity.Deliveries.Where(x => !x.IsDeleted).OrderBy(x => x.ShippingDate).FirstOrDefault()?.ShippingDate;
        }
    }


    /// <summary>
    /// Clamped at zero so overproduction shows nothing left to make: Quantity 100 with 120 produced
    /// gives -20, which is returned as 0.
    /// </summary>
    public decimal ToProduceQuantity
    {
        get
        {
            var qty = (Entity.Quantity - ProducedQuantity);
            return qty >= 0 ? qty : 0;
        }
    }


    /// <summary>
    /// Takes the first non-deleted BOM detail for the product and its production quality,
    /// preferring the description and falling back to the code when the description is empty.
    /// </summary>
    public string QualityFullName
    {
        get
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (db.BomDetails.Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted).Any())
                {
                    var firstBomDetail = db.BomDetails.Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted).First();
                    Quality firstTime = db.Qualities.Where(x => x.Id == firstBomDetail.ProductionQualityId).First();
                    return firstTime.Description.IsNullOrEmpty() ? firstTime.Code : firstTime.Description;
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Collects the machine of each routed, non-deleted BOM component, ordered by routing Sequence,
    /// and joins their codes with " - ". For machines A then B the result is "A - B"; a machine
    /// used in two steps appears twice. Each machine is loaded with its own query.
    /// </summary>
    public string MachineCodes
    {
        get
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //in questo caso, controllo esista una riga che abbia quel prodotto su quella distinta, sia un componente produttivo e abbia definita una bomrouting

                bool anyBomComponent = db.BomComponents.Include($"Bom").Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted && x.BomRoutingId != null).Any();

                if (anyBomComponent)
                {
                    List<int> machineIds = db.BomComponents
                    .Include($"Bom")
                    .Include($"BomRouting").Include($"BomRouting.Machine")
                    .Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted && x.BomRoutingId != null)
                    .Select(x => x.BomRouting).OrderBy(x => x.Sequence).Select(x => x.MachineId).ToList();

                    if (machineIds.Any())
                    {
                        string machineCodesConcat = null;

                        foreach (int machineid in machineIds)
                        {
                            var firstMachine = db.Machines.Where(x => x.Id == machineid).First();
                            // The separator is added only once text has built up, so no leading "
                            // - " appears. If the first code is empty, the next code also gets no
                            // separator.
                            if (!string.IsNullOrEmpty(machineCodesConcat)) machineCodesConcat += " - ";
                            machineCodesConcat += firstMachine.Code;
                        }

                        return machineCodesConcat;
                    }
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Same routing walk as MachineCodes, but joins machine descriptions instead of codes.
    /// </summary>
    public string MachineNames
    {
        get
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //in questo caso, controllo esista una riga che abbia quel prodotto su quella distinta, sia un componente produttivo e abbia definita una bomrouting

                bool anyBomComponent = db.BomComponents.Include($"Bom").Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted && x.BomRoutingId != null).Any();

                if (anyBomComponent)
                {
                    List<int> machineIds = db.BomComponents
                    .Include($"Bom")
                    .Include($"BomRouting").Include($"BomRouting.Machine")
                    .Where(x => x.Bom.ProductId == Entity.ProductId && !x.IsDeleted && x.BomRoutingId != null)
                    .Select(x => x.BomRouting).OrderBy(x => x.Sequence).Select(x => x.MachineId).ToList();

                    if (machineIds.Any())
                    {
                        string machineNamesConcat = null;

                        foreach (int machineid in machineIds)
                        {
                            var firstMachine = db.Machines.Where(x => x.Id == machineid).First();
                            if (!string.IsNullOrEmpty(machineNamesConcat)) machineNamesConcat += " - ";
                            machineNamesConcat += firstMachine.Description;
                        }

                        return machineNamesConcat;
                    }
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Computed once and cached in _producedQuantity; later reads skip the database. Only rows
    /// whose order is locked are considered.
    /// </summary>
    public decimal ProducedQuantity
    {
        get
        {
            if (_producedQuantity == null)
            {
                using (ErpDatabaseContainer db = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productionOrderRows = db.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && !x.IsDeleted && x.Order.IsLocked).AsNoTracking();

                    ProductionOrderRow productionOrderRow = null;
                    // When no locked row has this row number, productionOrderRow stays null and is
                    // still passed to GetProducedQuantity.
                    if (productionOrderRows.Any(y => y.RowNumber == Entity.RowNumber))
                        productionOrderRow = productionOrderRows.Where(x => x.RowNumber == Entity.RowNumber).FirstOrDefault();

                    _producedQuantity = ProductionOrderRowModel.GetProducedQuantity(productionOrderRow);
                }
            }
            // If the cached value is null, 0 is returned and the next read queries again.
            return _producedQuantity ?? 0;
        }
    }
}
