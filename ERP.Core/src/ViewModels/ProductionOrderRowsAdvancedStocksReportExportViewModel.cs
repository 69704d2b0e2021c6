/*
 * Configures the export of production order rows for the advanced stocks report. It wraps each
 * entity in a ProductionOrderRowModel and defines the ordered columns that can be exported. The
 * base receives either a paginator over entities or a sequence of models that is already built,
 * with false as the second argument, and each constructor then calls LoadUserDynaExportableFields.
 * LoadExportableFields runs the base version first and then replaces ExportableFields with this
 * report's own column list, so the report's columns replace whatever the base set.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsAdvancedStocksReportExportViewModel : DynaExportViewModel<ProductionOrderRowModel, ERP.Database.ProductionOrderRow>
    {
        /// <summary>
        /// Paginator-based entry point; entities reach the export as models through ModelBuilder.
        /// </summary>
        public ProductionOrderRowsAdvancedStocksReportExportViewModel(Paginator<ERP.Database.ProductionOrderRow> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Entry point for models that are already built, such as a report list that has already
        /// been filtered.
        /// </summary>
        public ProductionOrderRowsAdvancedStocksReportExportViewModel(IEnumerable<ProductionOrderRowModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }


        /// <summary>
        /// Wraps a single entity for export, and the default null argument is passed unchanged to
        /// the ProductionOrderRowModel constructor.
        /// </summary>
        public override ProductionOrderRowModel ModelBuilder(ERP.Database.ProductionOrderRow entity = null)
        {
            return new ProductionOrderRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Each field pairs a localized resource label with a selector on
            // ProductionOrderRowModel and an integer. The integers run from 0 to 21 in the same
            // order as the list, so a new column should take the next value and keep the sequence
            // unbroken. The selectors at positions 18 and 19 navigate BomDetail.ProductionQuality,
            // so they depend on both references being present on the model. Most columns read
            // report-specific model properties such as AdvancedStocksReportProducedQuantity or
            // CurrentStockValueDecreased rather than raw entity fields.
            ObservableCollection<DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>> ExportableFields = new ObservableCollection<DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>>()
            {
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.ReportFullName, 1),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Date_Label, x => x.OrderDocumentDate, 2),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Order_Properties_CustomerReferences_Label, x => x.ReportCustomerReferenceString, 3),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 4),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ReportProductFullName, 5),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 6),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label, x => x.ProductDimensions, 7),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 8),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ProducedQuantity_Label, x => x.AdvancedStocksReportProducedQuantity, 9),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x => x.AdvancedStocksReportShippingQuantity, 10),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.StartingStockValueExistence, 11),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 12),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 13),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.CurrentStockValueExistence, 14),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_Price_Label, x => x.StocksReportPrice, 15),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_OnStockValue_Label, x => x.CurrentStockValue, 16),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_OnStockValueDecreased_Label, x => x.CurrentStockValueDecreased, 17),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_BomDetail_Properties_ProductionQualityCode_Label, x => x.BomDetail.ProductionQuality.Code, 18),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_BomDetail_Properties_ProductionQuality_Label, x => x.BomDetail.ProductionQuality.Description, 19),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_SheetsCatalogRow_Properties_SheetsCatalogPaperCost_Label, x => x.ProportionalEstimatePaperCost, 20),
                new DynaExportableField<ERP.Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_AgingReport_Properties_DaysInStock_Label, x => x.DaysInStock, 21),
            };

            // The local collection has the same name as the property, so the this qualifier is
            // what makes this an assignment to the property. It replaces the list left by the base
            // call rather than adding to it.
            this.ExportableFields = ExportableFields;
        }

    }
}
