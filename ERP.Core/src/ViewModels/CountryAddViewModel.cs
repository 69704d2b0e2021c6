/*
 * Backs the country add window. Saving writes the model through the shared DbContext; on success
 * it refreshes the list that opened the window, and it shows a success or error message either
 * way. Cancelling only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Geographics.Countries;
using ERP.Core.Utils;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CountryAddViewModel : BaseAddViewModel<CountryModel, Country>
    {
        public CountryAddViewModel(IEditableListViewModel<CountryModel, Country> editableListViewModel, CountryModel entityModel) : base(editableListViewModel, entityModel) { }

        #region Methods

        public async override Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog on the UI thread, whichever thread calls
            // CancelAsync.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public async override Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save.
            Country country = Model.Save(DbContext);

            if (country != null)
            {
                // Refilters the source list so the new country appears in the grid.
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                {
                    // The message is enqueued through the window's dispatcher because it touches
                    // UI elements.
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

        #endregion
    }
}
