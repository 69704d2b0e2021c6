/*
 * Delete runs the base deletion first and only then re-filters the source list, so the reloaded
 * page no longer shows the removed brand.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class BrandDeleteViewModel : BaseDeleteViewModel<BrandModel, Brand>
    {
        public BrandDeleteViewModel(IEditableListViewModel<BrandModel, Brand> editableListViewModel, BrandModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
