/*
 * Defines the export columns for rows of the purchase-requests view. The constructor hands the row
 * collection to BaseViewExportViewModel and then calls LoadUserBaseViewExportableFields.
 * LoadExportableFields runs the base loading and then assigns its own fixed column set. Each
 * column pairs a header text looked up with App.Resources.GetByKey, a selector that reads one
 * PurchaseRequestItem property, and an index. Headers are resolved when the collection is built,
 * so they carry the resource text current at that moment.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;
using ERP.Database.Views;
using static System.Windows.Input.Keyboard;

namespace ERP.Core.ViewModels.PurchaseRequestsView
{
    /// <summary>
    /// Defines the columns offered when exporting purchase-request rows; each column is a localized
    /// header, a value selector and an index.
    /// </summary>
    public class PurchaseRequestsViewExportViewModel : BaseViewExportViewModel<PurchaseRequestItem>
    {
        #region Constructors

        /// <summary>
        /// The items collection goes to the base as is. The only step added here is the call below,
        /// whose effect is defined by the base class.
        /// </summary>
        public PurchaseRequestsViewExportViewModel(ObservableCollection<PurchaseRequestItem> itemsCollection) : base(itemsCollection)
        { 
            // Runs after the base constructor, so it sees the fields that LoadExportableFields
            // sets.
            LoadUserBaseViewExportableFields();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Each call creates new field objects in a new collection and looks up every header again,
        /// so a second call never reuses the earlier instances. Several headers borrow keys from
        /// other areas, such as SalesOrder, Bom, Lock, CostCenter, ConsumePurchaseRequests and
        /// InboundProductTransactionRowsReport. Editing those resource texts changes these export
        /// headers as well. Header keys and selected properties do not always share a name:
        /// ArrivalDate selects DeliveryDate, MaterialArrivalDate selects MaterialDeliveryDate,
        /// FirstTool selects CutterFullName, and PurchaseOrderDocumentDate selects OrderDate.
        /// Column 9, for example, is titled with the text for
        /// Entities.ProductTransaction.Properties.MainQuantity.Label and takes its value from each
        /// row's MainQuantity. Columns 8 and 10 give the measure units beside the quantities in 9
        /// and 11. To change what a column exports, edit its selector; to change its heading, edit
        /// its resource key.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base fields are loaded first and then the collection is replaced outright, so
            // nothing set by the base survives.
            base.LoadExportableFields();

            // The indexes are consecutive, 0 through 28, one per column in list order; a new
            // column should take the next free index, and inserting one means renumbering those
            // after it.
            ExportableFields = new ObservableCollection<BaseViewExportableField<PurchaseRequestItem>>()
            {
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.OrderJobFullName, 0),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 1),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label"), x => x.ProductCustomerReferenceDescription, 2),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"), x => x.ProductDimensions, 3),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.ProductDescription1, 4),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.ProductDescription2, 5),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.ProductDescription3, 6),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Bom.Properties.FirstTool.Label"), x => x.CutterFullName, 7),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"), x => x.MainMeasureUnitDescription, 8),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.MainQuantity, 9),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceMeasureUnit.Label"), x => x.InvoiceMeasureUnitDescription, 10),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"), x => x.InvoiceQuantity, 11),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"), x => x.ApplicantUserInformations, 12),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label"), x => x.GrantingUserInformations, 13),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.PurchaseRequest.Properties.ArrivalDate.Label"), x => x.DeliveryDate, 14),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Default.Properties.Discount1.Label"), x => x.Discount1, 15),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Default.Properties.Discount2.Label"), x => x.Discount2, 16),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), x => x.StatusName, 17),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Product.Properties.Supplier.Label"), x => x.SupplierFullName, 18),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), x => x.CustomerFullName, 19),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"), x => x.ValuePerUnit, 20),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"), x => x.MachineFullName, 21),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 22),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("ConsumePurchaseRequests.ProductTransactionDocNumber.Text"), x => x.ProductTransactionDocNumber, 23),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.CostCenter.CostCenterCode.Label"), x => x.CostCenterCode, 24),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.CostCenter.CostCenterDescription.Label"), x => x.CostCenterDescription, 25),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.DocumentDate, 26),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("InboundProductTransactionRowsReport.PurchaseOrderDocumentDate.Label"), x => x.OrderDate, 27),
                  new BaseViewExportableField<PurchaseRequestItem>(App.Resources.GetByKey("Entities.PurchaseRequest.Properties.MaterialArrivalDate.Label"), x => x.MaterialDeliveryDate, 28)
            };
        }


        #endregion
    }
}
