/*
 * Backs the window for editing an existing driver. The constructor loads the driver by Id with its
 * City and initializes the view model. It shares the lazy city search list and document type
 * lookup with the add view model. Saving mirrors the add flow. Cancelling closes the dialog and
 * reloads the entity from the database, and disposal also disposes the city search list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DriverEditViewModel : BaseEditViewModel<DriverModel, Driver>
    {
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Built on first read from the loaded driver's CityId; a null CityId becomes 0.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        { 
            get
            {
                if(_geographicsSearchListViewModel is null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId.GetValueOrDefault(), Window);
                }
                return _geographicsSearchListViewModel;
            }
            set
            {
                _geographicsSearchListViewModel = value;
            }
        }

        private Dictionary<int, string> _documentTypeComboItems;
        /// <summary>
        /// Loaded once from non-deleted "DocumentTypes" combo items, with each Id mapped to its
        /// localized name.
        /// </summary>
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _documentTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes", new List<String> { "ComboBox" }).Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _documentTypeComboItems;
            }
        }

        public DriverEditViewModel(IEditableListViewModel<DriverModel, Driver> editableListViewModel, int driverId) : base(editableListViewModel, driverId)
        {
            string[] includeProperties = new string[1] { "City" };
            // The model must be loaded before InitializeViewModel runs, because that step and the
            // lazy properties read Model.Entity.
            Model = new DriverModel(driverId, DbContext, includeProperties.ToList());

            InitializeViewModel();
        }

        public async override Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                // The source list is null when the edit is opened from
                // DriversSearchListViewModel.Open, so no list is refreshed in that case.
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed on the application's UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // A new entity has no stored row to reload. For an existing one, reloading discards
            // unsaved changes held in the shared DbContext.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        /// <summary>
        /// Guards against disposing the city search list more than once.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the owned search list is disposed once.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading through the property builds a search list view model at this point
                    // if none was created yet.
                    GeographicsSearchListViewModel.Dispose();
                }
                disposedValue = true;
            }
        }
    }
}
