/*
 * Adds a movement from a dialog opened by a movements list. CanSave allows the save only when the
 * movement validates, and the list is refreshed only after a successful save, so a failed save
 * leaves it unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Adds a pallet movement to a product transaction's movements list: it is validated, saved
    /// through this screen's context and the list is reloaded.
    /// </summary>
    public class PalletMovementAddViewModel : BaseAddViewModel<PalletMovementModel, PalletMovement>
    {
        public PalletMovementAddViewModel(IEditableListViewModel<PalletMovementModel, PalletMovement> editableListViewModel, PalletMovementModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public override bool CanSave() => Model.Validate();

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save counts as failure; the error message is shown and
            // false is returned.
            if (Model.Save(DbContext) is null)
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
                return false;
            }

            // Reloading the list after the save lets it pick up the stored movement.
            SourceEditableListViewModel.Filter();
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
            return true;
        }

        public override async Task CancelAsync()
        {
            // Cancelling only closes the dialog; unlike the edit screen, no entity is reloaded.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }
    }
}
