/*
 * Adds a sales catalog row lot to the collection of its parent inner list when saved. Nothing is
 * written to the database here. SaveAsync reads SourceInnerEditableListViewModel and casts it to
 * SalesCatalogRowLotsInnerEditableListViewModel, so it expects to be opened from that inner list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.SalesCatalogRowLots;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowLotAddViewModel : BaseAddViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot>
    {
        public SalesCatalogRowLotAddViewModel(IEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> editableListViewModel, SalesCatalogRowLotModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public SalesCatalogRowLotAddViewModel(BaseInnerEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> innerEditableListViewModel, SalesCatalogRowLotModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cancel does nothing, because only SaveAsync changes the parent collection.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps the entity from being added twice when the same add is
            // saved again.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            (SourceInnerEditableListViewModel as SalesCatalogRowLotsInnerEditableListViewModel).NotifyPropertyChanged("ModelsList");

            return true;
        }
    }
}
