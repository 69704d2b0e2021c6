/*
 * Dialog view model that adds a machine-processing entry to a parent's inner editable list. Saving
 * only puts the model's entity into that list's FatherCollection and refreshes its ModelsList
 * binding; no database write happens here. Cancelling closes the dialog on the UI thread.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;



namespace ERP.Core.ViewModels
{
	public class MachineProcessingAddViewModel : BaseAddViewModel<MachineProcessingModel, MachineProcessing>
	{

		public MachineProcessingAddViewModel(IEditableListViewModel<MachineProcessingModel, MachineProcessing> editableListViewModel, MachineProcessingModel entityModel) : base(editableListViewModel, entityModel)
		{
		}
        public MachineProcessingAddViewModel(BaseInnerEditableListViewModel<MachineProcessingModel,MachineProcessing> innerEditableListViewModel, MachineProcessingModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public async override Task CancelAsync()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{


				this.CloseDialog();

			});
		}

		public async override Task<bool> SaveAsync()
		{
			
            // The Contains check stops a second save of the same dialog from adding the entity
            // twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(base.Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(base.Model.Entity);
            }

            // ModelsList is announced again so bound views re-read the collection after the entity
            // was added.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
		}


	}
}
