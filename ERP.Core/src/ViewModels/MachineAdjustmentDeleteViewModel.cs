/*
 * Confirms and carries out the deletion of one machine adjustment, then refreshes the machine
 * adjustments list. After the base deletion, a root entry is removed from ModelsList. Each
 * remaining root and the list itself then raise change notifications so that the tree redraws its
 * child collections.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MachineAdjustmentDeleteViewModel : BaseDeleteViewModel<MachineAdjustmentModel, MachineAdjustment>
    {
        public MachineAdjustmentDeleteViewModel(IEditableListViewModel<MachineAdjustmentModel, MachineAdjustment> editableListViewModel, MachineAdjustmentModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            var ClassEditableListViewModel = this.SourceEditableListViewModel as MachineAdjustmentsEditableListViewModel;
            base.Delete();

            // Only roots are in ModelsList. A deleted child is reached through the notification on
            // its ancestors' ChildrenMachineAdjustments.
            if (this.Model.Entity.FatherMachineAdjustment == null)
                ClassEditableListViewModel.ModelsList.Remove(this.Model);

            foreach (var machineAdjustmentModel in ClassEditableListViewModel.ModelsList)
                machineAdjustmentModel.NotifyPropertyChanged("ChildrenMachineAdjustments");

            ClassEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
