/*
 * Lists the columns offered when exporting consignment stock outbound transaction rows, pairing
 * each localized label with a selector over a row item. The first eighteen columns read header
 * values through each row's OutboundProductTransactionItem, and the rest read the row's own
 * properties. The constructor starts the base loading of user export settings, and
 * LoadExportableFields rebuilds the whole column set and assigns it to ExportableFields.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    public class ConsignmentStockOutboundProductTransactionRowsViewExportViewModel : BaseViewExportViewModel<ConsignmentStockOutboundProductTransactionRowItem>
    {
        /// <summary>
        /// The user export settings load runs only after the base constructor has taken the row
        /// collection.
        /// </summary>
        public ConsignmentStockOutboundProductTransactionRowsViewExportViewModel(ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base version runs first; afterwards ExportableFields is overwritten with the
            // collection built below, so only these columns remain in the property once the method
            // returns.
            base.LoadExportableFields();

            // A fresh collection is filled and then assigned in one step, rather than adding to
            // the current ExportableFields.
            ObservableCollection<BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>> exportableFields = new ObservableCollection<BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>>();

            // Each field takes a label looked up in App.Resources by key, a selector over the row,
            // and a number that rises by one per field, from 0 here to 41 at the end, matching
            // each field's position in the list.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.OutboundProductTransactionItem.DocumentNumber, 0));
            // The column labelled as emission date reads DocumentDate.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.OutboundProductTransactionItem.DocumentDate, 1));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.OutboundProductTransactionItem.DepositDescription, 2));
            // Header selectors up to the transport area dereference
            // OutboundProductTransactionItem, so each exported row needs that item set when its
            // values are read.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.OutboundProductTransactionItem.HolderCode, 3));
            // HolderName1 here and HolderDestinationName1 next are the only name variants taken
            // for holder and destination.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.OutboundProductTransactionItem.HolderName1, 4));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"), x => x.OutboundProductTransactionItem.HolderDestinationName1, 5));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.OutboundProductTransaction.Properties.DestinationCity.Label"), x => x.OutboundProductTransactionItem.DestinationCity, 6));
            // Payment method, deadline, carriage type and transport type are read from their
            // Description properties.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.OutboundProductTransactionItem.PaymentMethodDescription, 7));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.OutboundProductTransactionItem.DeadlineDescription, 8));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"), x => x.OutboundProductTransactionItem.CarriageTypeDescription, 9));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"), x => x.OutboundProductTransactionItem.TransportTypeDescription, 10));
            // These two header discounts come from Discount1 and Discount2 of the header item; the
            // row's own properties of the same names follow at 33 and 34 under different labels.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"), x => x.OutboundProductTransactionItem.Discount1, 11));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount2.Label"), x => x.OutboundProductTransactionItem.Discount2, 12));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), x => x.OutboundProductTransactionItem.SalesAgentDescription, 13));
            // Currency is exported by its code, paired with ExchangeRateValue in the next column.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), x => x.OutboundProductTransactionItem.CurrencyCode, 14));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"), x => x.OutboundProductTransactionItem.ExchangeRateValue, 15));
            // TripDocumentNumber and TransportArea close the header group at 16 and 17.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label"), x => x.OutboundProductTransactionItem.TripDocumentNumber, 16));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), x => x.OutboundProductTransactionItem.TransportArea, 17));
            // From here on the selectors read properties of the row item itself.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, 18));
            // The sales order label from the transaction type combo box resources heads the
            // DeliveryOrderNumber column.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), x => x.DeliveryOrderNumber, 19));
            // Order and product customer references are separate columns: OrderCustomerReference
            // here, ProductCustomerReference at 24.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReference.Label"), x => x.OrderCustomerReference, 20));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.ProductionOrderNumber, 21));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 22));
            // The product code column takes its label from a report filter resource, so editing
            // that resource text also renames this column.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), x => x.ProductCode, 23));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.CustomerReference.Label"), x => x.ProductCustomerReference, 24));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryDescription, 25));
            // All three product descriptions are exported as separate columns, 26 to 28.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.Description1, 26));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 27));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.Description3, 28));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"), x => x.InvoiceMeasureUnit, 29));
            // InvoiceQuantity takes the pallet original quantity label and MissingQuantity the
            // generic quantity label, so the headings differ from the property names.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Pallet.Properties.OriginalQuantity.Label"), x => x.InvoiceQuantity, 30));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"), x => x.MissingQuantity, 31));
            // InvoiceValuePerUnit sits between the quantities and the row discounts.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"), x => x.InvoiceValuePerUnit, 32));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount1.Label"), x => x.Discount1, 33));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount2.Label"), x => x.Discount2, 34));
            // ManualDiscountAmount here and DiscountAmount at 37 are distinct columns.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValueDiscount.Label"), x => x.ManualDiscountAmount, 35));
            // IsClosed is exported as read from the row, between the two discount amount columns.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.IsClosed, 36));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DiscountAmount.Label"), x => x.DiscountAmount, 37));
            // Amounts without VAT, with VAT, the VAT amount and RowAmount are each exported as
            // read; none is computed here.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.InvoiceRow.Properties.NetAmountWithoutVat.Label"), x => x.NetAmountWithoutVat, 38));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.InvoiceRow.Properties.NetAmountWithVat.Label"), x => x.NetAmountWithVat, 39));
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.VatAmount.Label"), x => x.VatAmount, 40));
            // RowAmount is the last column, numbered 41.
            exportableFields.Add(new BaseViewExportableField<ConsignmentStockOutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label"), x => x.RowAmount, 41));

            // Assigned last, after all 42 fields are in place, so the property never holds a
            // partly filled list from this method.
            this.ExportableFields = exportableFields;
        }
    }
}
