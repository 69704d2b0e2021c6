/*
 * Deletes a machine reading by passing the list and model straight to the generic base delete view
 * model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class MachineReadingDeleteViewModel : BaseDeleteViewModel<MachineReadingModel, MachineReading>
	{
		public MachineReadingDeleteViewModel(IEditableListViewModel<MachineReadingModel, MachineReading> editableListViewModel, MachineReadingModel model) : base(editableListViewModel, model)
		{
		}
	}
}
