/*
 * Backs the edit form for a stored distance transport cost. The constructor reloads the record by
 * id with its rows eagerly loaded before anything else reads Model. Supplier search, vehicle
 * types, transport-cost adjustments and the rows grid are all built lazily from that model and the
 * shared DbContext. Saving refreshes the source list, and cancelling reloads the entity to discard
 * edits. Duplicate opens an edit window on a persisted copy and closes this one.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.DistanceTransportCostRows;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DistanceTransportCostEditViewModel : BaseEditViewModel<DistanceTransportCostModel, DistanceTransportCost>
    {
        private bool disposedValue;

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel is null)
                {
                    // The search is seeded with the entity's current SupplierId.
                    _suppliersSearchListViewModel = new(Model.Entity.SupplierId, Window);
                }

                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }
        private Dictionary<int, string> _vehicleTypesComboItems;
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems is null)
                {
                    using VehicleTypeModel vehicleType = new VehicleTypeModel();

                    // Lists the non-deleted vehicle types keyed by Id, with "Code - Description"
                    // as the display text. The temporary model is disposed when the block ends.
                    _vehicleTypesComboItems = vehicleType.GetEntities(entity => !entity.IsDeleted).Select(x => new { Id = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);

                }

                return _vehicleTypesComboItems;
            }
        }
        /// <summary>
        /// Re-read from the application settings on every access.
        /// </summary>
        public int PriceDecimalsNumber { get => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber"); }


        private TransportCostAdjustmentsInnerEditableListViewModel _transportCostAdjustmentsInnerEditableListViewModel;
        public TransportCostAdjustmentsInnerEditableListViewModel TransportCostAdjustmentsInnerEditableListViewModel
        {
            get
            {
                if (_transportCostAdjustmentsInnerEditableListViewModel is null)
                {

                    // Adjustments are linked to a record generically by table id plus record id.
                    // Only non-deleted ones for this table and this entity are loaded into the
                    // observable collection.
                    ObservableCollection<TransportCostAdjustment> transportCostAdjustments = new ObservableCollection<TransportCostAdjustment>(
                        DbContext.TransportCostAdjustments.Where(x => x.TableId == Model.Table.Id && x.TableRecordId == Model.Entity.Id && !x.IsDeleted)
                        );

                    // The inner list receives the same DbContext along with the table and record
                    // ids, and shows its rows paginated.
                    _transportCostAdjustmentsInnerEditableListViewModel = new(transportCostAdjustments, this.DbContext, shouldPaginate: true, Model.Table.Id, Model.Entity.Id);
                }

                return _transportCostAdjustmentsInnerEditableListViewModel;
            }
        }
        private ViewModels.DistanceTransportCostRows.DistanceTransportCostRowsViewModel _distanceTransportCostRowsViewModel;
        public ViewModels.DistanceTransportCostRows.DistanceTransportCostRowsViewModel DistanceTransportCostRowsViewModel
        {
            get
            {
                if (_distanceTransportCostRowsViewModel is null)
                {
                    // Works on the loaded entity and the shared DbContext, so row edits are saved
                    // by the same Model.Save call.
                    _distanceTransportCostRowsViewModel = new(Model.Entity, DbContext);
                }

                return _distanceTransportCostRowsViewModel;
            }
        }

        public DistanceTransportCostEditViewModel(IEditableListViewModel<DistanceTransportCostModel, DistanceTransportCost> editableListViewModel, int distanceTransportCostId) : base(editableListViewModel, distanceTransportCostId)
        {
            // Replaces the model the base built, eager-loading DistanceTransportCostRows. This
            // must happen before InitializeViewModel, because the lazy properties read Model.
            Model = new(distanceTransportCostId, DbContext, includes: new(){"DistanceTransportCostRows"});


            InitializeViewModel();
        }

        public override void OnAfterWindowLoaded()
        {
            // The window has to be in place before the rows table is built.
            DistanceTransportCostRowsViewModel.Window = Window;
            DistanceTransportCostRowsViewModel.BuildDataTable();

            base.OnAfterWindowLoaded();
        }

        public override async Task<bool> SaveAsync()
        {
            // On success the source list is re-filtered so it reflects the saved values, then a
            // confirmation is queued on the UI thread. On failure only the error snackbar is
            // queued and false is returned.
            if (Model.Save(DbContext) is not null)
            {
                this.SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {

                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }

        }
        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread before any reload is awaited.
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.CloseDialog();
            });
            // Only stored entities are reloaded. ReloadAsync overwrites the tracked values with
            // the database copy, so unsaved edits do not linger in the shared DbContext.
            if (Model.Entity.IsNew == false)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public override bool CanDuplicate() => true;
        public override void Duplicate(DistanceTransportCostModel model)
        {
            // Model.Duplicate produces the copy. The new edit window then loads it by Id, which
            // relies on the copy already having an Id.
            var clone = new DistanceTransportCostModel(Model.Duplicate(DbContext));
            // The source list is cast with "as", so the new window receives null if the list is of
            // another type.
            var editWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                new UserControls.DistanceTransportCosts.DistanceTransportCostEdit(SourceEditableListViewModel as DistanceTransportCostsEditableListViewModel, clone.Entity.Id));
            editWindow.WindowState = WindowState.Maximized;
            editWindow.SizeToContent = SizeToContent.Manual;
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(editWindow, "DistanceTransportCosts.DistanceTransportCostEdit.Title.Label");
            // The current window closes once the copy's maximised edit window has been opened.
            Window.Close();
        }

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Going through the properties creates and then disposes any child never used.
                    // The fields are nulled afterwards.
                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    DistanceTransportCostRowsViewModel.Dispose();
                    _distanceTransportCostRowsViewModel = null;                    
                    TransportCostAdjustmentsInnerEditableListViewModel.Dispose();
                    _transportCostAdjustmentsInnerEditableListViewModel = null;
                }
                this.disposedValue = true;
            }
        }
        #endregion
    }
}
