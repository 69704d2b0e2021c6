/*
 * Defines the columns, positioned 0 to 8, for exporting trip-level items, one row per trip, with
 * values read straight from TripItem. The constructor calls LoadUserBaseViewExportableFields and
 * then keeps the filter view model passed in.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripViews;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TripViews
{
    internal class TripsViewExportViewModel : BaseViewExportViewModel<TripItem>
    {
        /// <summary>
        /// Unlike the row export, this constructor does not call LoadExportableFields itself.
        /// FilterViewModel is assigned only after LoadUserBaseViewExportableFields has run.
        /// </summary>
        public TripsViewExportViewModel(ObservableCollection<TripItem> itemsCollection, TripsViewFilterViewModel tripsViewFilterViewModel)
            : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
            FilterViewModel = tripsViewFilterViewModel;
        }

        /// <summary>
        /// Calls the base version, then replaces ExportableFields with these trip columns. This
        /// list has no permission-gated money columns.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            ExportableFields = new ObservableCollection<BaseViewExportableField<TripItem>>
            {
                new(Core.Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.DocumentNumber, 0),
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.TransportDateTime, 1),
                new(Core.Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label, x => x.CarrierDescription, 2),
                new(Core.Properties.Resources.Entities_Destination_Properties_FirstDestinationName_Label, x => x.FirstDestinationName, 3),
                new(Core.Properties.Resources.Entities_Default_Properties_City_Label, x => x.FirstDestinationCity, 4),
                new(Core.Properties.Resources.EntityTypes_Destination_Label, x => x.DestinationNames, 5),
                new(Core.Properties.Resources.Entities_Customer_Properties_TransportArea_Label, x => x.TransportAreas, 6),
                new(Core.Properties.Resources.Entities_CarriersDrivers_Driver_Label, x => x.DriverName, 7),
                new(Core.Properties.Resources.TripsViewList_DistinctDeposits_Label, x => x.DistinctDeposits, 8),
            };
        }
    }
}
