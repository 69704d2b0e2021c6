/*
 * Deletes a tool machine through the base delete and then reruns the source list's Filter so the
 * list reloads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class ToolMachineDeleteViewModel : BaseDeleteViewModel<ToolMachineModel, ToolMachine>
	{
		public ToolMachineDeleteViewModel(IEditableListViewModel<ToolMachineModel, ToolMachine> editableListViewModel, ToolMachineModel model) : base(editableListViewModel, model)
		{
		}

		public override void Delete()
		{
			base.Delete();
			this.SourceEditableListViewModel.Filter();
		}
	}
}
