/*
 * Backs the window for adding a driver. It lazily builds a city search list seeded from the
 * driver's CityId and a localized map of document type combo items. SaveAsync persists the model
 * through the shared DbContext, then refreshes the source list when one was given. The outcome is
 * reported with a snackbar message queued on the window's UI thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class DriverAddViewModel : BaseAddViewModel<DriverModel, Driver>
    {
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Built on first read. A driver without a city passes 0, which is what GetValueOrDefault
        /// gives for a null CityId.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel is null)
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
        /// Queried once and cached. Combo items are kept only if they are not deleted and belong to
        /// the combo box described as "DocumentTypes". ComboBox is included so that filter can be
        /// evaluated. Each Id maps to its localized name, and ToDictionary fills the cache before
        /// the using block disposes the model.
        /// </summary>
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _documentTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes", new List<string> { "ComboBox" }).Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _documentTypeComboItems;
            }
        }

        public DriverAddViewModel(IEditableListViewModel<DriverModel, Driver> editableListViewModel, DriverModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Has an empty body, so cancelling an add performs no work here.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        public async override Task<bool> SaveAsync()
        {
            // A non-null result is treated as a successful save; null takes the error branch
            // below.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                // The source list is null when the add comes from DriversSearchListViewModel.Add,
                // so a refresh happens only when a list was given.
                if(SourceEditableListViewModel!=null)
                {
                    SourceEditableListViewModel.Filter();
                }
                // Dispatcher.Invoke queues the message on the window's UI thread, whichever thread
                // this method runs on.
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
    }
}
