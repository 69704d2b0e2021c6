/*
 * Defines the export columns for a grid of trip product transaction row check results, each column
 * pairing a localized header with a selector that reads one property of a result row. The
 * constructor hands the shared row collection to the base export view model, sets PageLimit to
 * zero and then runs the base's user field loading step. The LoadExportableFields override runs
 * the base version first, builds a fresh list of 46 column definitions in a fixed order, and only
 * at the end publishes that list through ExportableFields. Column order covers the trip, the
 * document and holder, the quantities and shares, the trip invoice, supplier and vehicle, and the
 * outbound costs.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export view model for GetTripProductTransactionRowChecksResult rows; all of its behaviour
    /// beyond the column list and the zero PageLimit comes from BaseViewExportViewModel.
    /// </summary>
    public class TripProductTransactionRowCheckExportViewModel
        : BaseViewExportViewModel<GetTripProductTransactionRowChecksResult>
    {
        /// <summary>
        /// The caller's collection goes to the base constructor unchanged, so rows added to or
        /// removed from it later are the same rows this exporter works on.
        /// </summary>
        public TripProductTransactionRowCheckExportViewModel(
            ObservableCollection<GetTripProductTransactionRowChecksResult> itemsCollection
        )
            : base(itemsCollection)
        {
            // PageLimit is set before the user field load below, so that step already runs with
            // the zero value; what zero means for paging is decided in the base class.
            PageLimit = 0;

            // Runs last in the constructor, after the base constructor and PageLimit have taken
            // effect.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Rebuilds the whole column set each time it is called, so a second call yields a new
        /// collection rather than appending duplicates to the old one.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call runs first, and any value it leaves in ExportableFields is replaced by
            // the assignment at the end of this method.
            base.LoadExportableFields();

            // Columns are collected in a local list and published once, so ExportableFields never
            // exposes a half-built set while the entries are being added.
            ObservableCollection<
                BaseViewExportableField<GetTripProductTransactionRowChecksResult>
            > exportableFields =
                new ObservableCollection<
                    BaseViewExportableField<GetTripProductTransactionRowChecksResult>
                >();

            // The third argument runs from 0 to 45 with no gaps or repeats and follows the order
            // of the Add calls. A column inserted in the middle means renumbering every later
            // entry, and a new last column takes 46.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_TripDocumentNumber_Label,
                    x => x.TripDocumentNumber,
                    0
                )
            );
            // The selector reads TripTransportDateTime but the header reuses the product
            // transaction TransportDate resource, so the header text follows that shared string.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_TransportDate_Label,
                    x => x.TripTransportDateTime,
                    1
                )
            );
            // The header comes from the trip TotalUdcNumber resource while the value is UdcNumber
            // of the row.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Trip_Properties_TotalUdcNumber_Label,
                    x => x.UdcNumber,
                    2
                )
            );
            // This invoice column reads the product transaction's invoice number, whereas the
            // column with index 34 reads the trip's invoice number under a separate header.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_InvoiceNumber_Label,
                    x => x.ProductTransactionInvoiceNumber,
                    3
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_Carrier_Label,
                    x => x.TripCarrierDescription,
                    4
                )
            );
            // The header text comes from a combo box item resource for cost adjustment conditions,
            // so editing that resource renames this column as well.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.ComboBoxes_TransportCostAdjustmentsConditions_Items_DepositsShort,
                    x => x.TripTotalDeposits,
                    5
                )
            );
            // The destination total is headed with the Destination entity type label rather than a
            // trip property label.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.EntityTypes_Destination_Label,
                    x => x.TripTotalDestinations,
                    6
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Trip_Properties_ReturnJourneys_Label,
                    x => x.TripTotalReturnJourneys,
                    7
                )
            );
            // TripCost, TripExtraCost and TripTotalCost are three separate row properties exported
            // side by side; the export reads each one as stored and does no sum here.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_SheetsCatalogRow_Properties_TransportCost_Label,
                    x => x.TripCost,
                    8
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Trip_Properties_ExtraCost_Label,
                    x => x.TripExtraCost,
                    9
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Trip_Properties_TotalCost_Label,
                    x => x.TripTotalCost,
                    10
                )
            );
            // The transaction type goes out as its description text, not as a code.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductsReport_Properties_TransactionType_Label,
                    x => x.TransactionTypeDescription,
                    11
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                    x => x.DocumentNumber,
                    12
                )
            );
            // The internal document number and the external one are separate columns, indices 12
            // and 13.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_ExternalDocumentNumber_Label,
                    x => x.ExternalDocumentNumber,
                    13
                )
            );
            // DocumentDate and CustomerIssueDate become two separate date columns.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                    x => x.DocumentDate,
                    14
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_IssueDate_Label,
                    x => x.CustomerIssueDate,
                    15
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductStock_Properties_HolderCode_Label,
                    x => x.HolderCode,
                    16
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductStock_Properties_HolderName_Label,
                    x => x.HolderName1,
                    17
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Destinations_DestinationCode_Title_Label,
                    x => x.HolderDestinationCode,
                    18
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_HolderDestination_Label,
                    x => x.HolderDestinationName1,
                    19
                )
            );
            // Name2 and Name3 use generic default labels, so their headers alone do not say that
            // they belong to the holder destination.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_Name2_Label,
                    x => x.HolderDestinationName2,
                    20
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_Name3_Label,
                    x => x.HolderDestinationName3,
                    21
                )
            );
            // The address column reads the outbound full address as one value, next to the
            // outbound distance in the next column.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_Address_Label,
                    x => x.OutboundFullAddress,
                    22
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Customer_Properties_Distance_Label,
                    x => x.OutboundDistance,
                    23
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Pallet_Properties_DepositCode_Label,
                    x => x.DepositCode,
                    24
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_Deposit_Label,
                    x => x.DepositDescription,
                    25
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransaction_Properties_MainQuantity_Label,
                    x => x.MainQuantity,
                    26
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_ProductTransactionRow_Properties_AmountValue_Label,
                    x => x.RowAmount,
                    27
                )
            );
            // The weight column's header is borrowed from the quote row ConaiWeight resource,
            // although the value read is the row's WeightKg.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_QuoteRow_Properties_ConaiWeight_Label,
                    x => x.WeightKg,
                    28
                )
            );
            // M2 and M3 headers come from widget resources; the values are the row's own M2 and M3
            // properties.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Widget_Properties_M2_Label,
                    x => x.M2,
                    29
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Widget_Properties_M3_Label,
                    x => x.M3,
                    30
                )
            );
            // The three percentage columns sit right after the absolute weight, M2 and M3 columns
            // in the same order, so index 31 pairs with 28, 32 with 29 and 33 with 30.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_WeightPercentage_Label,
                    x => x.WeightPercentage,
                    31
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_M2Percentage_Label,
                    x => x.M2Percentage,
                    32
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_M3Percentage_Label,
                    x => x.M3Percentage,
                    33
                )
            );
            // The header for the trip invoice comes from a resource specific to this check view,
            // which keeps it apart from the generic invoice number header at index 3.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.TripProductTransactionRowChecks_TripInvoice_Label,
                    x => x.TripInvoiceNumber,
                    34
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_InvoiceDate_Label,
                    x => x.TripInvoiceDate,
                    35
                )
            );
            // The supplier column exports TripSupplierName1 and the next column the supplier code,
            // so name comes before code here.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_Supplier_Label,
                    x => x.TripSupplierName1,
                    36
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_SupplierCode_Label,
                    x => x.TripSupplierCode,
                    37
                )
            );
            // Driver, license plate and trailer plate are all trip level values, repeated on every
            // row of the same trip.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_CarriersDrivers_Driver_Label,
                    x => x.TripDriverName,
                    38
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Carrier_Properties_LicensePlate_Label,
                    x => x.TripLicensePlate,
                    39
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Carrier_Properties_TrailerLicensePlate_Label,
                    x => x.TripTrailerLicensePlate,
                    40
                )
            );
            // Series code and description are two adjacent columns.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_SeriesCode_Label,
                    x => x.SeriesCode,
                    41
                )
            );
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Default_Properties_SeriesDescription_Label,
                    x => x.SeriesDescription,
                    42
                )
            );
            // Extra cost details go out as the single string ExtraCostItemString, one cell per
            // row, not one column per cost item.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.TripProductTransactionRowChecks_ExtraCostDetails_Label,
                    x => x.ExtraCostItemString,
                    43
                )
            );
            // The header is built as the TRSP label, a space and the Estimates menu text in
            // parentheses: with labels "TRSP" and "Estimates" it reads "TRSP (Estimates)". Only
            // the parentheses and the space are fixed, the rest follows the current resources.
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Costs_Properties_TRSP_Label
                        + " ("
                        + Resources.Views_MainWindow_Menu_Items_Estimates_Text
                        + ")",
                    x => x.OutboundEstimatedCost,
                    44
                )
            );
            // Same TRSP base header with the Final label in parentheses, so the estimated and the
            // real outbound cost columns differ only by the suffix, as in "TRSP (Estimates)" and
            // "TRSP (Final)".
            exportableFields.Add(
                new BaseViewExportableField<GetTripProductTransactionRowChecksResult>(
                    Resources.Entities_Costs_Properties_TRSP_Label
                        + " ("
                        + Resources.EntityTypes_Final_Label
                        + ")",
                    x => x.OutboundRealCost,
                    45
                )
            );

            // Publishing the finished list replaces the whole collection instead of changing it in
            // place, so anything holding the old collection keeps the old columns.
            ExportableFields = exportableFields;
        }
    }
}
