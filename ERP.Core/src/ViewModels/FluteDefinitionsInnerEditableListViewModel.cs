namespace ERP.Core.ViewModels
{
	using System.Collections.ObjectModel;
	using ERP.Core.UserControls.ApplicationFunctionalities;
	using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
	using ERP.Core.UserControls.FluteDefinitions;
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the flutes definitions list's view model that's inside the flute's detail page.
	/// </summary>
	public class FluteDefinitionsInnerEditableListViewModel : BaseInnerEditableListViewModel<FluteDefinitionModel, FluteDefinition>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FluteDefinitionsInnerEditableListViewModel" /> class.
		/// </summary>
		/// <param name="fatherCollection">The flute definition collection of the flute.</param>
		/// <param name="dbContext">The flute detail page's database context.</param>
		public FluteDefinitionsInnerEditableListViewModel(ObservableCollection<FluteDefinition> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
		{
		}

		/// <inheritdoc/>
		public override FluteDefinitionModel ModelBuilder(FluteDefinition entity)
		{
			return new FluteDefinitionModel(entity);
		}

		/// <inheritdoc />
		public override void Add(object param)
		{
			// Opened as a dialog owned by this list's window; the new definition gets into the
			// parent collection only through the add view.
			WindowsManager.OpenWindowDialog(new AddWindow(new FluteDefinitionAdd(this, new FluteDefinitionModel(new FluteDefinition())), false), this.Window, "FluteDefinitions.FluteDefinitionAdd.Title.Text");
		}

		/// <inheritdoc />
		public override void Edit(FluteDefinitionModel model)
		{
			// The edit view gets the model, not an id, so it works on the entity held in the
			// parent collection.
			WindowsManager.OpenWindowDialog(new EditWindow(new FluteDefinitionEdit(this, model), false), this.Window, "FluteDefinitions.FluteDefinitionEdit.Title.Text");
		}

		/// <inheritdoc />
		public override void Delete(FluteDefinitionModel model)
		{
		}
	}
}
