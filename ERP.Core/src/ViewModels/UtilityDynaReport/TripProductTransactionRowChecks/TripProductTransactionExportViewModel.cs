/*
 * Defines the fixed column list for exporting trip product transaction rows: trip document and
 * invoice data, holders and destination, supplier, driver and carrier, trip totals and the
 * extra-cost details. Unlike the pallet movements export there is no layout switch. The
 * constructor sets PageLimit and then runs the base class's user field loading.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.UtilityDynaReport.TripProductTransactionRowChecks;

/// <summary>
/// Typed on TripProductTransactionsExportItem, so every expression below must name a property of
/// that item type.
/// </summary>
public class TripProductTransactionExportViewModel : BaseViewExportViewModel<TripProductTransactionsExportItem>
{
    /// <summary>
    /// Passes the rows to export straight to the base class; nothing here filters or copies them.
    /// </summary>
    public TripProductTransactionExportViewModel(ObservableCollection<TripProductTransactionsExportItem> itemsCollection)
        : base(itemsCollection)
    {
        // Set to the same value the pallet movements export uses, before any field loading.
        PageLimit = 0;
        
        // The constructor itself does not call LoadExportableFields, so this is its only
        // field-loading step.
        LoadUserBaseViewExportableFields();
    }
    
    /// <summary>
    /// Rebuilds the column list on each call. Every entry pairs a resource-string label with an
    /// expression that reads one property of a TripProductTransactionsExportItem, plus an explicit
    /// order.
    /// </summary>
    public override void LoadExportableFields()
    {
        // Whatever the base call leaves in ExportableFields is replaced by the assignment below,
        // so a column must be listed here to appear in ExportableFields.
        base.LoadExportableFields();

        // Twenty-five columns with orders 0 to 24 that match their list position, so a column
        // inserted in the middle needs every later order raised by one. For example, adding one
        // after TripInvoiceDate (order 4) moves HolderNames from 5 to 6 and ExtraCostItemsString
        // from 24 to 25. Labels are reused resource strings, not property names:
        // TripSecondaryDriverPlate appears under the trailer plate label, MainQuantity under the
        // total trip quantity label and TotalWeightKg under a quote-row weight label, so check
        // label and expression separately when editing.
        ExportableFields =
        [
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_ProductTransaction_Properties_TripDocumentNumber_Label,
                expression: x => x.TripDocumentNumber,
                order: 0),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_ProductTransaction_Properties_TransportDate_Label,
                expression: x => x.TripTransportDateTime,
                order: 1),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_ProductTransaction_Properties_InvoiceNumber_Label,
                expression: x => x.ProductTransactionInvoiceNumber,
                order: 2),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.TripProductTransactionRowChecks_TripInvoice_Label,
                expression: x => x.TripInvoiceNumber,
                order: 3),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Default_Properties_InvoiceDate_Label,
                expression: x => x.TripInvoiceDate,
                order: 4),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trips_Customers_Label,
                expression: x => x.HolderNames,
                order: 5),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trips_CustomersCode_Label,
                expression: x => x.HolderCodes,
                order: 6),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Default_Properties_HolderDestination_Label,
                expression: x => x.Destination,
                order: 7),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trips_DocumentsNumbers_Label,
                expression: x => x.DocumentNumbers,
                order: 8),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Default_Properties_Supplier_Label,
                expression: x => x.TripSupplierName1,
                order: 9),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Default_Properties_SupplierCode_Label,
                expression: x => x.TripSupplierCode,
                order: 10),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_CarriersDrivers_Driver_Label,
                expression: x => x.TripDriverName,
                order: 11),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Carrier_Properties_LicensePlate_Label,
                expression: x => x.TripDriverPlate,
                order: 12),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Carrier_Properties_TrailerLicensePlate_Label,
                expression: x => x.TripSecondaryDriverPlate,
                order: 13),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_ProductTransaction_Properties_Carrier_Label,
                expression: x => x.TripCarrierDescription,
                order: 14),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.ComboBoxes_TransportCostAdjustmentsConditions_Items_DepositsShort,
                expression: x => x.TripTotalDeposits,
                order: 15),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.EntityTypes_Destination_Label,
                expression: x => x.TripTotalDestinations,
                order: 16),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trip_Properties_ReturnJourneys_Label,
                expression: x => x.TripTotalReturnJourneys,
                order: 17),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trip_Properties_TotalCost_Label,
                expression: x => x.TripTotalCost,
                order: 18),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Trip_Properties_TotalTripQuantity_Label,
                expression: x => x.MainQuantity,
                order: 19),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_ProductTransactionRow_Properties_AmountValue_Label,
                expression: x => x.TotalAmount,
                order: 20),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_QuoteRow_Properties_ConaiWeight_Label,
                expression: x => x.TotalWeightKg,
                order: 21),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Widget_Properties_M2_Label,
                expression: x => x.TotalM2,
                order: 22),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.Entities_Widget_Properties_M3_Label,
                expression: x => x.TotalM3,
                order: 23),
            new BaseViewExportableField<TripProductTransactionsExportItem>(
                label: Resources.TripProductTransactionRowChecks_ExtraCostDetails_Label,
                expression: x => x.ExtraCostItemsString,
                order: 24)
        ];
    }
}
