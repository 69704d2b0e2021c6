/*
 * Builds customs-tariff text lines for an outbound product transaction and puts them on one extra
 * transaction row. _createCustomsCodesRows walks the live transaction rows and the distinct
 * products of the live pallet movements. For each, a source-specific helper resolves the tariff
 * code, falling back to the product category when the product has none. The shared formatter then
 * produces either a line or an error message. The collected lines are later passed to
 * _createCustomCodesRow, which writes up to three of them into the description fields of a row
 * built from a given product.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models {
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Requires a non-empty code list, because index 0 is read unconditionally. It also
        /// requires at least one non-deleted row, since Max over an empty sequence throws. The new
        /// row goes after the highest live row number: live rows 1, 2 and 5 give row 6.
        /// </summary>
        public static ProductTransactionRow _createCustomCodesRow (ProductTransaction productTransaction, Product product, List <string> customsCodes)
        {
            ProductTransactionRow productTransactionRow = _getCustomsProductTransactionRow (product);
            productTransactionRow.Description1 = customsCodes [0];
            productTransactionRow.Description2 = customsCodes.Count >= 2 ? customsCodes [1] : string.Empty;
            // Description3 is filled only when the list holds exactly three codes; any other count
            // leaves it empty.
            productTransactionRow.Description3 = customsCodes.Count == 3 ? customsCodes [2] : string.Empty;
            productTransactionRow.RowNumber = productTransaction.ProductTransactionRows.Where (x => ! x.IsDeleted).Max (x => x.RowNumber) + 1;
            return productTransactionRow;
        }

        public static List<string> _createCustomsCodesRows (ProductTransaction productTransaction, ErpDatabaseContainer dbContext, out List<string> errors)
        {
            var customsCodes = new List<string>();
            errors = new List<string>();
            foreach (ProductTransactionRow productTransactionRow in productTransaction.ProductTransactionRows.Where (x => ! x.IsDeleted)) {
                // Rows whose product group's material has the configured descriptive product type
                // are skipped entirely, adding neither a code nor an error. First throws if the
                // product id is not found.
                if (dbContext.Products.Where (x => x.Id == productTransactionRow.ProductId).Select (x => x.ProductGroup.Material.ProductTypeId).First () != AppSettings.GetValue <int> ("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive")) {
                    string error;
                    var currentCodesRow = _createProductTransactionRowCustomsCodesRows (productTransactionRow, dbContext, out error);
                    if (! string.IsNullOrEmpty (currentCodesRow)) {
                        // The duplicate check uses substring matching, so a new line contained in
                        // any collected line is dropped as well as an exact repeat.
                        if (! customsCodes.Any (x => x.Contains (currentCodesRow))) {
                            customsCodes.Add (currentCodesRow);
                        }
                    } else {
                        if (! string.IsNullOrEmpty (error)) {
                            errors.Add (error);
                        }
                    }
                }
            }
            // Product ids are made distinct first, so each pallet product is resolved and reported
            // once, however many movements it has.
            var productsGroupedForPallets = productTransaction.PalletMovements.Where (x => ! x.IsDeleted).Select (x => x.ProductId).Distinct ().ToList ();
            foreach (int productId in productsGroupedForPallets) {
                string error;
                var currentCodesRow = _createPalletMovementCustomsCodesRows (productId, dbContext, out error);
                if (! string.IsNullOrEmpty (currentCodesRow)) {
                    if (! customsCodes.Any (x => x.Contains (currentCodesRow))) {
                        customsCodes.Add (currentCodesRow);
                    }
                } else {
                    if (! string.IsNullOrEmpty (error)) {
                        errors.Add (error);
                    }
                }
            }
            return customsCodes;
        }

        public static string _createProductTransactionRowCustomsCodesRows (ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, out string error)
        {
            error = string.Empty;
            var productInfos = new KeyValuePair <string, string> ();
            // Yields a pair of the product code and its tariff code. When the tariff code is empty
            // and a category is set, the pair is replaced by the category's code and tariff code,
            // so the line names the category instead.
            productInfos = dbContext.Products.Where (x => x.Id == productTransactionRow.ProductId).ToDictionary (y => y.Code, x => x.CustomsTariffCode).First ();
            if (string.IsNullOrEmpty (productInfos.Value) && !productTransactionRow.ProductCategoryId.IsNullOrZero ()) {
                productInfos = dbContext.ProductCategories.Where (x => x.Id == productTransactionRow.ProductCategoryId).ToDictionary (y => y.Code, x => x.CustomsTariffCode).First ();
            }
            // The product code is queried again separately, so an error message always names the
            // product, even after falling back to the category.
            return _createCustomsCodesRowsCommonPart (productInfos, dbContext.Products.Where (x => x.Id == productTransactionRow.ProductId).Select (x => x.Code).First (), out error);
        }

        public static string _createPalletMovementCustomsCodesRows (int productId, ErpDatabaseContainer dbContext, out string error)
        {
            error = string.Empty;
            var productInfos = new KeyValuePair <string, string> ();
            // The category is loaded eagerly because its description and tariff code are read
            // below when the product's own code is empty.
            Product product = dbContext.Products.Where (x => x.Id == productId).Include("ProductCategory").First ();
            productInfos = new KeyValuePair <string, string>(product.Code, product.CustomsTariffCode);
            if (string.IsNullOrEmpty (productInfos.Value) && !product.ProductCategoryId.IsNullOrZero ()) {
                // In this path the fallback key is the category's Description, whereas the
                // transaction-row path uses the category's Code.
                productInfos = new KeyValuePair<string, string> (product.ProductCategory.Description, product.ProductCategory.CustomsTariffCode);
            }
            return _createCustomsCodesRowsCommonPart (productInfos, product.Code, out error);
        }

        /// <summary>
        /// With a tariff code present, the result is the tariff label, the key, " : " and the code,
        /// and the error stays empty. Otherwise the result is empty and the error holds the
        /// not-found label followed by the product code; callers test the returned string first.
        /// </summary>
        public static string _createCustomsCodesRowsCommonPart (KeyValuePair<string , string> customsTariffInfos, string productCode, out string error)
        {
            error = string.Empty;
            if (!string.IsNullOrEmpty(customsTariffInfos.Value))
            {
                return Resources.Entities_ProductTransactionRow_Properties_CustomsTariff_Label + " " + customsTariffInfos.Key + " : " + customsTariffInfos.Value;
            }
            error= Resources.Entities_ProductTransactionRow_Properties_ProductCustomsCodeNotFound_Label + " " + productCode;
            return string.Empty;
        }

        /// <summary>
        /// Quantities of one and zero unit values give a row that carries only descriptive text and
        /// adds nothing to the totals; the invoice unit mirrors the main unit.
        /// </summary>
        private static ProductTransactionRow _getCustomsProductTransactionRow (Product customsProduct)
        {
            int quantity = 1;
            var productTransactionRow = new ProductTransactionRow {
                ProductId = customsProduct.Id,
                ProductCategoryId = customsProduct.ProductCategoryId,
                MainMeasureUnitId = customsProduct.MainMeasureUnitId,
                AlternativeMeasureUnitId = customsProduct.AlternativeMeasureUnitId,
                InvoiceMeasureUnitId = customsProduct.MainMeasureUnitId,
                MainQuantity = 1,
                AlternativeQuantity = 1,
                InvoiceQuantity = quantity,
                ValuePerUnit = 0,
                InvoiceValuePerUnit = 0
            };
            return productTransactionRow;
        }
        /// <summary>
        /// Deletes by the id of the currently loaded entity through the id-based overload.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
    }
}
