/*
 * Adds a machine reading to the parent's in-memory collection instead of saving it to the database
 * itself. Cancelling does nothing, and saving is always allowed.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MachineReadingAddViewModel : BaseAddViewModel<MachineReadingModel, MachineReading>
	{
		public MachineReadingAddViewModel(BaseInnerEditableListViewModel<MachineReadingModel, MachineReading> innerEditableListViewModel, MachineReadingModel entityModel) : base(innerEditableListViewModel, entityModel)
		{
		}

		public async override Task<bool> SaveAsync()
		{
			// The Contains check stops a second save of the same dialog from adding the entity
			// twice.
			if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
			{
				SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			}

			// Raised even when nothing was added, so the list redraws after in-place edits.
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

			return true;
		}

		public async override Task CancelAsync()
		{
			// Leave empty intentionally
		}

        
		public override bool CanSave()
		{
			return true;
		}
	}
}
