/*
 * Edits an existing tray assembly cost in the view model's own DbContext. Saving follows the add
 * screen: a non-null result from Save filters the source list again and queues a success message,
 * otherwise it queues an error message. Cancelling closes the dialog and then reloads the entity
 * from the database, so edits made through the bindings are dropped from the context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit screen of a tray assembly cost, loaded by id in its own context.
    /// </summary>
    public class TrayAssemblyCostEditViewModel : BaseEditViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        public TrayAssemblyCostEditViewModel(IEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost> editableListViewModel, int trayAssemblyCostId)
            : base(editableListViewModel, trayAssemblyCostId)
        {
            // The model is built with this view model's DbContext, so SaveAsync and the reload in
            // CancelAsync act on the same tracked entity.
            Model = new TrayAssemblyCostModel(trayAssemblyCostId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());

            // A new entity has no stored row to reload from, so only existing entities are
            // reloaded.
            if (!Model.Entity.IsNew)
            {
                // ReloadAsync overwrites the entity's current values with the stored ones, undoing
                // changes made while the dialog was open.
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
