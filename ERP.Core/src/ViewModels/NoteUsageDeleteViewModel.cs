/*
 * Deletes a note usage through the base delete logic, then refreshes the list that opened the
 * dialog so the removed row disappears.
 */
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class NoteUsageDeleteViewModel : BaseDeleteViewModel<NoteUsageModel, NoteUsage>
    {
        public NoteUsageDeleteViewModel(IEditableListViewModel<NoteUsageModel, NoteUsage> editableListViewModel, NoteUsageModel noteUsageModel)
            : base(editableListViewModel, noteUsageModel)
        {

        }

        public override void Delete()
        {
            // Base deletion must finish first, or Filter would reload the row.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
