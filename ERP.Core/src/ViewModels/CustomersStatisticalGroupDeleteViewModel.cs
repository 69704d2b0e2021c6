/*
 * Confirms the deletion of a customer statistical group: the base class removes the group, then
 * the source list is refiltered so the reloaded grid no longer shows it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Utils;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupDeleteViewModel : BaseDeleteViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        public CustomersStatisticalGroupDeleteViewModel(IEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup> editableListViewModel, CustomersStatisticalGroupModel model) : base(editableListViewModel, model) { }
        #region Methods

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
