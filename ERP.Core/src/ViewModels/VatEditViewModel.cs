/*
 * Edits one VAT record. The constructor builds its model from the id and the shared context.
 * Saving writes the model, refreshes the source list and shows a message. Cancelling closes the
 * dialog and reloads the entity to drop unsaved edits.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class VatEditViewModel : BaseEditViewModel<VatModel, Vat>
    {
        public VatEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<VatModel, Vat> editableListViewModel, int vatId) : base(editableListViewModel, vatId)
        {
            Model = new VatModel(vatId, DbContext);

            InitializeViewModel();
        }

        /// <summary>
        /// Command-called saver method: It gets called on save button pressed.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // A non-null result from Save counts as success; null falls through to the error
            // message.
            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel.Filter();

                // Dispatcher.Invoke runs the enqueue on the window's UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        /// <summary>
        /// Method that gets called on ViewModel cancellation.
        /// </summary>
        public override async System.Threading.Tasks.Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());

            // A new entity has no stored row to reload from, so only existing ones are reloaded.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
