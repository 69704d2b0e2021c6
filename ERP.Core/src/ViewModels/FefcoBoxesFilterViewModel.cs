namespace ERP.Core.ViewModels
{
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the filter for the Fefco Boxes list.
	/// </summary>
	public class FefcoBoxesFilterViewModel : BaseFilterViewModel<FefcoBoxModel, FefcoBox>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FefcoBoxesFilterViewModel" /> class.
		/// </summary>
		/// <param name="filter">Represents the Fefco Boxes list's function that handles the filtering.</param>
		public FefcoBoxesFilterViewModel(System.Action filter) : base(filter, true)
		{
		}

		/// <inheritdoc />
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Both fields match the mixed search string on code or description.
			this.FilterableFields = new System.Collections.Generic.List<FilterableField<FefcoBox>>
			{
				new FilterableField<FefcoBox>(
					fefcoBox => fefcoBox.Code.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
					true,
					false),
				new FilterableField<FefcoBox>(
					fefcoBox => fefcoBox.Description.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
					true,
					false)
			};
		}

		/// <inheritdoc />
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
