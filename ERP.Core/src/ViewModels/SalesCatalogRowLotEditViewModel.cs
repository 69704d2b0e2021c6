/*
 * Edits a sales catalog row lot that already sits in its parent's collection. Saving only raises a
 * ModelsList change on the inner list, because edits go straight to the shared entity. Deleting is
 * allowed only when the view model was opened from an inner list; it then removes the lot from
 * that list's FatherCollection and its DbContext.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.SalesCatalogRowLots;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowLotEditViewModel : BaseEditViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot>
    {
        public SalesCatalogRowLotEditViewModel(IEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> editableListViewModel, SalesCatalogRowLotModel model) : base(editableListViewModel, model, null)
        {
        }

        public SalesCatalogRowLotEditViewModel(BaseInnerEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> innerEditableListViewModel, SalesCatalogRowLotModel model) : base(innerEditableListViewModel, model, null)
        {
            // Only the inner-list constructor calls InitializeViewModel.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // The null check lets an edit opened from the plain editable list save without any
            // notification.
            if (SourceInnerEditableListViewModel != null)
            {
                (SourceInnerEditableListViewModel as SalesCatalogRowLotsInnerEditableListViewModel).NotifyPropertyChanged("ModelsList");
            }

            return true;
        }

        public override async Task CancelAsync()
        {
        }

        public override bool CanDelete()
        {
            // This gates Delete, which dereferences SourceInnerEditableListViewModel.
            return SourceInnerEditableListViewModel != null;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);  
            // A lot that the context does not track, such as one added but never saved, is
            // Detached. It has nothing to remove from SalesCatalogRowLots, so only the collection
            // removal applies.
            if(SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.SalesCatalogRowLots.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
