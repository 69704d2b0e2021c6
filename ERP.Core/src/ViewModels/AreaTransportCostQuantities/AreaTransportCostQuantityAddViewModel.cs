/*
 * Saves a new area transport cost quantity by adding it to the parent list's in-memory collection,
 * with no database write.
 */
using ERP.Core.Models;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
namespace ERP.Core.ViewModels.AreaTransportCostQuantities
{
    public class AreaTransportCostQuantityAddViewModel : BaseAddViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity>
    {
        public AreaTransportCostQuantityAddViewModel(BaseInnerEditableListViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity> editableListViewModel, AreaTransportCostQuantityModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// Contains uses the collection's default equality check, so saving the same entity twice
        /// adds it only once. ModelsList is raised in either case, and the method always returns
        /// true.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return await Task.FromResult(true);
        }
    }
}
