/*
 * Defines the columns for exporting trips at product transaction detail: each TripExport row
 * carries a TripModel and a ProductTransactionModel, and every column reads through Entity to one
 * of them. The first twelve columns repeat the trip report's first twelve, with the same labels
 * and numbers. The remaining ten describe the transaction: its type, document, deposit, holder,
 * destination and pallet figures. Rows come from a paginator over TripExport or from a prebuilt
 * sequence of TripExportModel, and each constructor then loads the user's field selection.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class TripsReportProductTransactionsExportViewModel : DynaExportViewModel<TripExportModel, TripExport>
    {
        /// <summary>
        /// Each constructor passes useLongRunningOperation: false and differs only in where rows
        /// come from; LoadUserDynaExportableFields runs after the base constructor.
        /// </summary>
        public TripsReportProductTransactionsExportViewModel(Paginator<TripExport> paginator) : base(paginator, useLongRunningOperation: false)
        {
            LoadUserDynaExportableFields();
        }

        public TripsReportProductTransactionsExportViewModel(IEnumerable<TripExportModel> query) : base(query, useLongRunningOperation: false)
        {
            LoadUserDynaExportableFields();
        }


        /// <summary>
        /// Wraps the entity in a new TripExportModel; with the default argument, one is built
        /// around null.
        /// </summary>
        public override TripExportModel ModelBuilder(TripExport entity = null)
        {
            return new TripExportModel(entity);
        }

        public override void LoadExportableFields()
        {
            // ExportableFields is assigned this list at the end, after the base call, so it holds
            // these 22 columns, numbered 0 to 21 by the third argument.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<TripExport, TripExportModel>> exportableFields = new ObservableCollection<DynaExportableField<TripExport, TripExportModel>>();

            // Columns 0 to 11 read the trip half of the row, so every transaction row of one trip
            // model shows that model's trip values.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Supplier_Properties_Name1_Label, x => x.Entity.TripModel.CarrierSupplierName1, 0));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label, x => x.Entity.TripModel.CarrierDescription, 1));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Carrier_Properties_LicensePlate_Label, x => x.Entity.TripModel.CarrierLicensePlate, 2));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_VehicleTpe_Properties_AvailableM3_Label, x => x.Entity.TripModel.CarrierM3, 3));

            // Document number and transport date go one level further, to the Trip entity inside
            // TripModel.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.Entity.TripModel.Entity.DocumentNumber, 4));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.Entity.TripModel.Entity.TransportDateTime, 5));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Default_Properties_VehicleType_Label, x => x.Entity.TripModel.CarrierVehicleTypeDescription, 6));

            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_Destinations_Label, x => x.Entity.TripModel.ActualTotalDestinations, 7));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ReturnJourneys_Label, x => x.Entity.TripModel.ActualReturnJourneys, 8));

            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_Cost_Label, x => x.Entity.TripModel.CalculatedCost, 9));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ExtraCost_Label, x => x.Entity.TripModel.CalculatedExtraCost, 10));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_TotalCost_Label, x => x.Entity.TripModel.TotalCalculatedCost, 11));

            // From column 12 on, values come from the transaction half of the row; the
            // transaction's own document number and date are read from its entity.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_TransactionType_Label, x => x.Entity.ProductTransactionModel.TransactionTypeDescriptionAsync, 12));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.Entity.ProductTransactionModel.Entity.DocumentNumber, 13));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_EmissionDate_Label, x => x.Entity.ProductTransactionModel.Entity.DocumentDate, 14));

            // The deposit description goes through the Deposit property of the transaction model.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_Deposit_Label, x => x.Entity.ProductTransactionModel.Deposit.Description, 15));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductStock_Properties_Holder_Label, x => x.Entity.ProductTransactionModel.HolderNameAsync, 16));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label, x => x.Entity.ProductTransactionModel.HolderDestinationPointLocationAsync, 17));
            // Distance here is the transaction holder's destination distance, while the trip
            // report's distance column reads ActualDistance from the trip.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_Distance_Label, x => x.Entity.ProductTransactionModel.HolderDestinationDistanceAsync, 18));

            // The pallet columns reuse the trip report's labels but read per-transaction values;
            // column 21 shows PalletNumber under the total UDC number label.
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_PalletMovementsCount_Label, x => x.Entity.ProductTransactionModel.PalletMovementsCount, 19));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ReturnedPallets_Label, x => x.Entity.ProductTransactionModel.ReturnedPallets, 20));
            exportableFields.Add(new DynaExportableField<TripExport, TripExportModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_TotalUdcNumber_Label, x => x.Entity.ProductTransactionModel.PalletNumber, 21));


            ExportableFields = exportableFields;
        }

    }
}
