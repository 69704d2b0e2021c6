/*
 * Ties intervention checklist rows to the shared delete view model base, passing the owning
 * editable list and the row model straight through; Cancel just closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class InterventionCheckListRowDeleteViewModel : BaseDeleteViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {
        public InterventionCheckListRowDeleteViewModel(IEditableListViewModel<InterventionCheckListRowModel, InterventionCheckListRow> editableListViewModel, InterventionCheckListRowModel model) : base(editableListViewModel, model)
        {

        }

        public override void Delete()
        {
        }

        public override void Cancel()
        {
            CloseDialog();
        }
    }
}
