/*
 * Defines the columns used when exporting invoice status rows of
 * ProductTransactionStatusManagementItem. The constructor hands the row collection to the base
 * export view model and then calls LoadUserBaseViewExportableFields. LoadExportableFields runs the
 * base version first and then installs its own list of eleven fields. Each field pairs a header
 * text looked up in the application resources with a lambda that reads one property of the item,
 * plus a position from 0 to 10.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    public class InvoiceStatusManagementExportViewModel : BaseViewExportViewModel<ProductTransactionStatusManagementItem>
    {
        /// <summary>
        /// The base constructor runs before this body, so the base already holds the collection
        /// when LoadUserBaseViewExportableFields is called.
        /// </summary>
        public InvoiceStatusManagementExportViewModel(ObservableCollection<ProductTransactionStatusManagementItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // Base logic runs first, and the assignment at the end of this method overwrites
            // anything it leaves in ExportableFields.
            base.LoadExportableFields();

            // Positions 0 to 10 follow list order, from the holder code and name through to the
            // state column. Every entry passes exportable:false. Header keys are resolved each
            // time this method runs, and several reuse labels of other entities; for example, the
            // deposit code header uses the Pallet key.
            ObservableCollection<BaseViewExportableField<ProductTransactionStatusManagementItem>> exportableFields = new ObservableCollection<BaseViewExportableField<ProductTransactionStatusManagementItem>>
            {
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.HolderCode, 0, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.HolderName, 1, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), x => x.DepositCode, 2, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.DepositDescr, 3, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 4, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.DocumentDate, 5, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.PaymentDate.Label"), x => x.PaymentDate, 6, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Rebate.Properties.ExpirationDate.Label"), x => x.ExpirationDate, 7, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.PaymentMethodDescription, 8, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.DeadlineDescription, 9, exportable:false),
                new BaseViewExportableField<ProductTransactionStatusManagementItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.ProductStockState.Label"), x => x.State, 10, exportable:false),
             };

            // Replaces the collection as a whole rather than adding to the existing one.
            ExportableFields = exportableFields;
        }
    }
}
