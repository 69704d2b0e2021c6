/*
 * Loads one series by id for editing. It saves the series through its model and reports the
 * outcome in the window's message queue on the UI thread.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class SeriesEditViewModel : BaseEditViewModel<SeriesModel, Database.Series>
    {

        public SeriesEditViewModel(IEditableListViewModel<SeriesModel, Database.Series> editableListViewModel, int SeriesId) : base(editableListViewModel, SeriesId)
        {
            // The model is loaded from the id and this view model's DbContext before
            // InitializeViewModel runs.
            Model = new SeriesModel(SeriesId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            Database.Series p = Model.Save(DbContext);
            // A non-null entity from Save counts as success.
            if (p != null)
            {
                // Enqueue goes through the window's Dispatcher because the window belongs to the
                // UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
            });

            return false;
        }

        public override async Task CancelAsync()
        {
        }
    }
}
