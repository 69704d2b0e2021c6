/*
 * Edit screen logic for one trip, loaded with its rows, each row's delivery and its pallets. Both
 * constructors load the trip, then compute an editable flag from two purchase-order checks and
 * pass it to the rows list, notes, attachments and additional fields. The carrier search, driver
 * search, status list and rows list are created on first access, and the carrier and driver
 * searches are linked. Saving can run a blocking trip check first, then saves the trip, refreshes
 * its data and closes the host panels. A trip that has reached the scheduled status and has a
 * carrier can also get a purchase order, and a stock requirement check can follow. Cancel, save
 * and delete all clear the host's panels through TripsCustomViewModel, which cancel and delete use
 * without a null check.
 */
using DynaConnect;
using DynaConnect.Delma;
using DynaConnect.Girelli;
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripRows;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.TextFormatting;
using ERP.Domain.Helpers;
using ERP.Core.ViewModels.Products;
using System.Diagnostics.Eventing.Reader;

namespace ERP.Core.ViewModels
{
    public class TripEditViewModel : BaseEditViewModel<TripModel, Trip>, ITripAddEditViewModel
    {
        #region children methods

        #region view models 

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                // Created once, preselected with the trip's current carrier, or 0 when none is
                // set.
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId ?? 0, this.Window);
                    _carriersSearchListViewModel.isAddEnabled = true;
                    // After a new carrier is inserted, its last driver link becomes the trip's
                    // driver and is shown in the driver search; a carrier with no driver links
                    // leaves the driver as it was.
                    _carriersSearchListViewModel.AfterAdd = delegate(int insertId)
                    {
                        if (!MathExtensions.IsNullOrZero(insertId))
                        {
                            // Include loads the carrier's driver links, so CarrierDrivers can be
                            // read below without further queries.
                            var carrier = this.DbContext.Carriers.Include("CarrierDrivers").Where(x => x.Id == insertId && !x.IsDeleted).FirstOrDefault();

                            if (carrier.CarrierDrivers.LastOrDefault() != null)
                            {
                                Model.Entity.DriverId = carrier.CarrierDrivers.Last().DriverId;
                                // ToList runs the query first, so the DriverModel constructor runs
                                // in memory and not inside the database query.
                                DriversSearchListViewModel.SelectedModel = DbContext.Drivers.Where(x => x.Id == Model.Entity.DriverId.Value && !x.IsDeleted).ToList().Select((x => new DriverModel(x))).FirstOrDefault();
                                NotifyPropertyChanged("DriversSearchListViewModel");
                            }
                        }
                    };
                }
                return _carriersSearchListViewModel;
            }
            set
            {
                _carriersSearchListViewModel = value;
            }
        }

        private DriversSearchListViewModel _driversSearchListViewModel;
        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                if (_driversSearchListViewModel == null)
                {
                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId ?? 0, this.Window);
                    _driversSearchListViewModel.isAddEnabled = true;

                    // Limits the driver search to drivers with a non-deleted link to the trip's
                    // carrier. The expression reads CarrierId through the model at the time the
                    // query is evaluated, not at the time this line runs, so a carrier change is
                    // seen by the next query.
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => _driversSearchListViewModel.DbContext.CarriersDrivers.Any(y => y.CarrierId == Model.Entity.CarrierId && !y.IsDeleted && y.DriverId == x.Id));

                    // A newly added driver is linked to the current carrier, or the filter above
                    // would hide it right away. Without a carrier the driver is saved unlinked.
                    _driversSearchListViewModel.AfterAdd = delegate (int insertId)
                    {
                        if (!MathExtensions.IsNullOrZero(insertId) && Model.Entity.CarrierId.HasValue)
                        {
                            // Goes through the driver search's own DbContext, so this link is
                            // saved on its own, apart from the trip's save.
                            this._driversSearchListViewModel.DbContext.CarriersDrivers.Add(new CarrierDriver
                            {
                                CarrierId = Model.Entity.CarrierId.Value,
                                DriverId = insertId,
                            });
                            this._driversSearchListViewModel.DbContext.SaveChanges();
                        }
                    };
                }
                return _driversSearchListViewModel;
            }
        }

        private Dictionary<int, string> _tripStatusComboItems;
        public Dictionary<int, string> TripStatusComboItems
        {
            get
            {
                // Loaded once per view model; later changes to the status items are not seen until
                // the screen is reopened.
                if (_tripStatusComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items of the combo box described as "TripStatus" are kept, keyed by
                        // item Id with the item Name as the display text.
                        _tripStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TripStatus", new List<string>() { "ComboBox" })
                                                                 .Select(x => new { Key = x.Id, Value = x.Name })
                                                                 .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _tripStatusComboItems;
            }
        }

        private TripRowsInnerEditableListViewModel _tripRowsInnerEditableListViewModel;
        public TripRowsInnerEditableListViewModel TripRowsInnerEditableListViewModel
        {
            get
            {
                if (_tripRowsInnerEditableListViewModel == null)
                {
                    // Shares this view model's model, its TripRows collection and its DbContext,
                    // so row edits are part of the entity graph that Model.Save persists.
                    _tripRowsInnerEditableListViewModel = new TripRowsInnerEditableListViewModel(this.Model, Model.Entity.TripRows, this.DbContext);
                    // The as cast gives null when the main window is not a DynaWindow.
                    _tripRowsInnerEditableListViewModel.Window = System.Windows.Application.Current.MainWindow as DynaWindow;
                }
                return _tripRowsInnerEditableListViewModel;
            }
        }

        public TripsCustomViewModel _tripsCustomViewModel;

        /// <summary>
        /// Host screen whose builder panel and dynamic content are cleared on cancel, on save and
        /// after delete.
        /// </summary>
        public TripsCustomViewModel TripsCustomViewModel
        {
            get { return _tripsCustomViewModel; }
            set 
            {
                _tripsCustomViewModel = value;
                NotifyPropertyChanged("TripsCustomViewModel");
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Set once in the constructor and not changed after that, so no further change
        /// notification is raised.
        /// </summary>
        public bool IsEditable => _isEditable;
        private bool _isEditable = true;

        #region constructors
        public TripEditViewModel(IEditableListViewModel<TripModel, Trip> editableListViewModel, int tripId)
            : base(editableListViewModel, tripId)
        {
            // The include paths load each row's delivery and pallets together with the trip.
            Model = new TripModel(tripId, DbContext, new List<string>() { "TripRows.Delivery", "TripRows.TripRowPallets" });
            InitializeViewModel();
            // Blocks until both checks end. When purchase-order creation is not enabled the trip
            // is editable; otherwise it is editable only if CanCreatePurchaseOrder returns true.
            _isEditable = AsyncHelpers.RunSync<bool>(async () =>
            {
                bool canCreate = await TripHelper.IsCreatePurchaseOrderEnabled(tripId, DbContext);
                if (!canCreate)
                    return true;
                return await TripHelper.CanCreatePurchaseOrder(tripId, DbContext);
            });
            NotifyPropertyChanged("IsEditable");
            // Reading the property here creates the rows list if it does not exist yet, so the
            // flag is always applied to it.
            TripRowsInnerEditableListViewModel.IsEditable = _isEditable;
            // Notes and attachments become read-only exactly when the trip is not editable.
            NotesViewModelDataContext.ViewMode = !IsEditable;
            AttachmentsViewModelDataContext.ViewMode = !IsEditable;

        }

        public TripEditViewModel(IListViewModel<TripModel, Trip> listViewModel, int tripId)
            : base(listViewModel, tripId)
        {
            // Same steps as the other constructor; only the base call, given a plain list view
            // model, differs.
            Model = new TripModel(tripId, DbContext, new List<string>() { "TripRows.Delivery", "TripRows.TripRowPallets" });
            InitializeViewModel();
            _isEditable = AsyncHelpers.RunSync<bool>(async () =>
            {
                bool canCreate = await TripHelper.IsCreatePurchaseOrderEnabled(tripId, DbContext);
                if (!canCreate)
                    return true;
                return await TripHelper.CanCreatePurchaseOrder(tripId, DbContext);
            });
            NotifyPropertyChanged("IsEditable");
            TripRowsInnerEditableListViewModel.IsEditable = _isEditable;
            NotesViewModelDataContext.ViewMode = !IsEditable;
            AttachmentsViewModelDataContext.ViewMode = !IsEditable;
        }
        #endregion

        #region BaseEditViewModel	
        public override async Task CancelAsync()
        {
            // Hides the builder and clears both content areas; unlike SaveAsync, it does not call
            // Model.Unlock.
            TripsCustomViewModel.DeliveriesReportViewModel.IsTripBuilderVisible = false;
            TripsCustomViewModel.NotifyPropertyChanged("IsFilterVisible");
            TripsCustomViewModel.TripsDynamicContent = null;
            TripsCustomViewModel.TripEditDynamicContent = null;
        }
        private async Task<bool> _checkAndShowErrorDialog()
        {
            // A missing carrier is only a warning toast and does not stop the save.
            var carrierError = WMSAutoDocHelper.HasCarrier(this.Model.Entity);
            if (!string.IsNullOrWhiteSpace(carrierError))
            {
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label,
                                                                                          carrierError,
                                                                                          NotificationType.Warning);
            }

            // Only non-deleted rows are checked; any error text shows a modal message and makes
            // the caller stop the save.
            List<TripRow> tripRows = Model.Entity.TripRows.Where(x => !x.IsDeleted).ToList();
            string error = WMSAutoDocHelper.CheckTrip(tripRows);
            if (!string.IsNullOrWhiteSpace(error))
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Tooltips.Ok.Text")
                };
                // The as cast binds tighter than ??, so the main window is used only when Window
                // is null.
                var result = await DialogManager.ShowMessageAsync(Window ?? System.Windows.Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Default.Messages.Warning.Label"), error, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative, settings);

                return false;
            }

            return true;
        }

        public override async Task<bool> SaveAsync()
        {
            try
            {
                // The trip check runs only when the WMS auto-document feature is available and the
                // trip is flagged to create its outbound document automatically.
                if (WMSAutoDocHelper.IsWMSAutoDocAvailable && this.Model.Entity.ShouldAutoCreateOutbound)
                {
                    bool checkAndError = await _checkAndShowErrorDialog();
                    if (!checkAndError)
                        return false;
                }

                // A null result means nothing was saved, and SaveAsync returns false without
                // running any later step.
                Trip savedEntity = this.Model.Save(this.DbContext);
                if (savedEntity != null)
                {
                    TripsHelper.UpdateTripData(this.DbContext, savedEntity.Id);

                    // Model.Unlock and the panel reset run only when the view is hosted in
                    // TripsCustomViewModel.
                    if (TripsCustomViewModel != null)
                    {
                        this.Model.Unlock();
                        TripsCustomViewModel.DeliveriesReportViewModel.IsTripBuilderVisible = false;
                        TripsCustomViewModel.NotifyPropertyChanged("IsFilterVisible");
                        TripsCustomViewModel.TripsDynamicContent = null;
                        TripsCustomViewModel.TripEditDynamicContent = null;
                    }


                    //Passaggio a programmata avvenuto
                    bool createPurchaseOrder = this.Model.Entity.StatusId == TripModel.ScheduledStatusId && this.Model.Entity.CarrierId.HasValue;
                    if (createPurchaseOrder)
                    {
                        //Controllo può creare ordine di tipo CONSEGNA
                        var canCreatePurchaseOrder = await TripHelper.CanCreatePurchaseOrder(Model.Entity.Id, DbContext);
                        createPurchaseOrder = createPurchaseOrder && canCreatePurchaseOrder;
                    }
                    if(createPurchaseOrder)
                    {
                        //sono passato a programmata ed ora posso andare a creare l'ordine di consegna
                        bool created = await TripHelper.CreatePurchaseOrderFromTrip(DbContext, Model.Entity.Id);
                        // A failed creation only shows an error toast; the save has already
                        // happened and SaveAsync still returns true.
                        if (!created)
                        {
                            NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label,
                                                                                             Core.Properties.Resources.Trips_ErrorCreatingPurchaseOrder_Text,
                                                                                             NotificationType.Error);
                        }
                    }

                    if(AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                    {                        
                        // Runs only when the reorder setting is on, for this trip id with the
                        // source type "Trip".
                        await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.Id, "Trip", 0);
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return false;
            }
        }
        
        public override bool CanDelete()
        {
            // Se il viaggio è in preparazione o prelevato o pickinato non posso cancellarlo
            if (Model.Entity.StatusId == TripModel.PickingStatusId || Model.Entity.StatusId == TripModel.ScheduledStatusId || Model.Entity.StatusId == TripModel.ClosedStatusId || Model.TripProductTransactions.Any())
                return false;

            if (!IsEditable)
                return false;

            return base.CanDelete();
        }

        /// <summary>
        /// As an async void handler, exceptions thrown after an await are not returned to the
        /// caller.
        /// </summary>
        public override async void DeleteCommandAction()
        {
            if (!BeforeDelete())
                return;

            bool dialogResult = await DialogsManager.PromptDeletionDialog(CurrentWindow);
            if (dialogResult)
            {
                // Related stock requirements of the non-deleted rows are handled first; if that
                // step returns false, the method returns before Delete and AfterDelete.
                bool checkAndDeleteResult = await AlarmStockHelper.CheckAndDeleteMultipleRequirements(DbContext, Model.Entity.TripRows.Where(x => !x.IsDeleted).ToList(), CurrentWindow);
                if (!checkAndDeleteResult)
                    return;

                Delete();
            }
            // Also runs when the user declines the prompt, so the edit panel closes either way.
            AfterDelete();
        }

        public override void AfterDelete()
        {
            base.AfterDelete();
            TripsCustomViewModel.DeliveriesReportViewModel.IsTripBuilderVisible = false;
            TripsCustomViewModel.NotifyPropertyChanged("IsFilterVisible");
            TripsCustomViewModel.TripsDynamicContent = null;
            TripsCustomViewModel.TripEditDynamicContent = null;
        }

        public override bool CanExport() 
        {
            // Export needs a saved trip with a real document number.
            return Model.Entity.DocumentNumber != TripModel.EmptyDocumentNumber && !Model.Entity.IsNew;
        }
        
        public override async Task Export() 
        {
            // Shows a progress dialog with no cancel option over the main window while the PDF is
            // produced.
            var loader = await (Application.Current.MainWindow as MetroWindow).ShowProgressAsync(string.Empty, string.Empty, isCancelable: false);
            loader.SetIndeterminate();

            // Actual export code
            var generatedFilePath = await ERP.Core.Helpers.ExportHelper.ExportTripPDF(Model.Entity.Id, Application.Current.MainWindow as MetroWindow);
            

            await loader.CloseAsync();

            if (!string.IsNullOrEmpty(generatedFilePath))
            {
                // An empty path means no file was produced; otherwise the file is opened with
                // Process.Start.
                System.Diagnostics.Process.Start(generatedFilePath);
            }
        }

        public override bool CanSyncDynaConnect()
        {
            // Sync is offered when at least one of the two systems is connected.
            return DelmaManager.IsConnected || GirelliManager.IsConnected;
        }

        public override async Task SyncDynaConnect()
        {
            var loader = await (Application.Current.MainWindow as MetroWindow).ShowProgressAsync(string.Empty, string.Empty, isCancelable: false);
            loader.SetIndeterminate();
            // Each system is checked on its own, so the trip plan can be sent to both, one after
            // the other.
            if (DelmaManager.CanConnectToDelma())
            {
                await DelmaManager.SendTripPlanningToDelma(Model.Entity.Id);
            }
            if (GirelliManager.CanConnectToGirelli())
            {
                await GirelliManager.SendTripPlanningToGirelli(Model.Entity.Id);
            }
            await loader.CloseAsync();
        }

        public override void OpenAdditionalFields(object param)
        {
            var additionalFieldsViewModel = new AdditionalFieldsViewModel<Trip, TripModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, this.Model);
            // Additional fields are read-only whenever the trip itself is not editable.
            additionalFieldsViewModel.ViewMode = !IsEditable;
            var additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModel);
            WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window, Core.Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        #endregion
    }
}
