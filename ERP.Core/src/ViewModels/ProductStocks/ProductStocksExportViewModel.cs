/*
 * Builds the export definition for the product stock list: twenty-one columns that mix fields
 * stored on Product with stock figures exposed by ProductModel. Rows arrive through a
 * Paginator<Product>, and ModelBuilder wraps each Product in a ProductModel so a single selector
 * can reach either kind of value. Unlike the sibling export view models, the column list is built
 * in the constructor rather than in a LoadExportableFields override. LoadUserDynaExportableFields
 * is called only once ExportableFields has been assigned.
 */
using System.Collections.ObjectModel;

using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.ProductStocks
{
    /// <summary>
    /// The first type argument is the row model the selectors receive; the second is the entity
    /// type the paginator yields.
    /// </summary>
    public class ProductStocksExportViewModel : DynaExportViewModel<ProductModel, Product>
    {
        #region Constructors

        public ProductStocksExportViewModel(Paginator<Product> paginator) : base(paginator)
        {
            // Selectors beginning with x.Entity read values stored on the Product itself, such as
            // codes, descriptions, dimensions, alarm stock and minimum stock. The others read
            // stock quantities from ProductModel, such as AvailableStock, FiscalStock or the
            // internal, external, quality and subcontractor deposit stocks. The trailing integers
            // run from 0 to 20 in listing order. The Code column uses the customer-code resource
            // label.
            var exportableFields = new ObservableCollection<DynaExportableField<Product, ProductModel>>
            {
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.Entity.Code, 0),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_ExternalCode_Label, x => x.Entity.ExternalCode, 1),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 2),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 3),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 4),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 5),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 6),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 7),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStocks_Properties_AvailableStock_Label, x => x.AvailableStock, 8),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_AlarmStock_Label, x => x.Entity.AlarmStock, 9),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_MinimumStock_Label, x => x.Entity.MinimumStock, 10),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_AdministrativeStock_Label, x => x.AdministrativeStock, 11),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Requirements_Properties_PalletStock_Label, x => x.PalletStock, 12),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Requirements_Properties_PalletStockNumber_Label, x => x.PalletStockNumber, 13),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_PurchaseOrderedStock_Label, x => x.PurchaseOrderedStock, 14),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_ReservationRowsStock_Label, x => x.ReservationRowsStock, 15),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_FiscalStock_Label, x => x.FiscalStock, 16),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_InternalDepositsStock_Label, x => x.InternalDepositsStock, 17),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_ExternDepositsStock_Label, x => x.ExternDepositsStock, 18),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_QualityDepositsStock_Label, x => x.QualityDepositsStock, 19),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_SubcontractorWorkDepositsStock_Label, x => x.SubcontractorWorkDepositsStock, 20)
            };
            // ExportableFields must be set before the next call, so that
            // LoadUserDynaExportableFields runs with the twenty-one columns built here already in
            // place.
            ExportableFields = exportableFields;
            // Swapping this call with the assignment above would have it run before this
            // constructor's columns exist.
            LoadUserDynaExportableFields();
        }

        #endregion Constructors

        #region Override Methods

        /// <summary>
        /// Produces the row model the column selectors run against; the default null argument is
        /// passed straight through to the ProductModel constructor.
        /// </summary>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            return new ProductModel(entity);
        }

        #endregion Override Methods
    }
}
