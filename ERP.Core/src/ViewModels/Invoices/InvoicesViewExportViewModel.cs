/*
 * Declares which invoice-row columns can be exported, along with their localized headers and their
 * order. The constructor calls the base class's LoadUserBaseViewExportableFields after the base
 * constructor has run. LoadExportableFields first calls the base version, then replaces
 * ExportableFields with a fixed list of 22 fields. Each field pairs a header with a getter on
 * InvoiceRowItem and a position index. The first eleven getters read invoice-level data through
 * item.InvoiceItem, and the remaining eleven read the row itself.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.Invoices
{
    public class InvoicesViewExportViewModel : BaseViewExportViewModel<InvoiceRowItem>
    {

        /// <summary>
        /// itemsCollection is passed to the base class unchanged. This class keeps no reference of
        /// its own to it.
        /// </summary>
        public InvoicesViewExportViewModel(ObservableCollection<InvoiceRowItem> itemsCollection) : base(itemsCollection)
        {
            // This call comes from the constructor, so it runs before any caller can use the new
            // instance.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base version runs first. The assignment at the end of this method replaces
            // ExportableFields as a whole instead of adding to it.
            base.LoadExportableFields();

            // The third argument runs from 0 to 21 in list order, so a column appended at the end
            // would take 22. Indices 0–10 read from item.InvoiceItem, so an invoice with three
            // rows exports its document number, dates, holder, deposit, payment method, deadline
            // and currency three times, once per row. Indices 11–21 read values specific to each
            // row, such as Amount, RowNumber, the product fields, InvoiceQuantity,
            // InvoiceMeasureUnit and InvoiceValuePerUnit.
            ObservableCollection<BaseViewExportableField<InvoiceRowItem>> exportableFields = new ObservableCollection<BaseViewExportableField<InvoiceRowItem>>() {
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label") , item => item.InvoiceItem.DocumentNumber, 0),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Invoice.Properties.FiscalNumber.Label") , item => item.InvoiceItem.FiscalNumber, 1),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label") , item => item.InvoiceItem.DocumentDate, 2),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label") , item => item.InvoiceItem.ExpirationDate, 3),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.PaymentDate.Label") , item => item.InvoiceItem.PaymentDate, 4),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label") , item => item.InvoiceItem.HolderCode, 5),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label") , item => item.InvoiceItem.HolderName1, 6),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label") , item => item.InvoiceItem.DepositDescription, 7),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label") , item => item.InvoiceItem.PaymentMethodDescription, 8),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label") , item => item.InvoiceItem.DeadlineDescription, 9),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label") , item => item.InvoiceItem.CurrencyCode, 10),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label") , item => item.Amount, 11),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label") , item => item.RowNumber, 12),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label") , item => item.ProductCode, 13),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label") , item => item.ProductGroupDescription, 14),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label") , item => item.ProductCategoryDescription, 15),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label") , item => item.Description1, 16),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label") , item => item.Description2, 17),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label") , item => item.Description3, 18),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label") , item => item.InvoiceQuantity, 19),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.Default.Properties.UdM.Label") , item => item.InvoiceMeasureUnit, 20),
                    new BaseViewExportableField<InvoiceRowItem>(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label") , item => item.InvoiceValuePerUnit, 21)
                };

            // The collection is assigned only after it is fully built, so ExportableFields never
            // holds a partly filled list.
            ExportableFields = exportableFields;
        }
    }
}
