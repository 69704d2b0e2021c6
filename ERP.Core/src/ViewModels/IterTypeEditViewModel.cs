/*
 * Saves or discards edits to an iter type tracked by the shared App.DatabaseContext. The dialog
 * closes either way, and a save is reported on the main window's snackbar.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class IterTypeEditViewModel : BaseEditViewModel<IterTypeModel, IterType>
    {
        #region Constructors

        public IterTypeEditViewModel(IEditableListViewModel<IterTypeModel, IterType> editableListViewModel, IterTypeModel model) : base(editableListViewModel,model)
        {
        }

        #endregion

        #region Methods
        public async override Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(() => {CloseDialog(); });
            // Edits bound to Model.Entity are already tracked by the shared context, so saving it
            // writes them along with any other pending changes.
            var result = await App.DatabaseContext.SaveChangesAsync();
            SourceEditableListViewModel.Filter();

            // Any completed save counts as success, including 0 rows after no edits.
            if (result >= 0)
            {
                Application.Current.Dispatcher.Invoke(() =>{ MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));});
                return true;
            }
            Application.Current.Dispatcher.Invoke(() =>{ MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));});
            return false;
        }

        public async override Task CancelAsync()
        {
            // Reloading the entity from the database before closing discards its unsaved edits in
            // the shared context, so the list and later saves see the stored values.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
            Application.Current.Dispatcher.Invoke(() => {CloseDialog(); });
        }

        public override void Delete()
        {

        }

        #endregion
    }
}
