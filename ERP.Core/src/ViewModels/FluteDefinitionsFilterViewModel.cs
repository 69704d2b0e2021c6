namespace ERP.Core.ViewModels
{
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the filter for the flute's list.
	/// </summary>
	internal class FluteDefinitionsFilterViewModel : BaseFilterViewModel<FluteDefinitionModel, FluteDefinition>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FluteDefinitionsFilterViewModel" /> class.
		/// </summary>
		/// <param name="filterAction">The function that is called when the filter is applied.</param>
		public FluteDefinitionsFilterViewModel(System.Action filterAction) : base(filterAction, true)
		{
		}

		/// <inheritdoc/>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Code and flute name both match the mixed search string.
			this.FilterableFields = new System.Collections.Generic.List<FilterableField<FluteDefinition>>()
			{
				new FilterableField<FluteDefinition>(
					fluteDefinition => fluteDefinition.Code.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
					true,
					false),
				new FilterableField<FluteDefinition>(
					fluteDefinition => fluteDefinition.Flute.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"),
					true,
					false),
			};
		}
	}
}
