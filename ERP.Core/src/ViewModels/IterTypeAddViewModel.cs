/*
 * Inserts a new iter type through the application-wide context App.DatabaseContext. It closes the
 * dialog first, then re-filters the source list and reports the result on the main window's
 * snackbar.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Windows;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class IterTypeAddViewModel : BaseAddViewModel<IterTypeModel, IterType>
    {
        #region Constructors
        public IterTypeAddViewModel(IEditableListViewModel<IterTypeModel, IterType> editableListViewModel, IterTypeModel entityModel) : base(editableListViewModel, entityModel)
        {

        }
        #endregion

        #region Methods
        public async override Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(() => {CloseDialog();});
            // The entity is added to the shared context, so it stays tracked there until it is
            // saved or removed.
            App.DatabaseContext.IterTypes.Add(Model.Entity);

            int result;
            try
            {
                result = await App.DatabaseContext.SaveChangesAsync();
            }
            catch
            {
                // Removing the failed entity before rethrowing keeps later saves on the shared
                // context from trying this insert again.
                App.DatabaseContext.IterTypes.Remove(Model.Entity);
                throw;
            }

            // Filtering runs only after a save completes, so the list reloads with the new row in
            // it.
            SourceEditableListViewModel.Filter();
    
            // Other pending changes in the shared context may be written too; only 0 is reported
            // as an error.
            if (result >= 1)
            {
                Application.Current.Dispatcher.Invoke(() =>{ MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            Application.Current.Dispatcher.Invoke(() =>{MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));});
            return false;
        }

        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => {CloseDialog(); });
        }
        #endregion
    }
}
