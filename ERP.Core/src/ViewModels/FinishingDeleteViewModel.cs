namespace ERP.Core.ViewModels
{
	using ERP.Core.Models;
	using ERP.Database;
	using ERP.Core.Interfaces.ViewModels.Lists;

	/// <summary>
	/// Represents the finishing's delete's view model.
	/// </summary>
	public class FinishingDeleteViewModel : BaseDeleteViewModel<FinishingModel, Finishing>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinishingDeleteViewModel" /> class.
		/// </summary>
		/// <param name="editableListViewModel">The finishing's editable list from where the delete now comes.</param>
		/// <param name="model">The finishing model that will be deleted to the view.</param>
		public FinishingDeleteViewModel(IEditableListViewModel<FinishingModel, Finishing> editableListViewModel, FinishingModel model) : base(editableListViewModel, model)
		{
		}

		/// <inheritdoc/>
		public override void Delete()
		{
			// The base delete runs first so the refresh below no longer lists the removed
			// finishing.
			base.Delete();
			this.SourceEditableListViewModel.Filter();
		}
	}
}
