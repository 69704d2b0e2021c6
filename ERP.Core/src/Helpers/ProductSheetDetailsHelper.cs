/*
 * Builds a replacement corrugated-sheet product when a production-order row changes quality. The
 * public method shows an indeterminate progress dialog and calls _quickBuildForQualityChange,
 * which assembles an unsaved ProductModel and finds a BOM that uses the original product. It then
 * looks for a stock sheet that matches the new product and asks the user to confirm either reusing
 * that sheet or creating the new one. On Yes it saves the new product or takes the stock product's
 * id, and links that product to the BOM as an alternative sheet. One context is used for the whole
 * flow.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
namespace ERP.Core.Helpers
{
    public static class ProductSheetDetailsHelper
    {
        /// <summary>
        /// Returns the chosen product id, or null when the quality-change product group is missing
        /// or the user does not confirm.
        /// </summary>
        public static async Task<int?> QuickBuildForQualityChange(
            MetroWindow window,
            int productId,
            int productionOrderRowId,
            int qualityId,
            int sheetWidth,
            int sheetLength,
            int? supplierId)
        {
            // The progress dialog is closed on both normal exits, before the early null return and
            // before the confirmation dialog opens.
            ProgressDialogController dialog =
                await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
            dialog.SetIndeterminate();

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                (ProductModel newProduct, int bomId) = await _quickBuildForQualityChange(dbContext, productId,
                    productionOrderRowId, qualityId,
                    sheetWidth, sheetLength, supplierId);

                // A null product means the configured product group was not found, so there is
                // nothing to offer.
                if (newProduct == null)
                {
                    await dialog.CloseAsync();
                    return null;
                }

                StringBuilder sb = new StringBuilder();
                // A non-null stock product is offered in place of newProduct, and newProduct is
                // then never saved.
                Product stockProduct = RequirementModel.GetSameStockCorrugatedSheet(newProduct);
                if (stockProduct != null)
                {
                    sb.AppendLine(App.Resources.GetByKey("Requirements.RequirementEdit.UseStockCorrugatedSheet.Label"));
                    sb.AppendLine(stockProduct.Code);
                    sb.AppendLine(stockProduct.Description1);
                    sb.AppendLine(stockProduct.Description2);
                    sb.AppendLine(stockProduct.Description3);
                    using (ProductModel stockProductModel = new ProductModel(stockProduct))
                    {
                        if (stockProductModel != null)
                        {
                            // The number format follows the product group's decimals. For example,
                            // with 2 decimals the format becomes "{0:N2}", and 1234.5 shows as
                            // 1,234.50 in an en-US culture.
                            int decimals = stockProductModel.ProductGroup.DecimalsNumber;
                            sb.AppendLine(App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label") + ": " +
                                          string.Format($"{{0:N{decimals}}}", stockProductModel.StockAdministrativeStock));
                            sb.AppendLine(App.Resources.GetByKey("Entities.Requirements.Properties.StockAvailability.Label") + ": " +
                                          string.Format($"{{0:N{decimals}}}", stockProductModel.StockAvailability));
                        }
                    }
                }
                else
                {
                    sb.AppendLine(App.Resources.GetByKey("Requirements.RequirementEdit.CreateNewStockCorrugatedSheet.Label"));
                    sb.AppendLine(newProduct.Entity.Description1);
                    sb.AppendLine(newProduct.Entity.Description2);
                    sb.AppendLine(newProduct.Entity.Description3);
                }

                await dialog.CloseAsync();

                MetroDialogSettings settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                // Any result other than Affirmative, including dismissal, leaves newProductId null
                // and writes nothing.
                MessageDialogResult result = await DialogManager.ShowMessageAsync(window,
                    App.Resources.GetByKey("Dialogs.AreYouSure.Message.Text"), sb.ToString(),
                    MessageDialogStyle.AffirmativeAndNegative, settings);

                int? newProductId = null;
                if (result == MessageDialogResult.Affirmative)
                {
                    if (stockProduct == null)
                    {
                        newProduct.Save(dbContext);
                        newProductId = newProduct.Entity.Id;
                    }
                    else
                        newProductId = stockProduct.Id;

                    // A bomId of 0 means no BOM contains the original product, so no
                    // alternative-sheet link is added.
                    if (bomId != 0)
                        BomAlternativeSheetModel.AddBomAlternativeSheet(dbContext, bomId, newProductId.Value);

                    // Commits the pending changes on this context, including the alternative-sheet
                    // link.
                    dbContext.SaveChanges();
                }

                return newProductId;
            }
        }

        /// <summary>
        /// Returns (null, 0) when the product group cannot be resolved. Otherwise it returns the
        /// unsaved product and the id of the first matching BOM, or 0 if there is none.
        /// </summary>
        internal static async Task<(ProductModel newProduct, int bomId)>
            _quickBuildForQualityChange(
                ErpDatabaseContainer dbContext,
                int productId,
                int productionOrderRowId,
                int qualityId,
                int sheetWidth,
                int sheetLength,
                int? supplierId)
        {
            string productGroupCode = AppSettings.GetValue("Requirements.QualityChangeProductGroupCode");
            // A missing setting or group gives FirstOrDefault's 0, which IsNullOrZero then
            // rejects.
            int productGroupId = dbContext.ProductGroups
                .Where(x => x.Code == productGroupCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (productGroupId.IsNullOrZero())
                return (null, 0);

            ProductModel newProduct = new ProductModel(null);
            // The view model is built around newProduct before the fields are set and is disposed
            // only after the code and descriptions are generated.
            ProductSheetDetailProductAddViewModel viewModel = new ProductSheetDetailProductAddViewModel(null, newProduct);
            newProduct.ProductGroupId = productGroupId;
            newProduct.ProductSheetDetailModel.Entity.SheetWidth = sheetWidth;
            newProduct.ProductSheetDetailModel.Entity.SheetLength = sheetLength;
            newProduct.ProductSheetDetailModel.QualityId = qualityId;
            // If GetGrammage returns a fractional type, Convert.ToInt32 rounds to the nearest
            // value with ties to even, so 126.5 gives 126 and 127.5 gives 128.
            newProduct.Entity.Grammage = Convert.ToInt32(QualityModel.GetGrammage(qualityId));

            // Certificado heredado de la fila de la OP; si la fila está certificada y hay proveedor,
            // se toma la certificación del proveedor.
            var productionOrderRow = dbContext.ProductionOrderRows
                .FirstOrDefault(x => x.Id == productionOrderRowId);
            // The certification comes from the production-order row and is null if the row is not
            // found.
            newProduct.Entity.CertificationId = productionOrderRow?.CertificationId;

            // When the row is certified and a supplier is given, the supplier's certification
            // replaces it, even if that value is null. First throws if no supplier has that id.
            if (productionOrderRow != null && !productionOrderRow.CertificationId.IsNullOrZero() &&
                !supplierId.IsNullOrZero())
            {
                Supplier supplier = dbContext.Suppliers.First(x => x.Id == supplierId);
                newProduct.Entity.CertificationId = supplier.CertificationId;
            }

            // Scores are copied from the original product in the order returned, with Sequence
            // numbered 0, 1, 2 and so on.
            List<(int scoreId, int value)> productScores =
                QualityHelper.GetProductScores(dbContext, productId);

            int i = 0;
            foreach (var productScore in productScores)
            {
                newProduct.ProductSheetDetailModel.Entity.ProductSheetDetailScoreTypes.Add(
                    new ProductSheetDetailScoreType
                    {
                        ScoreTypeId = productScore.scoreId,
                        Value = productScore.value,
                        Sequence = i
                    });
                i++;
            }

            
            // First throws if the product table has no ProductGroupId field.
            TableField tableField = dbContext.TableFields.First(x => x.TableId == newProduct.Table.Id && x.Name == "ProductGroupId");
            // The counter is keyed by table, field and the group id as text. When one exists, Code
            // and ExternalCode both take its next code; otherwise SetCode derives the code from
            // the sheet details.
            CounterModel counterModel =
                CountersViewModel.GetCounter(newProduct.Table.Id, tableField.Id, newProduct.Entity.ProductGroupId.ToString(), dbContext);
            if (counterModel != null)
            {
                newProduct.Entity.Code = counterModel.GetNextAvailableCode();
                newProduct.Entity.ExternalCode = newProduct.Entity.Code;
            }
            else
                newProduct.ProductSheetDetailModel.SetCode();

            newProduct.ProductSheetDetailModel.SetDescription1();
            newProduct.ProductSheetDetailModel.SetDescription2();
            viewModel.Dispose();

            // The BOM is the first non-deleted one that has the original product as a non-deleted
            // component. There is no ordering, so with several matches which one is taken is not
            // fixed.
            int bomId = dbContext.Boms.Where(x => x.BomComponents.Any(y => y.ProductId == productId && !y.IsDeleted) && !x.IsDeleted)
                .Select(x => x.Id).FirstOrDefault();
            
            return (newProduct, bomId);
        }
    }
}
