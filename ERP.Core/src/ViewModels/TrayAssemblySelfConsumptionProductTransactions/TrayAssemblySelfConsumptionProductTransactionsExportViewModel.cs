/*
 * Defines which columns of the tray assembly self-consumption transaction results can be exported,
 * and how each is labelled and read. The constructor hands the result collection to the export
 * base class and then calls LoadUserBaseViewExportableFields. LoadExportableFields runs the base
 * version and then replaces ExportableFields with a fixed list of seventeen columns. Each column
 * pairs a localized header with a selector over one result row.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TrayAssemblySelfConsumptionProductTransactions
{
    public class TrayAssemblySelfConsumptionProductTransactionsExportViewModel : BaseViewExportViewModel<GetTrayAssemblySelfConsumptionProductTransactionsResult>
    {
        public TrayAssemblySelfConsumptionProductTransactionsExportViewModel(ObservableCollection<GetTrayAssemblySelfConsumptionProductTransactionsResult> itemsCollection
        ) : base(itemsCollection)
        {
            // Runs only after the base constructor has received the collection, so the collection
            // is already in place when this call executes.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base call comes first, so any ExportableFields value it leaves behind is
            // overwritten by the assignment at the end of this method.
            base.LoadExportableFields();

            // Each field takes a header string, a selector on one result row, a number and a flag.
            // The numbers run from 0 to 16 in the order the fields are added, and every flag here
            // is false.
            ObservableCollection<BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>> supplierAccountsExportableFields = new ObservableCollection<BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>>();
            // Headers are resolved through App.Resources.GetByKey when this method runs, so they
            // hold the texts current at that moment. Several keys come from other screens, such as
            // this menu item text used to head the transaction type column.
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.TransactionTypes.Text"), x => x.TransactionTypeDescription, 0, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 1, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, 2, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.DocumentDate, 3, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.CustomerCode, 4, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), x => x.CustomerName1, 5, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), x => x.DepositCode, 6, false));
            // DepositCode and DepositDescription form the deposit pair of columns, and the
            // description is headed by the deposit filter label.
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"), x => x.DepositDescription, 7, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OriginalInvoiceCustomerCode.Label"), x => x.OriginalInvoiceCustomerCode, 8, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OriginalInvoiceCustomer.Label"), x => x.OriginalInvoiceCustomerName1, 9, false));
            // The remaining columns read the order number, product group, product code and the two
            // descriptions, then the main quantity with its measure unit code.
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.Order.Label"), x => x.OrderNumber, 10, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 11, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 12, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Description1.Label"), x => x.Description1, 13, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 14, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"), x => x.MainQuantity, 15, false));
            supplierAccountsExportableFields.Add(new BaseViewExportableField<GetTrayAssemblySelfConsumptionProductTransactionsResult>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.MeasureUnits.Text"), x => x.MainMeasureUnitCode, 16, false));
            // Replaces the collection as a whole rather than adding to one already present.
            ExportableFields = supplierAccountsExportableFields;
        }
    }
}
