/*
 * Builds a stock report for products whose product group code appears in a semicolon-separated
 * setting. GetModels first loads the matching non-deleted products with their group, one supplier
 * and location data. It then sums signed transaction-row quantities per product in the database
 * and joins the totals back by product id. Products with no counted rows get a stock of zero.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Models.DrCorrPartials
{
    public class MaterialStockDrCorrModel : BaseDrCorrModel
    {
        /// <summary>
        /// The setting is split on ';' into a fresh list on every access, so "X;Y" gives two codes.
        /// </summary>
        public static List<string> ProductGroupCodes => DRUtils.MaterialStockProductGroupCodes.Split(';').ToList();
        public Product Product { get; set; }
        public ProductGroup ProductGroup { get; set; }
        public Supplier Supplier { get; set; }
        public string MaterialLocation { get; set; }
        public decimal StockQuantity { get; set; }
        /// <summary>
        /// F2 with the invariant culture gives two decimals and a dot separator in any locale, so
        /// 70 becomes "70.00".
        /// </summary>
        public string FormattedStockQuantity => StockQuantity.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);

        public MaterialStockDrCorrModel() { }

        public static List<MaterialStockDrCorrModel> GetModels()
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Supplier is the first non-deleted supplier reference. No ordering is applied, so
                // when several exist the query does not pin which one is picked.
                var products = db.Products.Where(x => !x.IsDeleted).Where(x => ProductGroupCodes.Contains(x.ProductGroup.Code)).Select(x => new
                {
                    Product = x,
                    ProductGroup = x.ProductGroup,
                    Supplier = x.ProductSupplierReferences.Where(y => !y.IsDeleted).Select(y => y.Supplier).FirstOrDefault(),
                    DepositLocationString = x.LocationCode,
                    DepositLocation = x.DepositLocation
                }).ToList();
                var prooductIds = products.Select(x => x.Product.Id).ToList();

                // Rows are left out when their transaction type is marked not-managed or has the
                // deposit account type. Outbound treatment flips the sign, so 100 in and 30 out
                // give a stock of 70. Grouping stays in the query and runs when ToDictionary
                // enumerates it.
                var stockRows = db.ProductTransactionRows.Where(x => !x.IsDeleted).Where(x => prooductIds.Contains(x.ProductId)).Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId && x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId).Select(x => new
                {
                    ProductId = x.ProductId,
                    Quantity = x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId ? x.MainQuantity * -1 : x.MainQuantity
                }).GroupBy(x => x.ProductId);

                var stocks = stockRows.ToDictionary(x => x.Key, x => x.Sum(a => a.Quantity));

                // A linked deposit location's code wins over the plain location code string.
                // Products absent from the totals get 0 instead of failing the dictionary lookup.
                var result = products.Select(x => new MaterialStockDrCorrModel()
                {
                    Product = x.Product,
                    ProductGroup = x.ProductGroup,
                    Supplier = x.Supplier,
                    MaterialLocation = x.DepositLocation != null ? x.DepositLocation.Code : x.DepositLocationString,
                    StockQuantity = stocks.ContainsKey(x.Product.Id) ? stocks[x.Product.Id] : 0
                }).ToList();
                return result;
            }
        }
    }
}
