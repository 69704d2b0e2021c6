/*
 * Edits a tool machine either from a standalone editable list or from an inner list backed by a
 * parent collection, and offers the same cached machine combo map as the add view model. Save and
 * Delete work only on the inner list, touching its collection and DbContext and then raising
 * ModelsList.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	public class ToolMachineEditViewModel : BaseEditViewModel<ToolMachineModel, ToolMachine>
	{
		private System.Collections.Generic.Dictionary<int, string> _machineComboItems;

		public System.Collections.Generic.Dictionary<int, string> MachineComboItems
		{
			get
			{
				if (_machineComboItems == null)
				{
					int notCuttingMachineMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
					using (var machineModel = new MachineModel())
					{
						_machineComboItems = machineModel.GetEntities(x => !x.IsDeleted && x.CuttingModeId != null && x.CuttingModeId != notCuttingMachineMode)
							.Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Description);
					}
				}

				return _machineComboItems;
			}
		}

		public ToolMachineEditViewModel(IEditableListViewModel<ToolMachineModel, ToolMachine> editableListViewModel, ToolMachineModel model) : base(editableListViewModel, model)
		{
			// Duplication is turned off only when editing from a standalone list.
			this.canDuplicate = false;
		}

		public ToolMachineEditViewModel(BaseInnerEditableListViewModel<ToolMachineModel, ToolMachine> innerEditableListViewModel, ToolMachineModel model) : base(innerEditableListViewModel, model)
		{
			base.InitializeViewModel();
		}

		/// <summary>
		/// Nothing is written here, and only the inner list is told to refresh its display.
		/// </summary>
		public override Task<bool> SaveAsync()
		{
			this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return Task.FromResult(true);
		}

		public override void Delete()
		{
			this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
			// An entity that is still new is only removed from the parent collection, and only
			// existing entities are also removed from the DbContext set.
			if (!this.Model.Entity.IsNew)
			{
				this.SourceInnerEditableListViewModel.DbContext.Set<ToolMachine>().Remove(this.Model.Entity);
			}

			this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
		}
	}
}
