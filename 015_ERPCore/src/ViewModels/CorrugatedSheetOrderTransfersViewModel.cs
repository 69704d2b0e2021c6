using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The corrugated sheet transfers of a production order row: the stock that other production
    /// order rows hold of sheets of the same size and quality as the row's product, which could be
    /// moved to it.
    /// </summary>
    public class CorrugatedSheetOrderTransfersViewModel : BaseViewModel
    {
        private readonly ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        public int ProductionOrderRowId { get; }

        public int ProductId { get; }

        public List<GetStockPerDepositResult> QueryResults { get; }

        public CorrugatedSheetOrderTransfersViewModel(int productionOrderRowId, int productId, bool shouldLoadResults)
        {
            ProductionOrderRowId = productionOrderRowId;
            ProductId = productId;

            if (shouldLoadResults)
            {
                QueryResults = GetQueryResults();
            }
        }

        public List<GetStockPerDepositResult> GetQueryResults()
        {
            var product = _dbContext.Products.First(x => x.Id == ProductId);
            int? qualityId = _dbContext.ProductSheetDetails.Where(x => x.IsDeleted == false && x.ProductId == ProductId).Select(x => (int?)x.QualityId).FirstOrDefault();
            if (product.Dimension1 == null || product.Dimension2 == null || qualityId == null)
            {
                return new List<GetStockPerDepositResult>();
            }

            int width = (int)product.Dimension1.Value;
            int length = (int)product.Dimension2.Value;
            var sheetProductIds = _dbContext.ProductSheetDetails
                                            .Where(x => x.IsDeleted == false && x.SheetWidth == width && x.SheetLength == length && x.QualityId == qualityId)
                                            .Select(x => x.ProductId).Distinct().ToList();

            return sheetProductIds.SelectMany(sheetProductId => _dbContext.GetStockPerDeposit(depotsId: null, productId: sheetProductId, yearMonth: null, depotsIds: null, productionOrderRowId: null, date: DateTime.Now, depositsId: null, depositsTypesIds: null, isFinishedBeforeShipping: false, isRawMaterial: false, onlyOngoingPurchases: false, filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null).ToList())
                                  .Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRowId != ProductionOrderRowId && x.Stock > 0)
                                  .ToList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dbContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
