using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Adds a pallet movement to a document's movements edited in its screen: the movement joins
    /// the document's collection in the document's context and is saved with the document.
    /// </summary>
    public class DynaPalletMovementAddViewModel : BaseAddViewModel<PalletMovementModel, PalletMovement>
    {
        public DynaPalletMovementAddViewModel(BaseInnerEditableListViewModel<PalletMovementModel, PalletMovement> innerEditableListViewModel, PalletMovementModel entityModel, ErpDatabaseContainer dbContext)
            : base(innerEditableListViewModel, entityModel)
        {
            DbContext = dbContext;
        }

        public override bool CanSave() => Model.Validate();

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save from adding the same movement twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }
    }
}
