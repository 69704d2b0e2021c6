/*
 * Builds the export column list for the tray assembly bulk sender report. It has sixteen columns,
 * and each one pairs a localized resource label with a getter on TrayAssemblyBulkSenderExportItem
 * and an integer from 0 to 15. The constructor passes the item collection to the generic export
 * base and then calls LoadUserBaseViewExportableFields. LoadExportableFields first runs the base
 * version, then builds a new collection of columns and assigns it to ExportableFields in one step.
 * The getters are lambdas, so no item value is read when the columns are defined, only when the
 * export invokes them.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TrayAssemblyBulkSenderReportExportViewModel : BaseViewExportViewModel<TrayAssemblyBulkSenderExportItem>
    {
        #region Constructors

        public TrayAssemblyBulkSenderReportExportViewModel(ObservableCollection<TrayAssemblyBulkSenderExportItem> itemsCollection) :
            base(itemsCollection)
        {
            // Runs after base(itemsCollection), so the base export view model already holds its
            // item collection before the user field loading starts.
            LoadUserBaseViewExportableFields();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// This is the override point for the column list. The base call comes first, so whatever
        /// setup it performs happens before this class assigns its own list.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // A new collection is built on every call, so calling this method again produces a
            // fresh list instead of adding duplicate columns to the previous one.
            ObservableCollection<BaseViewExportableField<TrayAssemblyBulkSenderExportItem>> exportableFields =
                new ObservableCollection<BaseViewExportableField<TrayAssemblyBulkSenderExportItem>>();

            // The trailing integers follow insertion order, 0 to 15 with no gaps, so inserting or
            // removing a column means renumbering the ones after it to keep that pattern. Label
            // keys are reused from other entities' resources, so the key name alone does not say
            // which property is exported; the lambda does.
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductsReport_Properties_TransactionType_Label, x => x.TransactionTypeDescription, 0));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.DocumentNumber, 1));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_EmissionDate_Label, x => x.DocumentDate, 2));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_InvoiceCustomer_Label, x => x.InvoiceCustomerFullName, 3));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.ShippedReport_Properties_TransportDateTime_Label, x => x.TransportDateTime, 4));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 5));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 6));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ProductFullName, 7));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 8));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.MainQuantity, 9));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_Default_Properties_ShortMainMeasureUnit_Label, x => x.MainMeasureUnit, 10));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x => x.InvoiceQuantity, 11));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label, x => x.InvoiceMeasureUnit, 12));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_Order_Properties_JobNumber_Label, x => x.OrderFullName, 13));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_Order_Properties_CustomerReference_Label, x => x.Reference, 14));
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyBulkSenderExportItem>(
                Properties.Resources.Entities_Default_Properties_Series_Label, x => x.SeriesDescription, 15));


            // Assigned only after all sixteen columns are added, so after this call
            // ExportableFields holds exactly this list, whatever the base call left in it.
            ExportableFields = exportableFields;
        }

        #endregion Methods
    }
}
