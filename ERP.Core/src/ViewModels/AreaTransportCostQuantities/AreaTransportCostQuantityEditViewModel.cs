using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.AreaTransportCostQuantities
{
    /// <summary>
    /// Edits a volume band in the parent collection, as the add view model does, with delete.
    /// </summary>
    public class AreaTransportCostQuantityEditViewModel : BaseEditViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity>
    {
        public AreaTransportCostQuantityEditViewModel(BaseInnerEditableListViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity> innerEditableListViewModel, AreaTransportCostQuantityModel model) : base(innerEditableListViewModel, model)
        {
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A band never saved only leaves the collection; a stored one is also removed from the context.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.AreaTransportCostQuantities.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return await Task.FromResult(true);
        }
    }
}
