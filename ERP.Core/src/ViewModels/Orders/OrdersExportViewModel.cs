/*
 * Defines which order-row columns can be exported and how each value is read. Either constructor
 * hands its source to DynaExportViewModel and then calls LoadUserDynaExportableFields. That source
 * is a paginator over OrderRow entities or a ready sequence of OrderRowModel. ModelBuilder wraps
 * entities in OrderRowModel. LoadExportableFields replaces ExportableFields with a fixed list of
 * labelled selectors that read from the row, its order, and its production and sales row models.
 */
namespace ERP.Core.ViewModels.Orders
{
    using System.Collections.Generic;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Domain.Components;
    using ERP.Domain.Components.Paginator;
    using ERP.Core.Properties;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Exports OrderRowModel values built over OrderRow entities through the generic
    /// DynaExportViewModel.
    /// </summary>
    public class OrdersExportViewModel : DynaExportViewModel<OrderRowModel, OrderRow>
    {
        /// <summary>
        /// Both constructors pass false to the base and then call LoadUserDynaExportableFields, so
        /// both data sources get the same field setup.
        /// </summary>
        public OrdersExportViewModel(Paginator<OrderRow> paginator)
            : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        public OrdersExportViewModel(IEnumerable<OrderRowModel> query)
             : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The default argument lets a caller ask for a model with a null entity; each call returns
        /// a new OrderRowModel.
        /// </summary>
        public override OrderRowModel ModelBuilder(OrderRow entity = null)
        {
            return new OrderRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base call runs first; the assignment at the end then replaces ExportableFields
            // with the list built here.
            base.LoadExportableFields();

            // Twenty-five fields, each with a resource label, a selector over OrderRowModel and a
            // number running 0 to 24 in list order. Customer, date, document and confirmation
            // values come through Entity.Order. Production quantities, dates, job number and
            // purchase price come from ProductionOrderRowModel. Price, shipping quantity and first
            // shipping date come from SalesOrderRowModel. RowNumber and Dimensions are read
            // straight from OrderRowModel. Each selector walks these navigation chains when it is
            // evaluated.
            var exportableFields = new ObservableCollection<DynaExportableField<OrderRow, OrderRowModel>>
            {
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.Entity.Order.Customer.Name1, 0),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Default_Properties_Date_Label, x => x.Entity.Order.Date, 1),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.Entity.Order.DocumentNumber, 2),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Order_Properties_ProductionDate_Label, x => x.ProductionOrderRowModel.Entity.ProductionDate, 3),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Order_Properties_CustomerReference_Label, x => x.OrderModel.CustomerReferenceString, 4),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Orders_ConfirmationNumber_Properties_Label, x => x.Entity.Order.ConfirmationNumber, 5),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Orders_ConfirmationDate_Properties_Label, x => x.Entity.Order.ConfirmationPrintDateTime, 6),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Order_Properties_JobNumber_Label, x => x.ProductionOrderRowModel.JobNumber, 7),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ProductionOrderRowModel.Entity.Product.Code, 8),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Product_Properties_Description_Label, x => x.ProductionOrderRowModel.Entity.Product.Description1, 9),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.ProductionOrderRowModel.Entity.Quantity, 10),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProducedQuantity_Label, x => x.ProductionOrderRowModel.ProducedQuantity, 11),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_RequirementQuantity_Label, x => x.ProductionOrderRowModel.RequirementQuantity, 12),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_Output_Label, x => x.ProductionOrderRowModel.OutputCase, 13),

                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductionOrderRowModel.ProductCustomerReference, 14),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_CustomerReference_Label, x => x.ProductionOrderRowModel.CustomerReferenceString, 15),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductionStart_Label, x => x.ProductionOrderRowModel.ProductionStart, 16),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label, x => x.ProductionOrderRowModel.ProductionEnd, 17),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_SalesOrderRow_Properties_LongPrice_Label, x => x.SalesOrderRowModel.Entity.Price, 18),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_PurchasePrice_Label, x => x.ProductionOrderRowModel.PurchasePrice, 19),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_SalesOrderRow_Properties_RowNumber_Label, x => x.RowNumber, 20),
                
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_SalesOrderRow_Properties_TotalShippingQuantity_Label, x => x.SalesOrderRowModel.ShippingQuantity, 21),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.SalesOrderRowModel.FirstShippingDate, 22),
                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_OnStockQuantity_Label, x => x.ProductionOrderRowModel.StocksReportTotalDepositsStock, 23),

                new DynaExportableField<OrderRow, OrderRowModel>(Resources.Entities_Default_Properties_Dimensions_Label, x => x.Dimensions, 24)
            };
            
            // A new collection is assigned as a whole, so nothing from the previous contents is
            // kept alongside it.
            ExportableFields = exportableFields;
        }
    }
}
