/*
 * Defines the export columns for the general product transaction status view. It uses the same
 * item type as the invoice export but chooses thirteen fields in a different order. Construction
 * passes the rows to the base and then calls LoadUserBaseViewExportableFields.
 * LoadExportableFields runs the base version and then swaps in its own list, where each field
 * binds a localized header, a property selector on the item and a position from 0 to 12.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    public class ProductTransactionStatusManagementExportViewModel : BaseViewExportViewModel<ProductTransactionStatusManagementItem>
    {
        /// <summary>
        /// The base constructor stores the collection before the body runs, so the call below sees
        /// it.
        /// </summary>
        public ProductTransactionStatusManagementExportViewModel(ObservableCollection<ProductTransactionStatusManagementItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // As in the other status exports, the base call comes before the assignment below,
            // which replaces whatever ExportableFields held.
            base.LoadExportableFields();

            // Positions match list order: the transaction type and document columns lead, and the
            // invoice, voucher and series columns close the list. All thirteen entries pass
            // exportable:false. Compared with the invoice export, this list adds transaction type,
            // transport date, invoice number, invoice date, voucher number and series. It drops
            // the deposit, payment date and expiration date columns. The last header is read from
            // the static Resources.Entities_Default_Properties_Series_Label property instead of
            // through App.Resources.GetByKey.
            ObservableCollection<BaseViewExportableField<ProductTransactionStatusManagementItem>> exportableFields = new ObservableCollection<BaseViewExportableField<ProductTransactionStatusManagementItem>>
            {
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductsReport.Properties.TransactionType.Label"), x => x.TransactionTypeDescription, 0, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 1, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.DocumentDate, 2, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransportDate.Label"), x => x.TransportDateTime, 3, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.HolderCode, 4, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.HolderName, 5, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.PaymentMethodDescription, 6, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.DeadlineDescription, 7, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), x => x.State, 8, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"), x => x.InvoiceNumber, 9, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceDate.Label"), x => x.InvoiceDate, 10, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.VoucherNumber.Label"), x => x.VoucherNumber, 11, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(Resources.Entities_Default_Properties_Series_Label, x => x.SeriesDescription, 12, exportable:false)
            };

            // Assigns the new collection in one step, so the result holds only these thirteen
            // fields and no field left by the base call.
            ExportableFields = exportableFields;
        }
    }
}
