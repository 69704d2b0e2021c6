using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Estimates;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel
    {
        /// <summary>
        /// Checks the row's price against the customer's sales catalogue for the BOM's product at
        /// the date and quantity, and estimates the row: a lot of the BOM for the customer,
        /// destination, date and quantity (bought as a finished good or not, assembled by the tray
        /// assembly supplier given), its details built as the estimates builder builds them, at the
        /// row's price per unit (in the base currency). The suggested price is the catalogue lot's
        /// price (0 when none applies); a row priced under it gets an error on the returned estimate
        /// model.
        /// </summary>
        public EstimateModel ValidatePrice(int bomId, DateTime date, decimal quantity, int customerId, int? destinationId, bool isPurchaseFinishedGood,
            int? deliveryId, out decimal suggestedPrice, out List<EstimateDetailModel> estimateDetailModels)
        {
            Bom bom;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Bom> boms = dbContext.Boms;
                foreach (var include in EstimateHelper.DefaultIncludes ?? new List<string>())
                {
                    boms = boms.Include(include);
                }

                bom = boms.AsNoTracking().FirstOrDefault(x => x.Id == bomId);
                var productId = bom?.ProductId ?? 0;
                var currencyId = Entity.CurrencyId.IsNullOrZero() ? CurrencyModel.GetDefaultCurrency().Id : Entity.CurrencyId.Value;

                suggestedPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, destinationId, currencyId, productId, quantity,
                        out _, date, date, dbContext);
            }

            EstimateModel estimateModel;
            using (var estimatesBuilder = new EstimatesBuilder(bom) { CustomerId = customerId, Date = date, IsMarketed = isPurchaseFinishedGood })
            {
                estimatesBuilder.DestinationId = destinationId;
                estimateModel = estimatesBuilder.AddLot(quantity);
                estimateModel.Entity.TrayAssemblySupplierId = deliveryId;
                estimatesBuilder.CreateEstimatesDetails(estimateModel);

                var price = Entity.Price;
                if (!CustomizedCode.IsPapelera() && !Entity.ExchangeRateValue.IsNullOrZero())
                {
                    price /= Entity.ExchangeRateValue;
                }

                var lastTotal = estimatesBuilder.PlainEstimateStructureDetailModels.FirstOrDefault(x => x.IsLastTotal);
                var lastTotalDetail = lastTotal == null ? null : estimateModel.Entity.EstimateDetails
                    .FirstOrDefault(x => !x.IsDeleted && x.EstimateStructureDetailId == lastTotal.Entity.Id && !x.DynamicTableRecordId.HasValue);
                if (lastTotalDetail != null && price != 0)
                {
                    estimatesBuilder.UpdateEstimateDetailsFromPricePerUnit(estimateModel, new EstimateDetailModel(lastTotalDetail), price - lastTotalDetail.PricePerUnit.GetValueOrDefault());
                }

                // The lot leaves the builder, which disposes its lots; the caller disposes it.
                estimatesBuilder.RemoveLot(estimateModel);
            }

            estimateDetailModels = estimateModel.EstimateDetailModels;

            if (suggestedPrice != 0 && Entity.Price < suggestedPrice)
            {
                estimateModel.AddError(nameof(SalesOrderRow.Price), $"{Entity.Price:N4} < {suggestedPrice:N4}");
            }

            return estimateModel;
        }
    }
}
