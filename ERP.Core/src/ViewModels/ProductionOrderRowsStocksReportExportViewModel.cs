/*
 * Declares the exportable columns of the production-order-row stocks report. The view model is fed
 * either by a paginator of ProductionOrderRow entities or by ProductionOrderRowModel items that
 * are already built. After the base class loads its fields, LoadExportableFields builds thirty
 * columns and assigns them to ExportableFields, replacing any earlier value. The columns cover the
 * order and customer, the product, the ordered, produced and shipped quantities, stock per deposit
 * kind with a matching MQ column each, totals, price and value, and pallet, UDC and days-in-stock
 * data. Both constructors call LoadUserDynaExportableFields once the base constructor has run.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsStocksReportExportViewModel : DynaExportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Constructors 

        /// <summary>
        /// Paginator source of entities; the base receives false as its second argument, the same
        /// as in the other constructor.
        /// </summary>
        public ProductionOrderRowsStocksReportExportViewModel(Paginator<ProductionOrderRow> paginator) : base(paginator,false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Model source: the items already have the type that every column accessor below reads.
        /// </summary>
        public ProductionOrderRowsStocksReportExportViewModel(System.Collections.Generic.IEnumerable<ProductionOrderRowModel> query) : base(query,false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion

        #region Methods

        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity = null)
        {
            // The as cast targets the parameter's own type, so the entity, or null from the
            // default, reaches the model constructor unchanged.
            return new ProductionOrderRowModel(entity as ProductionOrderRow);
        }


        public override void LoadExportableFields()
        {
            // Base loading runs before the list is built; whatever it leaves in ExportableFields
            // is overwritten by the assignment at the end.
            base.LoadExportableFields();

            // Each field is typed by both entity and model; every accessor receives the model and
            // reaches the entity only through x.Entity.
            ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>> exportableFields = new ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>>();

            // Columns 0 to 4 describe the order: customer, job, document date, and the customer's
            // references.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label,x => x.ReportFullName, 1));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,x => x.OrderDocumentDate, 2));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Order_Properties_CustomerReferences_Label,x => x.ReportCustomerReferenceString, 3));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label,x => x.ProductCustomerReference, 4));
            // Columns 5 to 9 identify the product by full name, three descriptions and dimensions.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label,x => x.ReportProductFullName, 5));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label,x => x.ProductDescription1, 6));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label,x => x.ProductDescription2, 7));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label,x => x.ProductDescription3, 8));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label,x => x.ProductDimensions, 9));
            // Columns 10 to 12 set the ordered quantity beside the report's produced and shipping
            // quantities.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Delivery_Properties_OrderedQuantity_Label,x => x.OrderedQuantity, 10));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProducedQuantity_Label,x => x.StocksReportProducedQuantity, 11));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Delivery_Properties_ShippingQuantity_Label,x => x.StocksReportShippingQuantity, 12));
            // Columns 13 to 20 come in pairs: each deposit kind (internal, external, quality,
            // subcontractor) has a stock column immediately followed by its MQ column.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label,x => x.StocksReportInternalDepositsStock, 13));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_InternalDepositStockMQ_Label,x => x.StocksReportInternalDepositsStockMQ, 14));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label,x => x.StocksReportExternalDepositsStock, 15));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ExternalDepositStockMQ_Label,x => x.StocksReportExternalDepositsStockMQ, 16));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportQualityDepositsStock_Label,x => x.StocksReportQualityDepositsStock, 17));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_QualityDepositStockMQ_Label,x => x.StocksReportQualityDepositsStockMQ, 18));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportSubContractorDepositsStock_Label,x => x.StocksReportSubContractorDepositsStock, 19));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_SubContractorDepositStockMQ_Label,x => x.StocksReportSubContractorDepositsStockMQ, 20));
            // Column 21 is the total deposits stock, and columns 22 to 24 are the price and the
            // stock value, plain and decreased.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_DepositsStock_Label,x => x.StocksReportTotalDepositsStock, 21));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_Price_Label,x => x.StocksReportPrice, 22));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OnStockValue_Label,x => x.StocksReportTotalDepositsStockValue, 23));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OnStockValueDecreased_Label,x => x.StocksReportTotalDepositsStockDecreased, 24));
            // The closed flag is the only column in this list read straight from the entity rather
            // than from a model property.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Default_Properties_IsClosed_Label,x => x.Entity.IsClosed, 25));
            // Columns 26 and 27 give the default and last pallet quantities per pallet.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label,x => x.DefaultPalletsQuantityPerPallet, 26));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_Product_Properties_LastPalletQuantity_Label,x => x.LastPalletsQuantityPerPallet, 27));
            // The integers run 0 to 29 without gaps in insertion order, so an added column would
            // take 30.
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, 28));
            exportableFields.Add(new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Core.Properties.Resources.Entities_AgingReport_Properties_DaysInStock_Label, x => x.DaysInStock, 29));

            // The full thirty-column set replaces ExportableFields in a single assignment.
            ExportableFields = exportableFields;
        }

        #endregion
    }
}
