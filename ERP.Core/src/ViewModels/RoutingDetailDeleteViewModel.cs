/*
 * Removes a routing detail row from the in-memory ModelsList of a
 * RoutingDetailsEditableListViewModel, closes the confirmation dialog, and makes the source list
 * re-check whether Add is allowed.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class RoutingDetailDeleteViewModel : BaseDeleteViewModel<RoutingDetailModel, RoutingDetail>
    {
        
        public RoutingDetailDeleteViewModel(IEditableListViewModel<RoutingDetailModel, RoutingDetail> editableListViewModel, RoutingDetailModel model) : base(editableListViewModel, model)
        {
            SourceEditableListViewModel = editableListViewModel;
            Model = model;
        }

        public override void Cancel()
        {
            CloseDialog();
        }

        public override void Delete()
        {
            // Only the in-memory list changes; nothing here touches the database.
            SourceEditableListViewModel.ModelsList.Remove(Model);
            // After the dialog closes, the cast assumes the source is a
            // RoutingDetailsEditableListViewModel. Raising CanExecuteChanged reruns CanAdd,
            // because removing the last row can lift the finished-good block.
            CloseDialog();

            (SourceEditableListViewModel as RoutingDetailsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
        }
    }
}
