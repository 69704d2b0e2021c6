/*
 * Defines which columns the paper previsions products report can export and how each column reads
 * its value from a ProductModel. Both constructors hand their data source to the
 * DynaExportViewModel base and then call LoadUserDynaExportableFields. LoadExportableFields runs
 * the base version first and then replaces ExportableFields with one of two fixed column lists,
 * chosen by CustomizedCode.IsWELVIVIO(). Each column pairs a resource label with a selector and a
 * number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export view model over Product entities wrapped as ProductModel: ModelBuilder supplies the
    /// wrapping and LoadExportableFields supplies the columns.
    /// </summary>
    public class PaperPrevisionsProductsReportExportViewModel : DynaExportViewModel<ProductModel, Product>
    {
        
        #region Constructors

        /// <summary>
        /// Both constructors pass false as the base's second argument and load the user's
        /// exportable fields at once. This one takes a Paginator&lt;Product&gt;; the other takes an
        /// already built sequence of ProductModel.
        /// </summary>
        public PaperPrevisionsProductsReportExportViewModel(Paginator<Product> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }
        public PaperPrevisionsProductsReportExportViewModel(IEnumerable<ProductModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion

        /// <summary>
        /// Method that returns a new instance of the model
        /// </summary>
        /// <param name="entity"></param>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            // A new ProductModel is built on every call. With the default argument, null is passed
            // straight to the ProductModel constructor.
            return new ProductModel(entity);
        }

        /// <summary>
        /// Exportable fields
        /// </summary>
        public override void LoadExportableFields()
        {
            // Inherit exportable fields
            base.LoadExportableFields();

            // Only one of the two lists below ends up in ExportableFields: the eleven-column list
            // when IsWELVIVIO() is true, the twenty-one-column list otherwise. Either assignment
            // takes the place of whatever collection the base call above left in the property.
            if (CustomizedCode.IsWELVIVIO())
            {
                // Eleven columns numbered 0 to 10 in list order. The first four read stored
                // Product values through x.Entity (Code, Description1, Dimension1, Grammage). The
                // other seven read ProductModel properties: the previsions stock and UDC figures
                // for internal and external deposits, PurchaseOrdersIncoming, ConsumedQuantity and
                // ConsumedQuantityWithDivisor.
                ExportableFields = new ObservableCollection<DynaExportableField<Product, ProductModel>>
                {
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 1),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 2),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperType_Properties_Grammage_Label, x => x.Entity.Grammage, 3),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label, x => x.PrevisionsInternalDepositsStock, 4),
                    new DynaExportableField<Product, ProductModel>(Resources.Products_Product_InternalDepositsStockUDC_Label, x => x.InternalDepositsStockUDC, 5),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label, x => x.PrevisionsExternDepositsStock, 6),
                    new DynaExportableField<Product, ProductModel>(Resources.Products_Product_ExternalDepositsStockUDC_Label, x => x.ExternDepositsStockUDC, 7),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIncoming_Label, x => x.PurchaseOrdersIncoming, 8),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantity_Label, x => x.ConsumedQuantity, 9),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityWithDivisor_Label, x => x.ConsumedQuantityWithDivisor, 10),
                };
            }
            else
            {
                // Twenty-one columns numbered 1 to 21 in list order, all read from ProductModel
                // properties rather than from x.Entity. Besides the deposit stock columns shared
                // with the other list, it adds PaperTypeCode, Heigth, LateArrivalsQuantity,
                // purchase orders split into 7, 14, 21, 28 and over-28-day buckets,
                // ConsumptionDays, ConsumedQuantityPerDay, StockCovering, OrdersCovering,
                // NeededStock, ToOrder and PrevisionDays.
                ExportableFields = new ObservableCollection<DynaExportableField<Product, ProductModel>>
                {
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 1),

                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_Heigth_Label, x => x.Heigth, 2),

                    new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label, x => x.PrevisionsInternalDepositsStock,3),
                    new DynaExportableField<Product, ProductModel>(Resources.Products_Product_InternalDepositsStockUDC_Label, x => x.InternalDepositsStockUDC,4),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label, x => x.PrevisionsExternDepositsStock,5),
                    new DynaExportableField<Product, ProductModel>(Resources.Products_Product_ExternalDepositsStockUDC_Label, x => x.ExternDepositsStockUDC,6),                    
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_LatePurchaseOrders_Label, x => x.LateArrivalsQuantity,7),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn7Days_Label, x => x.PurchaseOrdersIn7Days,8),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn14Days_Label, x => x.PurchaseOrdersIn14Days,9),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn21Days_Label, x => x.PurchaseOrdersIn21Days,10),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn28Days_Label, x => x.PurchaseOrdersIn28Days,11),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionProducts_PurchaseOrdersOver28Days_Label, x => x.PurchaseOrdersOver28Days,12),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantity_Label, x => x.ConsumedQuantity,13),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityWithDivisor_Label, x => x.ConsumedQuantityWithDivisor,14),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumptionDays_Label, x => x.ConsumptionDays,15),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityPerDay_Label, x => x.ConsumedQuantityPerDay,16),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_StockCovering_Label, x => x.StockCovering,17),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_OrdersCovering_Label, x => x.OrdersCovering,18),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_NeededStock_Label, x => x.NeededStock,19),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ToOrder_Label, x => x.ToOrder,20),
                    new DynaExportableField<Product, ProductModel>(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_PrevisionDays_Label, x => x.PrevisionDays,21),
                };
            }
        }
    }
}
