/*
 * Defines the columns offered when exporting rows of the sales-order shipping recap, one column
 * per header or quantity value of GetSalesOrderRowsShippingRecapResult. The collection-taking
 * constructor hands the rows to the base export view model and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields supplies the fixed list of thirteen
 * columns, from customer name through to the quantity still to schedule.
 */
using System.Collections.ObjectModel;

using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductStocks
{
    public class GetSalesOrderRowsShippingRecapResultExportViewModel : BaseViewExportViewModel<GetSalesOrderRowsShippingRecapResult>
    {
        #region Constructors

        /// <summary>
        /// Passes no items to the base and, unlike the other constructor, never calls
        /// LoadUserBaseViewExportableFields.
        /// </summary>
        public GetSalesOrderRowsShippingRecapResultExportViewModel() : base(null)
        {
        }

        public GetSalesOrderRowsShippingRecapResultExportViewModel(ObservableCollection<GetSalesOrderRowsShippingRecapResult> itemsCollection) : base(itemsCollection)
        {
            // Runs only after the base constructor has finished with the collection, so whatever
            // the base set up from it is already in place.
            LoadUserBaseViewExportableFields();
        }

        #endregion Constructors

        #region Methods

        public override void LoadExportableFields()
        {
            // The base implementation runs first, but whatever it leaves in ExportableFields is
            // replaced wholesale at the end of this method rather than merged.
            base.LoadExportableFields();
            // Each entry pairs a resource-string header with a selector on the recap row and an
            // integer that counts up from 0 in listing order, ending at 12. Several headers are
            // borrowed from other entities' resources, for example the Widget purchased label for
            // PurchasedQuantity and a status combo-box item for ScheduledQuantity, so editing
            // those resources changes these headers too.
            var exportableFields = new ObservableCollection<BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>>
            {
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.CustomerName1, 0),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.ComboBoxes_TransactionTypeReferences_Items_SalesOrder, x => x.OrderDocumentNumber, 1),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Default_Properties_Date_Label, x => x.OrderDate, 2),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Default_Properties_IsClosed_Label, x => x.IsClosed, 3),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_OrderedQuantity_Label, x => x.Quantity, 4),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_ProducedQuantity_Label, x => x.ProducedQuantity, 5),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Widget_Properties_Purchased_Label, x => x.PurchasedQuantity, 6),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_ShippedQuantity_Label, x => x.ShippedQuantity, 7),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_ReturnedQuantity_Label, x => x.ReturnedQuantity, 8),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_ProductionOrderRow_Properties_QualityDepositStock_Label, x => x.QualityDepositStock, 9),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_ToShipQuantity_Label, x => x.ToShipQuantity, 10),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.ComboBoxes_DrCorrOutputOrderStatus_Items_Scheduled, x => x.ScheduledQuantity, 11),
                new BaseViewExportableField<GetSalesOrderRowsShippingRecapResult>(Resources.Entities_Delivery_Properties_ToScheduleQuantity_Label, x => x.ToScheduleQuantity, 12)
            };
            // Assigning a new collection instead of adding to the existing one discards anything
            // the base call put there.
            ExportableFields = exportableFields;
        }

        #endregion Methods
    }
}
