/*
 * Builds the set of columns that can be exported from a grid of outbound transaction pallet items.
 * Each column pairs a localized header text with a selector that reads one value from a pallet
 * item, plus an index that fixes its position. The selectors read from three levels: the pallet
 * item itself, the transaction row it hangs from, and that row's transaction header. As a result,
 * every exported pallet line repeats its header and row data. The constructor hands the item
 * collection to the base class and then starts the user-level field loading. LoadExportableFields
 * publishes the finished column list through ExportableFields.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Specialises the generic export view model for pallet items. The base class provides the
    /// collection handling and the ExportableFields property that this class fills. Header and row
    /// values are not held on the pallet item here. They are reached through its
    /// OutboundProductTransactionRowItem reference and, from there, through that row's
    /// OutboundProductTransactionItem.
    /// </summary>
    public class OutboundProductTransactionRowPalletsViewExportViewModel : BaseViewExportViewModel<OutboundProductTransactionRowPalletItem>
    {
        /// <summary>
        /// The items collection goes to the base constructor, so the base already holds it before
        /// any field loading in the body begins.
        /// </summary>
        public OutboundProductTransactionRowPalletsViewExportViewModel(ObservableCollection<OutboundProductTransactionRowPalletItem> itemsCollection) : base(itemsCollection)
        {
            // Runs only after the base constructor has finished, so the items collection is
            // already in place when this call starts. What it loads, and whether it reaches
            // LoadExportableFields, is decided in the base class.
            LoadUserBaseViewExportableFields();
        }
        /// <summary>
        /// Rebuilds the whole column set on every call. A fresh collection is created each time, so
        /// calling it again does not add duplicate columns onto an earlier list. Header texts are
        /// looked up while this method runs, so they follow the resource strings in effect at that
        /// moment. Two phone columns join two lookups, giving a header like "&lt;phone label&gt;
        /// (&lt;carrier label&gt;)", so carrier and driver numbers stay apart. A few headers come
        /// from the strongly typed Properties.Resources class instead of GetByKey.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. The list built below is assigned to
            // ExportableFields after it returns, so these columns are the last value this method
            // sets on that property.
            base.LoadExportableFields();

            // Indices run from 0 to 75 without gaps and in entry order, giving 76 columns. The
            // selectors dereference OutboundProductTransactionRowItem and
            // OutboundProductTransactionItem with no null checks. Evaluating such a column for a
            // pallet whose row or header reference is null therefore throws
            // NullReferenceException. Some property names occur at more than one level: Discount1
            // and Discount2 on both header and row, ProductionOrderNumber on row and pallet, and
            // Kg on header and pallet. Only two headers are followed by ?? "", which turns a null
            // lookup into an empty header. The Sscc column is the only one given a fourth
            // argument, true.
            var items = new ObservableCollection<BaseViewExportableField<OutboundProductTransactionRowPalletItem>>
                    {
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DocumentNumber, 0),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DocumentDate, 1),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransportDate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TransportDateTime, 2),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DepositDescription, 3),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.HolderCode, 4),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.HolderName1, 5),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.HolderDestinationName1, 6),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.InvoiceCustomerName1, 7),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.PaymentMethodDescription, 8),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DeadlineDescription, 9),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.CarriageTypeDescription, 10),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TransportTypeDescription, 11),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.Discount1, 12),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount2.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.Discount2, 13),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.CarrierDescription, 14),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("ComboBoxes.TransportCostAdjustmentsConditions.Items.VehicleType"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.VehicleTypeDescription, 15),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.SubCarrierDescription, 16),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.SalesAgentDescription, 17),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TransplatedState, 18),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.CurrencyCode, 19),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.ExchangeRateValue, 20),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ExternalDocumentNumber.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.ExternalDocumentNumber, 21),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TripDocumentNumber, 22),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.InvoiceNumber, 23),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceDate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.InvoiceDate, 24),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DriverName1, 25),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValueSum.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.Amount, 26),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TransportArea, 27),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.OutboundProductTransaction.Properties.DestinationCity.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DestinationCity, 28),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Login.Username.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.Username, 29),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.LicensePlate, 30),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label") + " (" + App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier") + ")", x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.CarrierPhoneNumber, 31),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label") + " (" + App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label") + ")", x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.DriverPhoneNumber, 32),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.OutboundProductTransactionRowItem.RowNumber, 33),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"), x => x.OutboundProductTransactionRowItem.PurchaseOrderNumber, 34),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), x => x.OutboundProductTransactionRowItem.DeliveryOrderNumber, 35),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.OutboundProductTransactionRowItem.ProductionOrderNumber, 36),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"), x => x.OutboundProductTransactionRowItem.ProductGroupDescription, 37),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), x => x.OutboundProductTransactionRowItem.ProductCode, 38),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.CustomerReference.Label"), x => x.OutboundProductTransactionRowItem.ProductCustomerReference, 39),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.OutboundProductTransactionRowItem.ProductCategoryDescription, 40),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.OutboundProductTransactionRowItem.Description1, 41),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.OutboundProductTransactionRowItem.Description2, 42),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.OutboundProductTransactionRowItem.Description3, 43),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension1.Label"), x => x.OutboundProductTransactionRowItem.Dimension1, 44),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension2.Label"), x => x.OutboundProductTransactionRowItem.Dimension2, 45),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension3.Label"), x => x.OutboundProductTransactionRowItem.Dimension3, 46),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.OutboundProductTransactionRowItem.MainQuantity, 47),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"), x => x.OutboundProductTransactionRowItem.AlternativeQuantity, 48),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"), x => x.OutboundProductTransactionRowItem.InvoiceQuantity, 49),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"), x => x.OutboundProductTransactionRowItem.MainMeasureUnit, 50),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.ShortAlternativeMeasureUnit.Label"), x => x.OutboundProductTransactionRowItem.AlternativeMeasureUnit, 51),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"), x => x.OutboundProductTransactionRowItem.InvoiceMeasureUnit, 52),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label"), x => x.OutboundProductTransactionRowItem.ValuePerUnit, 53),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label"), x => x.OutboundProductTransactionRowItem.AlternativeValuePerUnit, 54),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"), x => x.OutboundProductTransactionRowItem.InvoiceValuePerUnit, 55),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount1.Label"), x => x.OutboundProductTransactionRowItem.Discount1, 56),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.DiscountProductCategory.RowDiscount2.Label"), x => x.OutboundProductTransactionRowItem.Discount2, 57),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DiscountAmount.Label"), x => x.OutboundProductTransactionRowItem.DiscountAmount, 58),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"), x => x.OutboundProductTransactionRowItem.UdcNumber, 59),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"), x => x.OutboundProductTransactionRowItem.CertificationDescription, 60),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"), x => x.OutboundProductTransactionRowItem.DeclarationDescription, 61),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.OutboundProductTransactionRowItem.IsClosed, 62),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label"), x => x.OutboundProductTransactionRowItem.RowAmount, 63),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.TransportCost.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TripCost, 64),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Trip.Properties.ExtraCost.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.TripExtraCost, 65),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Attachment.Properties.CreationDate.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.LocalTimeCreatedAt, 66),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Carrier.Properties.CarrierSupplier.Label"), x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.CarrierSupplierName1, 67),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), x => x.Sscc, 68, true),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Product.Properties.PalletQuantity.Label"), x => x.Quantity, 69),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.Order.Properties.ProductionDate.Label"), x => x.ProductionDate, 70),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(Properties.Resources.Entities_Default_Properties_Series_Label, x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.SeriesDescription, 71),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(Properties.Resources.Entities_SalesOrder_Properties_ProductionOrder_Label + " " + Properties.Resources.Entities_PalletsInvetoryAdd_Properties_Pallets_Label, x => x.ProductionOrderNumber, 72),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("ComboBoxes.FefcoBoxExpressionsProperties.Items.TotalWeight") ?? "", x => x.OutboundProductTransactionRowItem.OutboundProductTransactionItem.Kg, 73),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(App.Resources.GetByKey("Entities.QuoteRow.Properties.ConaiWeight.Label") ?? "", x => x.Kg, 74),
                        new BaseViewExportableField<OutboundProductTransactionRowPalletItem>(Properties.Resources.DeclarationsReport_BomWeightKgReal_Label, x => x.RealWeight, 75)
                    };

            // Assigned only after the collection initializer has added every column, so this
            // method never publishes a partly filled list. The new ObservableCollection takes the
            // place of the previous instance rather than having columns added into it.
            ExportableFields = items;
        }
    }
}
