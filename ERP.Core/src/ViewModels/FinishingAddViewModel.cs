namespace ERP.Core.ViewModels
{
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using ERP.Core.Interfaces.ViewModels.Lists;
	using ERP.Core.Models;
	using ERP.Database;

	/// <summary>
	/// Represents the finishing's add's view model.
	/// </summary>
	public class FinishingAddViewModel : BaseAddViewModel<FinishingModel, Finishing>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinishingAddViewModel" /> class.
		/// </summary>
		/// <param name="editableListViewModel">The finishing's editable list from where the add now comes.</param>
		/// <param name="entityModel">The finishing model that will be added to the view.</param>
		public FinishingAddViewModel(IEditableListViewModel<FinishingModel, Finishing> editableListViewModel, FinishingModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

		/// <inheritdoc/>
		public override async Task<bool> SaveAsync()
		{
			// A null result from Save marks failure; anything else counts as saved.
			var saveStatus = this.Model.Save(this.DbContext);

			if (saveStatus != null)
			{
				// The source list is re-filtered before the message so it shows the new finishing.
				this.SourceEditableListViewModel.Filter();
				// The message goes through the window's dispatcher because this may run off the UI
				// thread.
				this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
				return true;
			}
			else
			{
				this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
			}

			return false;
		}

		/// <inheritdoc/>
		public override async Task CancelAsync()
		{
		}
	}
}
