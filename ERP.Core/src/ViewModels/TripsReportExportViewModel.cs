/*
 * Defines the columns offered when trips are exported: each column pairs a localized header with a
 * selector that reads one value from a TripModel built around a Trip entity. Rows come either from
 * a paginator over Trip entities or from an already built sequence of TripModel. In both cases the
 * base runs without a long-running operation, and the constructor then calls
 * LoadUserDynaExportableFields. LoadExportableFields sets ExportableFields to the seventeen
 * columns listed here.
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
    public class TripsReportExportViewModel : DynaExportViewModel<TripModel, Trip>
    {
        /// <summary>
        /// The two constructors differ only in the row source; each calls
        /// LoadUserDynaExportableFields after the base constructor has received that source.
        /// </summary>
        public TripsReportExportViewModel(Paginator<Trip> paginator) : base(paginator, useLongRunningOperation: false)
        {
            LoadUserDynaExportableFields();
        }

        public TripsReportExportViewModel(IEnumerable<TripModel> query) : base(query, useLongRunningOperation: false)
        {
            LoadUserDynaExportableFields();
        }


        /// <summary>
        /// Wraps the entity in a new TripModel; with the default argument, a TripModel is built
        /// around null.
        /// </summary>
        public override TripModel ModelBuilder(Trip entity = null)
        {
            return new TripModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base call runs first, and the assignment at the end replaces ExportableFields
            // with this list, so it holds exactly these columns once the method returns.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<Trip, TripModel>> exportableFields = new ObservableCollection<DynaExportableField<Trip, TripModel>>();

            // The third argument runs from 0 to 16 in the order the fields are added.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Supplier_Properties_Name1_Label, x => x.CarrierSupplierName1, 0));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label, x => x.CarrierDescription, 1));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Carrier_Properties_LicensePlate_Label, x => x.CarrierLicensePlate, 2));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_VehicleTpe_Properties_AvailableM3_Label, x => x.CarrierM3, 3));

            // Document number and transport date read the raw Trip through Entity, while most
            // other columns use values computed on TripModel.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.Entity.DocumentNumber, 4));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.Entity.TransportDateTime, 5));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Default_Properties_VehicleType_Label, x => x.CarrierVehicleTypeDescription, 6));

            // Destination count and return journeys come from TripModel's Actual values, not from
            // fields stored on Trip.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_Destinations_Label, x => x.ActualTotalDestinations, 7));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ReturnJourneys_Label, x => x.ActualReturnJourneys, 8));

            // Cost, extra cost and total are three separate TripModel values; this list does not
            // add them up itself.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_Cost_Label, x => x.CalculatedCost, 9));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ExtraCost_Label, x => x.CalculatedExtraCost, 10));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_TotalCost_Label, x => x.TotalCalculatedCost, 11));

            // UDC number and both pallet counts are trip-level values from TripModel.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_TotalUdcNumber_Label, x => x.TripUdcNumber, 12));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_PalletMovementsCount_Label, x => x.TotalPalletMovementsCount, 13));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Trip_Properties_ReturnedPallets_Label, x => x.TotalReturnedPallets, 14));
           
            // The one column taken from a product transaction, read through the model's
            // FirstProductTransaction.
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.FirstProductTransaction.DocumentDate, 15));
            exportableFields.Add(new DynaExportableField<Trip, TripModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_Distance_Label, x => x.ActualDistance, 16));




            // Assigned only after all entries are added, so observers of ExportableFields see the
            // complete list in one change.
            ExportableFields = exportableFields;
        }

    }
}
