/*
 * Edits a machine reading that lives in a parent's in-memory collection. Saving only refreshes the
 * list, because the edits are already on the entity. Cancelling reloads the entity's values from
 * the database. Deleting detaches it from both the collection and the context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MachineReadingEditViewModel : BaseEditViewModel<MachineReadingModel, MachineReading>
	{
		public MachineReadingEditViewModel(BaseInnerEditableListViewModel<MachineReadingModel, MachineReading> innerEditableListViewModel, MachineReadingModel model) : base(innerEditableListViewModel, model)
		{
            InitializeViewModel();
		}


		public override bool CanSave()
		{
			return true;
		}

		public async override Task<bool> SaveAsync()
		{
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

			return true;
		}

		public async override Task CancelAsync()
		{
			try
			{
				// Reloading overwrites the in-memory edits with the stored values; any exception
				// is swallowed.
				await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
			} catch { }
		}

		public override void Delete()
		{
			SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

			// Only attached entities are removed from the set; removing a detached one would make
			// Entity Framework throw.
			if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
			{
				SourceInnerEditableListViewModel.DbContext.MachineReadings.Remove(Model.Entity);
			}

			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
		}
	}
}
