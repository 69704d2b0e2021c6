/*
 * Defines the columns of the ready-stock report export of production order rows. Both constructors
 * hand the base export view model a data source and then load the user's saved column choices. The
 * source is either a paginator over database rows or a sequence of models already built.
 * ModelBuilder wraps each database row in a ProductionOrderRowModel. LoadExportableFields replaces
 * ExportableFields with one of two lists of seventeen fields, indexed 0 to 16, chosen by
 * CustomizedCode.IsElrorio().
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Dynamic.Core;
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export of production order rows for the ready-stock report; the column set depends on which
    /// customer layout is active.
    /// </summary>
    public class ProductionOrderRowsReadyStockReportExportViewModel : DynaExportViewModel<ProductionOrderRowModel, ERP.Database.ProductionOrderRow>
    {
        /// <summary>
        /// Builds the export over paged database rows. The false flag goes to the base unchanged,
        /// as in the other constructor, so the two entry points differ only in their data source.
        /// </summary>
        public ProductionOrderRowsReadyStockReportExportViewModel(Paginator<Database.ProductionOrderRow>
            paginator) : base(paginator, false)
        {
            // User-saved column choices are loaded right after the base constructor has set up the
            // data source.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Builds the export over models that already exist, passing the same false flag to the
        /// base as the paginator constructor does.
        /// </summary>
        public ProductionOrderRowsReadyStockReportExportViewModel(IEnumerable<ProductionOrderRowModel>
            query) : base(query, false)
        {
            // The same call as in the paginator constructor, so both kinds of source start from
            // the same saved column selection.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The entity parameter defaults to null, and whatever is passed, null included, goes
        /// unchanged to the ProductionOrderRowModel constructor.
        /// </summary>
        public override ProductionOrderRowModel ModelBuilder(Database.ProductionOrderRow entity = null)
        {
            return new ProductionOrderRowModel(entity);
        }

        /// <summary>
        /// Each field pairs a resource label with an accessor on the model and a column index. The
        /// collection is replaced on every call rather than added to, so repeated calls always
        /// leave seventeen fields. IsElrorio is checked each time the method runs, so the layout
        /// follows its value at that moment. Where the two layouts differ, columns 1 and 4 keep the
        /// same label in both, the document number label and the customer destination label. Column
        /// 16 also changes its label, from the lock user label to the production document numbers
        /// label. Column 14 reads the shipping date through SalesOrderRowModelAsync.Entity.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The two layouts share the first sixteen columns by index; they differ in the
            // document number at 1 (JobFullName vs ReportFullName), the destination at 4
            // (ShippingAddress vs FirstShippingAddress) and the last column at 16 (ordering user
            // vs production document numbers).
            if (Components.CustomizedCode.IsElrorio())
                ExportableFields = new ObservableCollection<DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>>()
                {
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.JobFullName, 1),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Date_Label, x => x.OrderDocumentDate,2),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Order_Properties_CustomerReferences_Label, x=>x.ReportCustomerReferenceString, 3),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.ComboBoxes_CustomerTypes_Items_CustomersDestination, x=>x.ShippingAddress, 4),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x=>x.ReportProductFullName, 5 ),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Description_Label, x=>x.ProductDescription1, 6),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label, x=>x.ProductDimensions, 7),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportProducedQuantity_Label, x => x.StocksReportProducedQuantity, 8),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 9),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label,x=>x.StocksReportInternalDepositsStock ,10),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Widget_Properties_TotalMQ_Label,x=>x.StockMQ ,11),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_QuoteRow_Properties_ConaiWeight_Label,x=>x.WeightKG ,12),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x=>x.UdcNumber, 13),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DeliveryDate_Label, x=>x.SalesOrderRowModelAsync.Entity.ShippingDate, 14),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionDate_Label, x=>x.ProductionDate ,15),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Lock_Properties_User_Label, x=>x.OrderModel.PrintedByUserOrderName, 16)

                };
            else
                ExportableFields = new ObservableCollection<DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>>()
                {
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.ReportFullName, 1),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Date_Label, x => x.OrderDocumentDate,2),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Order_Properties_CustomerReferences_Label, x=>x.ReportCustomerReferenceString, 3),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.ComboBoxes_CustomerTypes_Items_CustomersDestination, x=>x.FirstShippingAddress, 4),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x=>x.ReportProductFullName, 5 ),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Default_Properties_Description_Label, x=>x.ProductDescription1, 6),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label, x=>x.ProductDimensions, 7),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportProducedQuantity_Label, x => x.StocksReportProducedQuantity, 8),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 9),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label,x=>x.StocksReportInternalDepositsStock ,10),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_Widget_Properties_TotalMQ_Label,x=>x.StockMQ ,11),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_QuoteRow_Properties_ConaiWeight_Label,x=>x.WeightKG ,12),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x=>x.UdcNumber, 13),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DeliveryDate_Label, x=>x.SalesOrderRowModelAsync.Entity.ShippingDate, 14),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionDate_Label, x=>x.ProductionDate ,15),
                    new DynaExportableField<Database.ProductionOrderRow, ProductionOrderRowModel>(Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionDocumentNumbers_Label, x=>x.ProductionDocumentNumbers ,16)

                };
        }
    }
}
