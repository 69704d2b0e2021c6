namespace ERP.Core.ViewModels
{
	using System.Threading.Tasks;
	using System.Windows;
	using ERP.Core.Interfaces.ViewModels.Lists;
	using ERP.Core.Models;
	using ERP.Database;

	/// <summary>
	/// Represents the finishing's edit's view model.
	/// </summary>
	public class FinishingEditViewModel : BaseEditViewModel<FinishingModel, Finishing>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinishingEditViewModel" /> class.
		/// </summary>
		/// <param name="editableListViewModel">The finishing's editable list from where the edit now comes.</param>
		/// <param name="finishingId">The id of the finishing that will be edited.</param>
		public FinishingEditViewModel(IEditableListViewModel<FinishingModel, Finishing> editableListViewModel, int finishingId) : base(editableListViewModel, finishingId)
		{
			// The model is loaded through this view model's own context, so Save and the cancel
			// reload act on the same tracked entity.
			this.Model = new FinishingModel(finishingId, this.DbContext);
			this.InitializeViewModel();
		}

		/// <inheritdoc/>
		public override async Task<bool> SaveAsync()
		{
			// A null result from Save marks failure, which leaves the dialog open with an error
			// message.
			var saveStatus = this.Model.Save(this.DbContext);

			if (saveStatus != null)
			{
				this.SourceEditableListViewModel.Filter();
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
			// need to dispatch this call to UI thread
			Application.Current.Dispatcher.Invoke(() => this.CloseDialog());

			// Revert changes made in context
			if (!this.Model.Entity.IsNew)
			{
				// Reloading discards unsaved edits kept in this context; a new entity has no
				// stored row, so it is skipped.
				await this.DbContext.Entry(this.Model.Entity).ReloadAsync();
			}
		}
	}
}
