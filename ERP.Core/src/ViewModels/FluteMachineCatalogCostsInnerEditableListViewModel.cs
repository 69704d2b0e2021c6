namespace ERP.Core.ViewModels
{
	using System.Collections.ObjectModel;
	using ERP.Core.UserControls.ApplicationFunctionalities;
	using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
	using ERP.Core.UserControls.FluteMachineCatalogCosts;
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the flutes machine catalog cost's list view model that's inside the flute machine catalog's detail page.
	/// </summary>
	public class FluteMachineCatalogCostsInnerEditableListViewModel : BaseInnerEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FluteMachineCatalogCostsInnerEditableListViewModel" /> class.
		/// </summary>
		/// <param name="fatherCollection">The flute machine catalog cost collection in the flute machine catalog.</param>
		/// <param name="dbContext">The flute machine catalog detail's database context.</param>
		public FluteMachineCatalogCostsInnerEditableListViewModel(ObservableCollection<FluteMachineCatalogCost> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
		{
		}

		/// <inheritdoc/>
		public override void Add(object param)
		{
			// Opened as a dialog owned by this list's window; the add view puts the entity into
			// the parent collection when it is saved.
			WindowsManager.OpenWindowDialog(new AddWindow(new FluteMachineCatalogCostAdd(this, new FluteMachineCatalogCostModel(new FluteMachineCatalogCost())), false), this.Window, "FluteMachineCatalogs.FluteMachineCatalogAdd.Title.Label");
		}

		/// <inheritdoc />
		public override void Delete(FluteMachineCatalogCostModel model)
		{
		}

		/// <inheritdoc />
		public override void Edit(FluteMachineCatalogCostModel model)
		{
			// Edits go to the same entity instance held in the parent collection.
			WindowsManager.OpenWindowDialog(new EditWindow(new FluteMachineCatalogCostEdit(this, model), false), this.Window, "FluteMachineCatalogs.FluteMachineCatalogEdit.Title.Label");
		}

		/// <inheritdoc/>
		public override FluteMachineCatalogCostModel ModelBuilder(FluteMachineCatalogCost entity)
		{
			return new FluteMachineCatalogCostModel(entity);
		}
	}
}
