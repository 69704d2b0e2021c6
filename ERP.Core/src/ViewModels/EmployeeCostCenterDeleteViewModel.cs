/*
 * Binds the delete view to an employee cost-center model and its source list. All deletion
 * behaviour comes from BaseDeleteViewModel, because nothing is overridden.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class EmployeeCostCenterDeleteViewModel : BaseDeleteViewModel<EmployeeCostCenterModel, EmployeeCostCenter>
    {

        #region Constructors

        public EmployeeCostCenterDeleteViewModel(IEditableListViewModel<EmployeeCostCenterModel, EmployeeCostCenter> editableListViewModel, EmployeeCostCenterModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

    }
}
