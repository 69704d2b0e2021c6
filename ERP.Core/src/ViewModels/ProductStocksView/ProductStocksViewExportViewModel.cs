/*
 * Defines the columns a user can pick when exporting the product stock list. Each column pairs a
 * header text, looked up by resource key, with a selector that reads one value from a ProductItem
 * and a number that gives its position. The constructor passes the rows to the base class and then
 * calls LoadUserBaseViewExportableFields. LoadExportableFields first runs the base implementation
 * and then assigns its own product-specific list to ExportableFields.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using Label = System.Windows.Controls.Label;
namespace ERP.Core.ViewModels.ProductStocksView
{
    /// <summary>
    /// Export model for ProductItem rows from the product stock view; all of the column choices
    /// come from LoadExportableFields below.
    /// </summary>
    public class ProductStocksViewExportViewModel : BaseViewExportViewModel<ProductItem>
    {
        /// <summary>
        /// The rows to export arrive already built; ProductStocksViewListViewModel.Export passes a
        /// copy of its loaded items sorted by Id, highest first.
        /// </summary>
        public ProductStocksViewExportViewModel(ObservableCollection<ProductItem> itemsCollection) : base(
            itemsCollection)
        {
            // Runs as the last step of construction, after base(itemsCollection) has already
            // received the rows.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Calls the base version first so any work it does still happens, then sets
        /// ExportableFields to the 28 product stock columns built here.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The third argument runs from 0 to 27 in listing order, so the columns go in this
            // sequence: grouping codes, then identity and description fields, then stock
            // quantities, then location and certification data, then alarm and minimum stock. A
            // column added at the end would take 28. Header texts are resolved through
            // App.Resources.GetByKey when this method runs, so they reflect the resources loaded
            // at that time. Several keys are borrowed from other entities: the Dimensions header
            // comes from Entities.Header, and the PalletStock and PalletStockNumber headers come
            // from Entities.Requirements and head PalletQuantity and PalletNumber.
            var exportableFields = new ObservableCollection<BaseViewExportableField<ProductItem>>
            {
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.ProductGroupCode.Label"), x => x.ProductGroupCode, 0),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"),
                    x => x.ProductGroupDescription, 1),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.ProductCategoryCode.Label"),
                    x => x.ProductCategoryCode, 2),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"),
                    x => x.ProductCategoryDescription, 3),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    x => x.ProductCode, 4),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),
                    x => x.ProductExternalCode, 5),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                    x => x.ProductDescription1, 6),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                    x => x.ProductDescription2, 7),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                    x => x.ProductDescription3, 8),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Header.Properties.Dimensions.Label"),
                    x => x.ProductDimensions, 9),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Grammage.Label"),
                    x => x.ProductGrammage, 10),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStocks.Properties.AvailableStock.Label"),
                    x => x.AvailableStock, 11),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStocks.Properties.ImmediateAvailableStock.Label"),
                    x => x.ImmediateAvailableStock, 12),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Requirements.Properties.AdministrativeStock.Label"),
                    x => x.AdministrativeStock, 13),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Requirements.Properties.PalletStock.Label"),
                    x => x.PalletQuantity, 14),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Requirements.Properties.PalletStockNumber.Label"),
                    x => x.PalletNumber, 15),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.PurchaseOrderedStock.Label"),
                    x => x.PurchaseOrderedStock, 16),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.ReservedStock.Label"),
                    x => x.ReservedStock, 17),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Requirements.Properties.FiscalStock.Label"),
                    x => x.FiscalStock, 18),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.InternalDepositsStock.Label"),
                    x => x.InternalDepositStock, 19),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.ExternDepositsStock.Label"),
                    x => x.ExternalDepositStock, 20),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.QualityDepositsStock.Label"),
                    x => x.QualityDepositStock, 21),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.ProductStock.Properties.SubcontractorWorkDepositsStock.Label"),
                    x => x.SubcontractorWorkDepositStock, 22),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.LocationCode.Label"),
                    x => x.DepositLocationCode, 23),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"),
                    x => x.CertificationDescription, 24),
                new BaseViewExportableField<ProductItem>(
                    App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"),
                    x => x.DeclarationDescription, 25),
                new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.AlarmStock.Label"), x => x.ProductAlarmStock, 26),
                new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.MinimumStock.Label"), x => x.ProductMinimumStock, 27)
            };

            // The list is built in full before this assignment, so ExportableFields is replaced
            // once rather than filled one item at a time.
            this.ExportableFields = exportableFields;
        }
    }
}
