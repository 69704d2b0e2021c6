/*
 * Backs the country edit window. The constructor loads the country by id, saving writes it and
 * refreshes the source list, and cancelling closes the dialog and discards in-memory edits by
 * reloading the entity from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Geographics.Countries;
using ERP.Core.Utils;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CountryEditViewModel : BaseEditViewModel<CountryModel, Country>
    {
        public CountryEditViewModel(IEditableListViewModel<CountryModel, Country> editableListViewModel, int countryId)
            : base(editableListViewModel, countryId)
        {
            // Model has to be set before InitializeViewModel, which runs on the loaded model.
            Model = new CountryModel(countryId, DbContext);
            InitializeViewModel();
        }

        #region Methods

        public async override Task<bool> SaveAsync()
        {
            Country country = Model.Save(DbContext);

            if (country != null)
            {
                // Refilters the source list so the grid shows the saved values.
                SourceEditableListViewModel.Filter();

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

        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            // Reload overwrites the tracked entity's properties with database values, so unsaved
            // edits do not stay in the shared DbContext.
            DbContext.Entry(Model.Entity).Reload();
        }

        #endregion
    }
}
