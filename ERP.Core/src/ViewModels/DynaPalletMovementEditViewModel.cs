using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits a pallet movement of a document's movements edited in its screen: the movement is
    /// read in the document's context, so its changes are saved with the document.
    /// </summary>
    public class DynaPalletMovementEditViewModel : BaseEditViewModel<PalletMovementModel, PalletMovement>
    {
        public DynaPalletMovementEditViewModel(BaseInnerEditableListViewModel<PalletMovementModel, PalletMovement> innerEditableListViewModel, int palletMovementId, ErpDatabaseContainer dbContext)
            : base(innerEditableListViewModel, palletMovementId, dbContext)
        {
            Model = new PalletMovementModel(palletMovementId, DbContext);
        }

        public override bool CanSave() => Model.Validate();

        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
