using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Deletion of one menu-item permission row from the permissions list, which is filtered
    /// again afterwards.
    /// </summary>
    public class SensibleUserMenuItemDeleteViewModel : BaseDeleteViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
    {
        public SensibleUserMenuItemDeleteViewModel(IEditableListViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem> editableListViewModel, SensibleUserMenuItemModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
