/*
 * Edits an existing Rate that is loaded by id into a new RateModel from DbContext. Saving
 * refreshes the source list and queues a result message, as in the add dialog.
 */
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class RateEditViewModel : BaseEditViewModel<RateModel, Rate>
	{
		public RateEditViewModel(IEditableListViewModel<RateModel, Rate> editableListViewModel, int rateId) : base(editableListViewModel, rateId)
		{
			Model = new RateModel(rateId, DbContext);
			InitializeViewModel();
		}

		public override async Task<bool> SaveAsync()
		{
			if (Model.Save(DbContext) != null)
			{
				SourceEditableListViewModel.Filter();
				Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
				return true;
			}

			Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));
			return false;
		}

		public override async Task CancelAsync()
		{
			// The dialog closes first. For rates already saved, the entity is then reloaded from
			// the database so unsaved edits are dropped from the context's copy.
			Application.Current.Dispatcher.Invoke(CloseDialog);
			if (!Model.Entity.IsNew)
			{
				await DbContext.Entry(Model.Entity).ReloadAsync();
			}
		}
	}
}
