/*
 * Deletes an appearance through the base delete logic and then re-filters the source list, so the
 * removed row disappears from the displayed page.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class AppearanceDeleteViewModel : BaseDeleteViewModel<AppearanceModel, Appearance>
    {
        public AppearanceDeleteViewModel(IEditableListViewModel<AppearanceModel, Appearance> editableListViewModel, AppearanceModel model) : base(editableListViewModel, model) 
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
