/*
 * Deletes a deposit location through the base delete logic. It then calls the source list's
 * Filter, so the list is re-run after the removal.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DepositLocationDeleteViewModel : BaseDeleteViewModel<DepositLocationModel, DepositLocation>
    {
        public DepositLocationDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepositLocationModel, DepositLocation> editableListViewModel, DepositLocationModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
