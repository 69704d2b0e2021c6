/*
 * Edits a tool-machine entry inside a parent list held in memory, offering a lazily built map from
 * machine id to "Code - Description" for machines that are not deleted and have a cutting mode
 * other than the configured not-cutting one. Saving only adds the entity to the parent collection
 * if missing and notifies the list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	public class ToolMachineAddViewModel : BaseAddViewModel<ToolMachineModel, ToolMachine>
	{
		private System.Collections.Generic.Dictionary<int, string> _machineComboItems;

		public System.Collections.Generic.Dictionary<int, string> MachineComboItems
		{
			get
			{
				// The query runs only on first access, and the result is cached for the life of
				// this view model.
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

		public ToolMachineAddViewModel(BaseInnerEditableListViewModel<ToolMachineModel, ToolMachine> innerEditableListViewModel, ToolMachineModel entityModel) : base(innerEditableListViewModel, entityModel)
		{
		}

		public override async Task CancelAsync()
		{
		}

		public override Task<bool> SaveAsync()
		{
			// The Contains check keeps a second save from adding the same entity twice.
			if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
			{
				SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			}

			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return Task.FromResult(true);
		}
	}
}
