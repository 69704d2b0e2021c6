/*
 * Pairs one DepartmentModel with the list view model that owns it, passing both to
 * BaseViewViewModel and adding nothing else.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class DepartmentViewViewModel : BaseViewViewModel<DepartmentModel, Database.Department>
    {
        public DepartmentViewViewModel(IViewListViewModel<DepartmentModel, Database.Department> viewListViewModel, DepartmentModel model) : base(viewListViewModel, model)
        {
        }
    }
}
