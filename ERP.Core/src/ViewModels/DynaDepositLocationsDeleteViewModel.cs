/*
 * Delete dialog view model for a deposit location. After the base delete it re-runs the source
 * list's filter without a null check, so a source list must be set before Delete.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class DynaDepositLocationsDeleteViewModel : BaseDeleteViewModel<DepositLocationModel, DepositLocation>
    {
        public DynaDepositLocationsDeleteViewModel(DepositLocationModel model) : base(model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
