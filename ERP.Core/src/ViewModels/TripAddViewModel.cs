namespace ERP.Core.ViewModels
{
    using System;
    using ERP.Core.Helpers;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using global::DynaConnect.Drarotix;
    using global::DynaConnect.Evrarex;
    using ERP.Core.Helpers;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.ViewModels.TripRows;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components.NotificationAlert;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities.MathExtensions;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;
    using Notification.Wpf;

    /// <summary>
    /// Represents the main ViewModel for the `TripAdd` view.
    /// </summary>
    public class TripAddViewModel : BaseAddViewModel<TripModel, Trip>, ITripAddEditViewModel
    {
        /// <summary>
        /// The trip status combo items.
        /// </summary>
        private Dictionary<int, string> _tripStatusComboItems;

        /// <summary>
        /// The trip rows.
        /// </summary>
        private TripRowsInnerEditableListViewModel _tripRowsInnerEditableListViewModel;

        /// <summary>
        /// Set by the hosting screen; SaveAsync checks it for null, but CancelAsync uses it
        /// directly.
        /// </summary>
        public TripsCustomViewModel _tripsCustomViewModel;

        private CarriersSearchListViewModel _carriersSearchListViewModel;

        private DriversSearchListViewModel _driversSearchListViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TripAddViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel"> Original editable list view model instance. </param>
        /// <param name="entityModel">The entity model.</param>
        public TripAddViewModel(IEditableListViewModel<TripModel, Trip> editableListViewModel, TripModel entityModel)
           : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripAddViewModel"/> class.
        /// </summary>
        /// <param name="listViewModel"> Original list view model instance. </param>
        /// <param name="entityModel">The entity model.</param>
        public TripAddViewModel(IListViewModel<TripModel, Trip> listViewModel, TripModel entityModel)
            : base(listViewModel, entityModel)
        {
        }

        #region Facade

        /// <summary>
        /// Gets the carriers search list.
        /// </summary>
        /// <value>
        /// The carriers search list.
        /// </value>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    // For edit views, the entity model pre-selects the element with the given entity Id. To pre-select nothing, the Model.Entity.Id is set to 0
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId.GetValueOrDefault(), Window)
                    {
                        // Enable the add option for the carriers . Disable edit/delete.
                        isAddEnabled = true,
                        // After save, select the last driver of the new carrier
                        AfterAdd = insertedId =>
                        {
                            // A null or zero id means the add dialog was closed without saving.
                            if (!insertedId.IsNullOrZero())
                            {
                                // Get the newly added carrier.
                                Carrier newlyAddedCarrier = DbContext
                                                            .Carriers
                                                            .Include(x => x.CarrierDrivers)
                                                            .Where(x => x.Id == insertedId && !x.IsDeleted)
                                                            .FirstOrDefault();

                                // If any driver has been created for that carrier. Set as default.
                                if (newlyAddedCarrier.CarrierDrivers.LastOrDefault() != null)
                                {
                                    // Use the last driver linked to the carrier
                                    Model.Entity.DriverId = newlyAddedCarrier.CarrierDrivers.Last().DriverId;

                                    // ToList runs the query before DriverModel is built, since the
                                    // constructor cannot be translated to SQL.
                                    DriversSearchListViewModel.SelectedModel = DbContext.Drivers
                                                            .Where(x => x.Id == Model.Entity.DriverId.Value && !x.IsDeleted)
                                                            .ToList()
                                                            .Select(x => new DriverModel(x))
                                                            .FirstOrDefault();
                                    // The driver list is notified so the view shows the driver
                                    // just picked.
                                    NotifyPropertyChanged(nameof(DriversSearchListViewModel));
                                }
                            }
                        },
                    };
                }

                return _carriersSearchListViewModel;
            }

            set
            {
                _carriersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Gets the drivers search list.
        /// </summary>
        /// <value>
        /// The drivers search list.
        /// </value>
        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                if (_driversSearchListViewModel == null)
                {
                    // For edit views, the entity model pre-selects the element with the given entity Id. To pre-select nothing, the Model.Entity.Id is set to 0
                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId.GetValueOrDefault(), Window);

                    // Enable the add option for the drivers . Disable edit/delete.
                    _driversSearchListViewModel.isAddEnabled = true;

                    // Only show the drivers linked to the selected carrier
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => _driversSearchListViewModel.DbContext.CarriersDrivers.Any(y => y.CarrierId == Model.Entity.CarrierId && !y.IsDeleted && y.DriverId == x.Id));

                    // After save, link the new driver to the selected carrier
                    _driversSearchListViewModel.AfterAdd = insertedId =>
                    {
                        // A null or zero id means no driver was saved. Without a carrier the
                        // driver is saved unlinked.
                        if (!insertedId.IsNullOrZero() && Model.Entity.CarrierId.HasValue)
                        {
                            CarrierDriver carrierDriver = new CarrierDriver
                            {
                                CarrierId = Model.Entity.CarrierId.Value,
                                DriverId = insertedId,
                            };

                            // Saved through the driver list's own context, apart from the trip's
                            // DbContext.
                            _driversSearchListViewModel.DbContext.CarriersDrivers.Add(carrierDriver);
                            _driversSearchListViewModel.DbContext.SaveChanges();
                        }
                    };
                }

                return _driversSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the trip status combo items.
        /// </summary>
        /// <value>
        /// The trip status combo items.
        /// </value>
        public Dictionary<int, string> TripStatusComboItems
        {
            get
            {
                // Loaded once and cached for the life of this view model.
                if (_tripStatusComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only rows of the combo named TripStatus are taken; the dictionary maps
                        // item Id to the shown name.
                        IEnumerable<ComboBoxItem> tripStatusComboBoxItems = comboBoxItemModel.GetEntities(
                                                                                                            x => !x.IsDeleted && x.ComboBox.Description == "TripStatus",
                                                                                                            new List<string> { "ComboBox" });

                        _tripStatusComboItems = tripStatusComboBoxItems.Select(x => new { x.Id, x.Name }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _tripStatusComboItems;
            }
        }

        /// <summary>
        /// Gets the trip rows inner editable list.
        /// </summary>
        /// <value>
        /// The trip rows inner editable list.
        /// </value>
        public TripRowsInnerEditableListViewModel TripRowsInnerEditableListViewModel
        {
            get
            {
                if (_tripRowsInnerEditableListViewModel == null)
                {
                    // The list shares this view model's DbContext, so row changes go through the
                    // same context as the trip.
                    _tripRowsInnerEditableListViewModel = new TripRowsInnerEditableListViewModel(this.Model, Model.Entity.TripRows, DbContext);
                    _tripRowsInnerEditableListViewModel.Window = System.Windows.Application.Current.MainWindow as DynaWindow;
                }

                return _tripRowsInnerEditableListViewModel;
            }
        }

        public TripsCustomViewModel TripsCustomViewModel
        {
            get
            {
                return _tripsCustomViewModel;
            }

            set
            {
                _tripsCustomViewModel = value;
                NotifyPropertyChanged(nameof(TripsCustomViewModel));
            }
        }
        #endregion Facade

        #region Overridden Methods

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override async Task CancelAsync()
        {
            // Throws if no TripsCustomViewModel was set; SaveAsync checks for null first.
            this.TripsCustomViewModel.DeliveriesReportViewModel.IsTripBuilderVisible = false;
            this.TripsCustomViewModel.NotifyPropertyChanged(nameof(TripsCustomViewModel.IsFilterVisible));
            this.TripsCustomViewModel.TripsDynamicContent = null;
            this.TripsCustomViewModel.TripAddDynamicContent = null;
        }

        /// <summary>
        /// Method that checks the carrier and the rows of the trip.
        /// If the rows check fails, a foreground warning message dialog is shown.
        /// </summary>
        /// <returns>A task containing true if the trip can be saved, false otherwise.</returns>
        private async Task<bool> _checkAndShowErrorDialog()
        {

            // A missing carrier only raises a warning and does not stop the save.
            string hasCarrierMessage = WMSAutoDocHelper.HasCarrier(Model.Entity);

            if (!string.IsNullOrWhiteSpace(hasCarrierMessage))
            {
                NotificationAlertManager.Send(
                    Properties.Resources.Default_Messages_Warning_Label,
                    hasCarrierMessage,
                    NotificationType.Warning);
            }

            // Despite the name, this keeps rows that do have a delivery.
            var rowsWithoutDelivery = Model.Entity.TripRows
                        .Where(x => !x.IsDeleted &&
                        x.DeliveryId != null)
                        .ToList();


            string checkMessage = WMSAutoDocHelper.CheckTrip(rowsWithoutDelivery);
            if (!string.IsNullOrWhiteSpace(checkMessage))
            {
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Tooltips.Ok.Text"),
                };

                // The message shows on this window, or on the main window when none is set.
                var result = await DialogManager.ShowMessageAsync(
                                                        Window != null
                                                        ? Window : System.Windows.Application.Current.MainWindow as MetroWindow,
                                                        App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                        checkMessage,
                                                        MessageDialogStyle.Affirmative,
                                                        settings);
                // A failed row check always stops the save, whatever the dialog returns.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <returns>A task with a bool representing if the editable list must be resynced. True meaning resync should be performed, false otherwise.</returns>
        public override async Task<bool> SaveAsync()
        {
            try
            {
                // If WMSAutoDoc is enabled
                if (WMSAutoDocHelper.IsWMSAutoDocAvailable)
                {
                    // Check for ShouldBeAutoCreateOutbound
                    if (Model.Entity.ShouldAutoCreateOutbound)
                    {
                        //// If it doesn't have carrier or one of the trip rows isn't ready, stop here.
                        bool shouldReturn = await _checkAndShowErrorDialog();
                        if (!shouldReturn)
                        {
                            return false;
                        }
                    }
                }

                // Save returns null when the trip was not saved; nothing after it then runs.
                Trip tripSaved = Model.Save(DbContext);
                if (tripSaved != null)
                {
                    // Create a PurchaseOrder for this trip if the creation is available
                    bool shouldCreatePurchaseOrder = Model.Entity.StatusId == TripModel.ScheduledStatusId && Model.Entity.CarrierId.HasValue;
                    if (shouldCreatePurchaseOrder)
                    {
                        if (await TripHelper.CanCreatePurchaseOrder(Model.Entity.Id, DbContext))
                        {
                            bool purchaseOrderCreated = await TripHelper.CreatePurchaseOrderFromTrip(DbContext, Model.Entity.Id);

                            // Failure is shown to the user, but the trip stays saved and the
                            // method still returns true.
                            if (!purchaseOrderCreated)
                            {
                                NotificationAlertManager.Send(
                                                                Properties.Resources.Default_Messages_Warning_Label,
                                                                Properties.Resources.Trips_ErrorCreatingPurchaseOrder_Text,
                                                                NotificationType.Error);
                            }
                        }
                    }

                    // The follow-up steps run in order after the trip is saved; an exception in
                    // any of them is caught below and returns false, though the trip is already
                    // saved.
                    if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                    {
                        await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.Id, "Trip");

                    }

                    // Each outside system is told only when a connection is available.
                    if (DrarotixManager.CanConnectToDrarotix())
                    {
                        await DrarotixManager.SendTripPlanningToDrarotix(Model.Entity.Id);
                    }

                    // Evrarex
                    if (EvrarexManager.CanConnectToEvrarex())
                    {
                        await EvrarexManager.SendTripPlanningToEvrarex(Model.Entity.Id);
                    }

                    // The trip builder is closed only on success; on failure the view stays open.
                    if (this.TripsCustomViewModel != null)
                    {
                        this.TripsCustomViewModel.DeliveriesReportViewModel.IsTripBuilderVisible = false;
                        this.TripsCustomViewModel.NotifyPropertyChanged(nameof(TripsCustomViewModel.IsFilterVisible));
                        this.TripsCustomViewModel.TripsDynamicContent = null;
                        this.TripsCustomViewModel.TripAddDynamicContent = null;
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Errors are written to the console and shown to the user.
                Console.WriteLine(ex);
                NotificationAlertManager.Send(
                    Properties.Resources.Default_Messages_Warning_Label,
                    ex.Message,
                    NotificationType.Error);
                return false;
            }
        }

        /// <summary>
        /// The trip document can be exported.
        /// </summary>
        /// <returns>True, if the invoice trip is not empty and the current model state is not new .</returns>
        public override bool CanExport()
        {
            // Export needs a saved trip with a document number given.
            return Model.Entity.DocumentNumber != TripModel.EmptyDocumentNumber
                && !this.Model.Entity.IsNew;
        }

        /// <summary>
        /// Creates a trip document.
        /// </summary>
        /// <returns> A task.</returns>
        public override async Task Export()
        {
            // Create the progress dialog
            var loader = await DialogManager.ShowProgressAsync(
                System.Windows.Application.Current.MainWindow as MetroWindow,
                string.Empty,
                string.Empty);

            loader.SetIndeterminate();

            // An empty path means nothing was created, so nothing is opened.
            string generatedFilePath = await ExportHelper.ExportTripPDF(this.Model.Entity.Id, System.Windows.Application.Current.MainWindow as MetroWindow);

            // Closed before the file opens, so the progress dialog does not cover it.
            await loader.CloseAsync();
            if (!string.IsNullOrEmpty(generatedFilePath))
            {
                // Opens the PDF with the default program for its type.
                Process.Start(generatedFilePath);
            }
        }
        #endregion Overridden Methods
    }
}
