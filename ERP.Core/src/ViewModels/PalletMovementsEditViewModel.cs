using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits a pallet movement of a product transaction's movements list. The movement is the
    /// list's own row, so it is saved through the list's context and the list is reloaded.
    /// </summary>
    public class PalletMovementsEditViewModel : BaseEditViewModel<PalletMovementModel, PalletMovement>
    {
        public PalletMovementsEditViewModel(IEditableListViewModel<PalletMovementModel, PalletMovement> editableListViewModel, PalletMovementModel model)
            : base(editableListViewModel, model, (editableListViewModel as BaseViewModel)?.DbContext)
        {
        }

        public override bool CanSave() => Model.Validate();

        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) is null)
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
                return false;
            }

            SourceEditableListViewModel.Filter();
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
            return true;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            // Unsaved changes of the list's row are undone.
            if (!Model.Entity.IsNew)
                await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
