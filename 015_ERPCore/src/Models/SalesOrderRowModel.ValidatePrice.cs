using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel
    {
        /// <summary>
        /// Checks the row's price against the customer's sales catalogue for the BOM's product at
        /// the date and quantity. The suggested price is the catalogue lot's price (0 when none
        /// applies); a row priced under it gets an error on the returned estimate model.
        /// </summary>
        public EstimateModel ValidatePrice(int bomId, DateTime date, decimal quantity, int customerId, int? destinationId, bool isPurchaseFinishedGood,
            int? deliveryId, out decimal suggestedPrice, out List<EstimateDetailModel> estimateDetailModels)
        {
            var estimateModel = new EstimateModel(new Estimate { BomId = bomId, CustomerId = customerId, Date = date });
            estimateDetailModels = new List<EstimateDetailModel>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productId = dbContext.Boms.Where(x => x.Id == bomId).Select(x => x.ProductId).FirstOrDefault();
                var currencyId = Entity.CurrencyId.IsNullOrZero() ? CurrencyModel.GetDefaultCurrency().Id : Entity.CurrencyId.Value;

                suggestedPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, destinationId, currencyId, productId, quantity,
                        out _, date, date, dbContext);
            }

            if (suggestedPrice != 0 && Entity.Price < suggestedPrice)
            {
                estimateModel.AddError(nameof(SalesOrderRow.Price), $"{Entity.Price:N4} < {suggestedPrice:N4}");
            }

            return estimateModel;
        }
    }
}
