namespace ERP.Core.ViewModels
{
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the filter for the finishings list.
	/// </summary>
	public class FinishingsFilterViewModel : BaseFilterViewModel<FinishingModel, Finishing>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinishingsFilterViewModel" /> class.
		/// </summary>
		/// <param name="filter">Represents the finishings list's function that handles the filtering.</param>
		public FinishingsFilterViewModel(System.Action filter) : base(filter, true)
		{
		}

		/// <inheritdoc />
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Only the code field is flagged true in the third argument; description is flagged
			// false.
			this.FilterableFields = new System.Collections.Generic.List<FilterableField<Finishing>>
			{
				new FilterableField<Finishing>(
					finishing => finishing.Code.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
					true,
					false),
				new FilterableField<Finishing>(
					finishing => finishing.Description.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
					false,
					false)
			};
		}

		/// <inheritdoc />
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
