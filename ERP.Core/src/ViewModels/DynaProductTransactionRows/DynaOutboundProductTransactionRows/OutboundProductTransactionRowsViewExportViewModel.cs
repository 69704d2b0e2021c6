/*
 * Builds the set of columns offered when outbound product transaction rows are exported. Each
 * column pairs a localized header text with a selector that reads one value from an
 * OutboundProductTransactionRowItem. The constructor hands the row collection to
 * BaseViewExportViewModel and then calls LoadUserBaseViewExportableFields, which is inherited.
 * LoadExportableFields overrides a base method: it runs the base version first, then builds 78
 * entries numbered 0 through 77 in a local collection and stores that collection in
 * ExportableFields. Most headers come from App.Resources.GetByKey lookups, but two come from
 * properties of the Resources class instead.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Adds no fields or state of its own, so the only thing it exposes beyond the base is the
    /// column list from LoadExportableFields. The selectors at positions 0–36, 69–72 and 75 reach
    /// through the nested OutboundProductTransactionItem, while all other selectors read the row
    /// item directly. One exported line therefore mixes values from the nested item with values
    /// from the row. Several headers look alike but read different members. For example, NetAmount
    /// (26 versus 67), Discount1 and Discount2 (12–13 versus 60–61), M2 (34 versus 73) and Kg (35
    /// versus 74) each come once from the nested item and once from the row.
    /// </summary>
    public class OutboundProductTransactionRowsViewExportViewModel: BaseViewExportViewModel<OutboundProductTransactionRowItem>
    {
        /// <summary>
        /// The collection goes straight to the base constructor, and this class keeps no separate
        /// reference to it. The selectors are lambdas rather than captured values, so they read
        /// whatever the items hold at the moment the export evaluates them, not what the items held
        /// when this object was built.
        /// </summary>
        public OutboundProductTransactionRowsViewExportViewModel(ObservableCollection<OutboundProductTransactionRowItem> itemsCollection) : base(itemsCollection)
        {
            // In C# the base constructor finishes before this body runs, so any base state set up
            // from itemsCollection already exists when this call is made. This call is the only
            // work the constructor adds on top of the base.
            LoadUserBaseViewExportableFields();
        }
        /// <summary>
        /// Each call builds a brand-new collection of new field objects and looks up every header
        /// text again. The entries at positions 34–36 and 73–74 end their lookup with ?? "", so a
        /// null result gives an empty header there. Every other entry passes the lookup result
        /// through unchanged. Two headers are built from two lookups joined as "label (qualifier)".
        /// This keeps columns with the same base label apart, such as the total net amount at 26
        /// and the carrier and driver phone numbers at 32 and 33.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Runs the base implementation before building the outbound list. Whatever the base
            // leaves in ExportableFields is then replaced by the assignment at the end of this
            // method, so only side effects of the base call beyond that property carry over.
            base.LoadExportableFields();

            // Each entry takes a header, a selector, an integer and sometimes a hidden flag. The
            // integers run without gaps and in list order from 0 to 77, so a column appended at
            // the end would take 78. Entries 0–70 all pass false for the flag: positionally at
            // 0–41 and 44–62, and as the named argument hidden: false at 42–43 and 63–70. Entries
            // 71–77 omit the flag and take whatever default the BaseViewExportableField
            // constructor declares. Selectors that go through OutboundProductTransactionItem
            // dereference it every time they are evaluated.
            var exportableFields = new ObservableCollection<BaseViewExportableField<OutboundProductTransactionRowItem>>
            {
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.OutboundProductTransactionItem.DocumentNumber, 0, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.OutboundProductTransactionItem.DocumentDate, 1, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransportDate.Label"), x => x.OutboundProductTransactionItem.TransportDateTime, 2, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.OutboundProductTransactionItem.DepositDescription, 3, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.OutboundProductTransactionItem.HolderCode, 4, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.OutboundProductTransactionItem.HolderName1, 5, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"), x => x.OutboundProductTransactionItem.HolderDestinationName1, 6, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label"), x => x.OutboundProductTransactionItem.InvoiceCustomerName1, 7, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.OutboundProductTransactionItem.PaymentMethodDescription, 8, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.OutboundProductTransactionItem.DeadlineDescription, 9, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"), x => x.OutboundProductTransactionItem.CarriageTypeDescription, 10, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"), x => x.OutboundProductTransactionItem.TransportTypeDescription, 11, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"), x => x.OutboundProductTransactionItem.Discount1, 12, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount2.Label"), x => x.OutboundProductTransactionItem.Discount2, 13, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), x => x.OutboundProductTransactionItem.CarrierDescription, 14, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.TransportCostAdjustmentsConditions.Items.VehicleType"), x => x.OutboundProductTransactionItem.VehicleTypeDescription, 15, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label"), x => x.OutboundProductTransactionItem.SubCarrierDescription, 16, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), x => x.OutboundProductTransactionItem.SalesAgentDescription, 17, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), x => x.OutboundProductTransactionItem.TransplatedState, 18, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), x => x.OutboundProductTransactionItem.CurrencyCode, 19, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"), x => x.OutboundProductTransactionItem.ExchangeRateValue, 20, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ExternalDocumentNumber.Label"), x => x.OutboundProductTransactionItem.ExternalDocumentNumber, 21, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label"), x => x.OutboundProductTransactionItem.TripDocumentNumber, 22, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"), x => x.OutboundProductTransactionItem.InvoiceNumber, 23, false),
                
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceDate.Label"), x => x.OutboundProductTransactionItem.InvoiceDate, 24, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label"), x => x.OutboundProductTransactionItem.DriverName1, 25, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.InvoiceRow.Properties.NetAmount.Label") + " (" + App.Resources.GetByKey("ComboBoxes.EstimateStructureDetailTypes.Items.Total") + ")", x => x.OutboundProductTransactionItem.NetAmount, 26, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValueSum.Label"), x => x.OutboundProductTransactionItem.Amount, 27, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), x => x.OutboundProductTransactionItem.TransportArea, 28, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.OutboundProductTransaction.Properties.DestinationCity.Label"), x => x.OutboundProductTransactionItem.DestinationCity, 29, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Login.Username.Label"), x => x.OutboundProductTransactionItem.Username, 30, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), x => x.OutboundProductTransactionItem.LicensePlate, 31, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label") + " (" + App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier") + ")", x => x.OutboundProductTransactionItem.CarrierPhoneNumber, 32, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label") + " (" + App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label") + ")", x => x.OutboundProductTransactionItem.DriverPhoneNumber, 33, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductionOrderRowsStocksReport.Properties.TotalM2.Label") ?? "", x => x.OutboundProductTransactionItem.M2, 34, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.FefcoBoxExpressionsProperties.Items.TotalWeight") ?? "", x => x.OutboundProductTransactionItem.Kg, 35, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label") ?? "", x => x.OutboundProductTransactionItem.Distance, 36, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, 37, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"), x => x.PurchaseOrderNumber, 38, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), x => x.DeliveryOrderNumber, 39, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.ProductionOrderNumber, 40, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 41, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), x => x.ProductCode, 42, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label"), x => x.ProductCustomerReference, 43, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryDescription, 44, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.Description1, 45, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 46, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.Description3, 47, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension1.Label"), x => x.Dimension1, 48, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension2.Label"), x => x.Dimension2, 49, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension3.Label"), x => x.Dimension3, 50, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.MainQuantity, 51, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"), x => x.AlternativeQuantity, 52, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"), x => x.InvoiceQuantity, 53, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"), x => x.MainMeasureUnit, 54, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.ShortAlternativeMeasureUnit.Label"), x => x.AlternativeMeasureUnit, 55, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"), x => x.InvoiceMeasureUnit, 56, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label"), x => x.ValuePerUnit, 57, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label"), x => x.AlternativeValuePerUnit, 58, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"), x => x.InvoiceValuePerUnit, 59, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount1.Label"), x => x.Discount1, 60, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount2.Label"), x => x.Discount2, 61, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DiscountAmount.Label"), x => x.DiscountAmount, 62, false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"), x => x.UdcNumber, 63, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"), x => x.CertificationDescription, 64, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"), x => x.DeclarationDescription, 65, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.IsClosed, 66, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.InvoiceRow.Properties.NetAmount.Label"), x => x.NetAmount, 67, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label"), x => x.RowAmount, 68, hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.TransportCost.Label"), x => x.OutboundProductTransactionItem.TripCost, 69,hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Trip.Properties.ExtraCost.Label"), x => x.OutboundProductTransactionItem.TripExtraCost, 70,hidden: false),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Attachment.Properties.CreationDate.Label"), x => x.OutboundProductTransactionItem.LocalTimeCreatedAt, 71),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Carrier.Properties.CarrierSupplier.Label"), x => x.OutboundProductTransactionItem.CarrierSupplierName1, 72),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Widget.Properties.M2.Label") ?? "", x => x.M2, 73),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.QuoteRow.Properties.ConaiWeight.Label") ?? "", x => x.Kg, 74),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(Resources.Entities_Default_Properties_Series_Label, x => x.OutboundProductTransactionItem.SeriesDescription, 75),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.CustomerReference.Label"), x => x.OrderCustomerReference, 76),
                new BaseViewExportableField<OutboundProductTransactionRowItem>(Resources.DeclarationsReport_BomWeightKgReal_Label, x => x.RealWeight, 77)
            };

            // The list is fully built in the local variable and assigned in one step, rather than
            // filled in entry by entry on the property. Code reading ExportableFields therefore
            // sees either the earlier value or the complete outbound list of 78 entries, never a
            // partly filled one.
            ExportableFields = exportableFields;
        }
    }
}
