/*
 * Delete dialog view model for a role cost center; it passes the list and the model to
 * BaseDeleteViewModel and adds no behaviour of its own.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class RoleCostCenterDeleteViewModel : BaseDeleteViewModel<RoleCostCenterModel, RoleCostCenter>
    {
        #region Constructors

        public RoleCostCenterDeleteViewModel(IEditableListViewModel<RoleCostCenterModel, RoleCostCenter> editableListViewModel,
            RoleCostCenterModel model)
            : base(editableListViewModel, model)
        {
        }

        #endregion
    }
}
