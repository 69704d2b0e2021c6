/*
 * Defines which columns of inbound product transaction rows can be exported, with a localized
 * header and a value selector for each. The constructor passes the row collection to the base
 * class and then calls LoadUserBaseViewExportableFields. The LoadExportableFields override builds
 * the full column list and stores it in ExportableFields. Most columns read the row item itself,
 * while the rest reach through InboundProductTransactionItem to the parent transaction.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    /// <summary>
    /// The generic argument is the row item, so the export produces one line per transaction row,
    /// not one per transaction.
    /// </summary>
    public class InboundProductTransactionsViewExportViewModel : BaseViewExportViewModel<InboundProductTransactionRowItem>
    {
        /// <summary>
        /// The collection passed in is handed to the base unchanged. What gets exported is decided
        /// by the selectors defined below, applied to its items.
        /// </summary>
        public InboundProductTransactionsViewExportViewModel(ObservableCollection<InboundProductTransactionRowItem> itemsCollection)
            : base(itemsCollection)
        {
            // This runs in the constructor, after the base constructor has received the items, so
            // the user's field choices are loaded as soon as the export view model exists.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The override calls the base first and then builds and assigns its own list. Any value
        /// the base call left in ExportableFields is replaced by the assignment at the end.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call comes before the assignment below, so whatever the base sets in
            // ExportableFields cannot override this class's list.
            base.LoadExportableFields();

            // The list is filled locally and assigned only once complete, so ExportableFields
            // never holds a half-built list.
            ObservableCollection<BaseViewExportableField<InboundProductTransactionRowItem>> exportableFields = new ObservableCollection<BaseViewExportableField<InboundProductTransactionRowItem>>();

            // Each field takes a header text, a selector and an integer. Across the calls that
            // integer runs 0 to 49 in the same order as the Add calls, so inserting a column
            // partway through means renumbering the ones after it. Fields 0 to 15 read the parent
            // transaction through InboundProductTransactionItem. For a transaction with three
            // rows, all three exported lines repeat the same DocumentNumber.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.InboundProductTransactionItem.DocumentNumber, 0));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.InboundProductTransactionItem.DocumentDate, 1));
            // The selectors return raw property values, dates included. Any formatting of what
            // they return happens outside this method.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IssueDate.Label"), x => x.InboundProductTransactionItem.IssueDate, 2));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.InboundProductTransactionItem.DepositDescription, 3));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), x => x.InboundProductTransactionItem.HolderName1, 4));
            // The header text comes only from the resource key, which here belongs to the customer
            // entity. A column's label and its selector are independent, so renaming one does not
            // change the other.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.InboundProductTransactionItem.PaymentMethodDescription, 5));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.InboundProductTransactionItem.DeadlineDescription, 6));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"), x => x.InboundProductTransactionItem.TransportTypeDescription, 7));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"), x => x.InboundProductTransactionItem.Discount1, 8));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount2.Label"), x => x.InboundProductTransactionItem.Discount2, 9));
            // TranslatedState is taken as already translated on the item, so the export uses that
            // text as it is rather than the raw state.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), x => x.InboundProductTransactionItem.TranslatedState, 10));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), x => x.InboundProductTransactionItem.CurrencyCode, 11));
            // The currency code and the exchange rate sit next to each other as separate columns.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"), x => x.InboundProductTransactionItem.ExchangeRateValue, 12));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Login.Username.Label"), x => x.InboundProductTransactionItem.Username, 13));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"), x => x.InboundProductTransactionItem.InvoiceNumber, 14));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceDate.Label"), x => x.InboundProductTransactionItem.InvoiceDate, 15));
            // From here through index 47, the selectors read the row item directly rather than its
            // parent transaction.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"), x => x.PurchaseOrderDocumentNumber, 16));
            // This label comes from a combo box resource key rather than an entity property key.
            // The value is still read from the row's SalesOrderDocumentNumber.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), x => x.SalesOrderDocumentNumber, 17));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.ProductionOrderDocumentNumber, 18));
            // The customer column here is the customer of the production order, read from the row,
            // not a customer of the transaction header.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), x => x.ProductionOrderCustomerName, 19));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.PalletsInvetoryAddFilterParameters.ProductGroup.Box"), x => x.ProductGroupDescription, 20));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 21));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryDescription, 22));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.Description1, 23));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 24));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.Description3, 25));
            // The three dimension columns read the row's own Dimension1 to Dimension3 values.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension1.Label"), x => x.Dimension1, 26));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension2.Label"), x => x.Dimension2, 27));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension3.Label"), x => x.Dimension3, 28));
            // Quantities come in three pairs: main, alternative and invoice. Each quantity column
            // is followed by the description of its measure unit, at indices 29 to 34.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.MainQuantity, 29));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"), x => x.MainMeasureUnitDescription, 30));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"), x => x.AlternativeQuantity, 31));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"), x => x.AlternativeMeasureUnitDescription, 32));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"), x => x.InvoiceQuantity, 33));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"), x => x.InvoiceMeasureUnitDescription, 34));
            // The per-unit values follow the same main, alternative and invoice order. A further
            // column holds ExchangedInvoiceValuePerUnit next to InvoiceValuePerUnit.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.ValuePerUnit.Label"), x => x.ValuePerUnit, 35));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label"), x => x.AlternativeValuePerUnit, 36));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceValuePerUnit.Label"), x => x.InvoiceValuePerUnit, 37));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortDocumentCurrenctInvoiceValuePerUnit.Label"), x => x.ExchangedInvoiceValuePerUnit, 38));
            // The row-level Discount1 and Discount2 are separate from the header-level discounts
            // at indices 8 and 9. Both pairs appear in the export under different labels.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount1.Label"), x => x.Discount1, 39));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount2.Label"), x => x.Discount2, 40));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"), x => x.UdcNumber, 41));
            // Expense per unit and pre-expense per unit are exported as two separate columns.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpenseField.Label"), x => x.ExpensePerUnit, 42));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.PreExpensePerUnit.Label"), x => x.PreExpensePerUnit, 43));
            // IsClosed is exported as whatever value the row holds. It is not mapped to text here.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.IsClosed, 44));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.SupplierLot.Label"), x => x.SupplierLot, 45));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"), x => x.CertificationDescription, 46));
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"), x => x.DeclarationDescription, 47));
            // The last two labels use typed properties of Core.Properties.Resources instead of
            // GetByKey string keys. Index 48 reads the parent transaction again, through
            // InboundProductTransactionItem, after the row-level block.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(Core.Properties.Resources.Entities_Default_Properties_Series_Label, x => x.InboundProductTransactionItem.SeriesDescription, 48));
            // RealWeight, at index 49, is the last column, so the numbering ends at 49 for 50
            // fields.
            exportableFields.Add(new BaseViewExportableField<InboundProductTransactionRowItem>(Core.Properties.Resources.DeclarationsReport_BomWeightKgReal_Label, x => x.RealWeight, 49));

            // Assigning the finished collection replaces the previous ExportableFields instance
            // rather than changing it in place.
            ExportableFields = exportableFields;
        }
    }
}
