using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.SheetsOrderRows
{
    public partial class SheetsPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns earlier non-deleted sales order rows of sheet orders whose sheet BOM detail
        /// matches every current selection, newest document date first. The customer filter applies
        /// only when FilterOrdersByCustomer is set.
        /// </summary>
        private async Task<List<OrderRowItem>> GetOrderedRollItems()
        {
            // Only the first non-deleted BOM of this type per product is compared; other BOMs of
            // the same product are ignored.
            byte sheetType = 1;

            // The context lives only for this query; AsNoTracking and the projection mean no
            // entities outlive it.
            using (ErpDatabaseContainer dbContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The whole chain is translated to one SQL query by Entity Framework, so the
                // conditional customer filter and the FirstOrDefault over BOMs run on the server,
                // not in memory.
                var orderRowsType = await dbContainer
                    .SalesOrderRows.Where(x => !x.IsDeleted)
                    .Where(x => FilterOrdersByCustomer ? x.Order.CustomerId == CustomerId : true)
                    .Where(x => x.Order.TypeId == OrderModel.SheetsOrderId)
                    .Select(x => new { OrderRow = x, BomDetail = x.Product.Boms.Where(y => !y.IsDeleted && y.Type == sheetType).Select(y => y.BomDetail).FirstOrDefault() })
                    .Where(x => x.BomDetail.ProductionQualityId == ProductionQualityId)
                    .Where(x => x.BomDetail.RequestQualityId == RequestQualityId)
                    .Where(x => x.BomDetail.SalesRollSize == SalesRollSize)
                    .Where(x => x.BomDetail.SheetWidth == SheetWidth)
                    .Where(x => x.BomDetail.SheetLength == ComparisonSheetLength)
                    .Where(x => x.BomDetail.CertificationId == CertificationId)
                    .Where(x => x.BomDetail.DeclarationId == DeclarationId)
                    .Select(x => new
                    {
                        DocumentNumber = x.OrderRow.Order.DocumentNumber,
                        DocumentDate = x.OrderRow.Order.Date,
                        CustomerReference = x.OrderRow.CustomerReference,
                        CustomerCode = x.OrderRow.Order.Customer.Code,
                        CustomerName1 = x.OrderRow.Order.Customer.Name1,
                        Price = x.OrderRow.Price,
                        MeasureUnitCode = x.OrderRow.MeasureUnit.Code,
                        Quantity = x.OrderRow.Quantity,
                        DecimalsNumber = x.OrderRow.Product.ProductGroup.DecimalsNumber,
                        PriceDecimalsNumber = x.OrderRow.Product.ProductGroup.PriceDecimalsNumber
                    })
                    .OrderByDescending(x => x.DocumentDate)
                    .AsNoTracking()
                    .ToListAsync(_currentCancellationToken);

                    // Materialised rows are mapped to OrderRowItem after the query, keeping the
                    // constructor call out of the SQL translation.
                    return orderRowsType.Select(x => new OrderRowItem(
                            x.DocumentNumber,
                            x.DocumentDate,
                            x.CustomerReference,
                            x.CustomerCode,
                            x.CustomerName1,
                            x.Price,
                            x.MeasureUnitCode,
                            x.Quantity,
                            x.DecimalsNumber,
                            x.PriceDecimalsNumber)).ToList();
            }
        }
    }
}
