/*
 * Handles the add dialog for a Rate. Saving stores the model through DbContext, refilters the
 * source list and shows a success or error snackbar via the window's dispatcher. Cancelling only
 * closes the dialog.
 */
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class RateAddViewModel : BaseAddViewModel<RateModel, Rate>
	{
		public RateAddViewModel(IEditableListViewModel<RateModel, Rate> editableListViewModel, RateModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

		public override async Task CancelAsync()
		{
			Application.Current.Dispatcher.Invoke(CloseDialog);
		}

		public override async Task<bool> SaveAsync()
		{
			// A null result from Save counts as failure: the error message is queued and false is
			// returned.
			if (Model.Save(DbContext) != null)
			{
				SourceEditableListViewModel.Filter();
				Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
				return true;
			}

			Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));
			return false;
		}
	}
}
