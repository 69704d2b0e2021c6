/*
 * Sets up the trip list export with five columns: document number, transport date, carrier, first
 * destination name and that destination's city. Each column has a resource label, a value selector
 * over TripModel and a position. The user's saved field settings are loaded after the columns are
 * assigned, and each exported Trip is wrapped in a TripModel.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using Newtonsoft.Json.Bson;
using Notification.Wpf;
using SpreadsheetLight;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ERP.Core.ViewModels.Trips
{
    public class TripsExportViewModel : DynaExportViewModel<TripModel, Trip>
    {
        public TripsExportViewModel(Paginator<Trip> paginator) : base(paginator, false)
        {
            // Each field takes a resource label, a selector reading the value from a TripModel,
            // and its position, 0 to 4. The last two columns both read FirstDestinationModel.
            ObservableCollection<DynaExportableField<Trip, TripModel>> localExportableField = new ObservableCollection<DynaExportableField<Trip, TripModel>>
            {
                new(Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.Entity.DocumentNumber, 0),
                new(Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.Entity.TransportDateTime, 1),
                new(Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label, x => x.Entity.Carrier.Description, 2),
                new(Properties.Resources.Entities_Customer_Properties_Destinations_Label, x => x.FirstDestinationModel.Entity.Name1, 3),
                new(Properties.Resources.Entities_Default_Properties_City_Label, x => x.FirstDestinationModel.Entity.City.Name, 4),
            };
            ExportableFields = localExportableField;
            // Runs only after ExportableFields holds the five trip columns, so the saved settings
            // are loaded against these fields.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps each Trip in a TripModel; a null argument is passed through to the constructor
        /// unchanged.
        /// </summary>
        public override TripModel ModelBuilder(Trip entity = null)
        {
            return new TripModel(entity);
        }
    }
}
