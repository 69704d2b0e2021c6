/*
 * Backs the form for creating a new distance transport cost. The constructor pre-fills a one-year
 * validity window. Supplier search, vehicle-type choices and the cost-rows grid are each built on
 * first read and then cached. The rows grid needs the window before its table is built, so that
 * happens in OnAfterWindowLoaded. SaveAsync persists through the model and reports the outcome on
 * the window's dispatcher, and Dispose releases the child view models.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.DistanceTransportCostRows;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DistanceTransportCostAddViewModel : BaseAddViewModel<DistanceTransportCostModel, DistanceTransportCost>
    {
        /// <summary>
        /// Set on the first Dispose pass so the child view models are disposed and cleared only
        /// once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Built lazily from the Window alone, unlike the edit form, which also hands over the
        /// entity's SupplierId.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel is null)
                {
                    _suppliersSearchListViewModel = new(Window);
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

                    // Materialises the non-deleted vehicle types into an Id-keyed map whose text
                    // is Code and Description joined by " - ". The temporary model is disposed as
                    // soon as the using scope ends.
                    _vehicleTypesComboItems = vehicleType.GetEntities(entity => !entity.IsDeleted).Select(x => new { Id = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _vehicleTypesComboItems;
            }
        }

        private ViewModels.DistanceTransportCostRows.DistanceTransportCostRowsViewModel _distanceTransportCostRowsViewModel;
        public ViewModels.DistanceTransportCostRows.DistanceTransportCostRowsViewModel DistanceTransportCostRowsViewModel
        {
            get
            {
                if (_distanceTransportCostRowsViewModel is null)
                {
                    // Shares the entity being created and this form's DbContext, so rows entered
                    // in the grid belong to the same unit of work that SaveAsync persists.
                    _distanceTransportCostRowsViewModel = new(Model.Entity, DbContext);
                }

                return _distanceTransportCostRowsViewModel;
            }
        }

        /// <summary>
        /// Read from the application settings on every get rather than cached.
        /// </summary>
        public int PriceDecimalsNumber { get => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber"); }

        public DistanceTransportCostAddViewModel(IEditableListViewModel<DistanceTransportCostModel, DistanceTransportCost> editableListViewModel, DistanceTransportCostModel entityModel) : base(editableListViewModel, entityModel)
        {
            // A new record starts valid from today and expires on the same calendar day one year
            // later.
            Model.Entity.EffectiveDate = DateTime.Today;
            Model.Entity.ExpirationDate = DateTime.Today.AddYears(1);
        }

        public override void OnAfterWindowLoaded()
        {
            // The rows view model receives the window before BuildDataTable runs, which is why
            // this happens after the window has loaded rather than in the constructor.
            DistanceTransportCostRowsViewModel.Window = Window;
            DistanceTransportCostRowsViewModel.BuildDataTable();

            base.OnAfterWindowLoaded();
        }

        public override async Task CancelAsync()
        {

        }

        public override async Task<bool> SaveAsync()
        {

            // A non-null result from Model.Save is treated as success. Either way the snackbar
            // message is queued through the window's Dispatcher so it runs on the UI thread.
            if (Model.Save(DbContext) is not null)
            {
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

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // The base releases its own resources first. This class's children are then released
            // behind the disposedValue guard.
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Reading through the properties rather than the fields means a child that was
                    // never used is created here and disposed at once.
                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    DistanceTransportCostRowsViewModel.Dispose();
                    _distanceTransportCostRowsViewModel = null;
                }
                this.disposedValue = true;
            }
        }
        #endregion
    }
}
