namespace ERP.Core
{
    using System.Data.Entity;
    using System.Linq;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.ComboBoxItems;
    using ERP.Domain.Components;
    using ERP.Domain.Helpers;

    /// <summary>
    /// The corrugated sheet order transfers' settings: the transfer and unload transaction types,
    /// machine and deposit whose codes the settings name
    /// (DepositInformations.CorrugatedSheetOrder{Transfers,Unloads}*Code), as the finished good
    /// order transfers read theirs; and a sheet's stock product.
    /// </summary>
    public static class CorrugatedSheetHelpers
    {
        /// <summary>The transfer transaction type's id; 0 when the setting names none.</summary>
        public static int TransferTransactionTypeId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersTransactionTypeCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.TransactionTypes.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>The unload transaction type's id; 0 when the setting names none.</summary>
        public static int UnloadTransactionTypeId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderUnloadsTransactionTypeCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.TransactionTypes.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>The transfer machine's id; 0 when the setting names none.</summary>
        public static int TransferMachineId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersMachineCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>The transfer deposit's id; 0 when the setting names none.</summary>
        public static int TransferDepositId
        {
            get
            {
                var code = AppSettings.GetValue("DepositInformations.CorrugatedSheetOrderTransfersDepositCode");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.AsNoTracking().Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The stock sheet a sheet's stock is held under: a product of a stock group is its own;
        /// else the first live sheet of the same width, length, quality and live scores (and, with
        /// <paramref name="isCertificationIdMandatory"/>, the same certification); null when there
        /// is none or the product has no size or quality.
        /// </summary>
        public static Product GetExistingStockProduct(int productId, ErpDatabaseContainer dbContext, bool isCertificationIdMandatory)
        {
            var product = dbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == productId);
            if (product.ProductGroup.TreatmentId == ProductGroupTreatments.Stock)
            {
                return product;
            }

            int qualityId = CorrugatedSheetTransferViewModel.CartonQuality(productId, dbContext);
            if (product.Dimension1 == null || product.Dimension2 == null || qualityId == 0)
            {
                return null;
            }

            var width = (decimal)product.Dimension1;
            var length = (decimal)product.Dimension2;
            var scores = string.Join("-", QualityHelper.GetProductScores(dbContext, productId).Select(x => x.value.ToString()));
            var productSheetDetails = dbContext.ProductSheetDetails
                                               .Include(x => x.Product)
                                               .Include(x => x.ProductSheetDetailScoreTypes)
                                               .Where(x => x.IsDeleted == false && x.SheetWidth == width && x.SheetLength == length && x.QualityId == qualityId &&
                                                           (isCertificationIdMandatory == false || x.Product.CertificationId == product.CertificationId)).ToList();

            return productSheetDetails.Where(x => string.Join("-", x.ProductSheetDetailScoreTypes.Where(xx => xx.IsDeleted == false)
                                                                                                  .Select(xx => (xx.Value.ToString() ?? ""))
                                                                                                  .DefaultIfEmpty(string.Empty)) == scores)
                                      .FirstOrDefault()?.Product;
        }
    }
}
