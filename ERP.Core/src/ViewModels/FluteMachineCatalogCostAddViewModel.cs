namespace ERP.Core.ViewModels
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows;
	using ERP.Core.Interfaces.ViewModels.Lists;
	using ERP.Core.Models;
	using Newtonsoft.Json;
	using ERP.Database;

	/// <summary>
	/// Represents the flute machine catalog cost add's view model.
	/// </summary>
	public class FluteMachineCatalogCostAddViewModel : BaseAddViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>
	{
		/// <summary>
		/// Backing field for the FluteDefinitionsComboItems property.
		/// </summary>
		private Dictionary<int, string> _fluteDefinitionsComboItems;

		/// <summary>
		/// Gets the collection of flutes definitions available for the set of comboboxes.
		/// </summary>
		public Dictionary<int, string> FluteDefinitionsComboItems
		{
			get
			{
				// Computed on first access and then cached, so definitions added later do not show
				// until a new view model is made.
				if (this._fluteDefinitionsComboItems == null)
				{
					// The model is disposed right after reading; the dictionary holds copies of
					// ids and codes only.
					using (var fluteDefinitionsModel = new FluteDefinitionModel())
					{
						// Deleted definitions are left out; the code is the shown text and the id
						// the stored value.
						this._fluteDefinitionsComboItems = fluteDefinitionsModel.GetEntities(x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code);
					}
				}

				return this._fluteDefinitionsComboItems;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FluteMachineCatalogCostAddViewModel" /> class for when
		/// the add comes from the list (editable list or editable list inside the father).
		/// </summary>
		/// <param name="editableListViewModel">The editable list from where the add now comes.</param>
		/// <param name="entityModel">The flute machine catalog cost model.</param>
		public FluteMachineCatalogCostAddViewModel(IEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost> editableListViewModel, FluteMachineCatalogCostModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FluteMachineCatalogCostAddViewModel" /> class for when
		/// the add comes from an inner editable list.
		/// </summary>
		/// <param name="innerEditableListViewModel">The inner editable list from where the add now comes.</param>
		/// <param name="entityModel">The flute machine catalog cost model.</param>
		public FluteMachineCatalogCostAddViewModel(BaseInnerEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost> innerEditableListViewModel, FluteMachineCatalogCostModel entityModel) : base(innerEditableListViewModel, entityModel)
		{
		}

		/// <inheritdoc/>
		public override async Task CancelAsync()
		{
			// need to dispatch this call to UI thread
			Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
		}

		/// <inheritdoc/>
		public override async Task<bool> SaveAsync()
		{
			// Puts the flute machine catalog model in the inner editable list only if it's not already there.
			if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
			{
				// The cost joins the parent's collection only; it is stored when that parent is
				// saved.
				this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
			}

			// Notified even when the entity was already present, so edits made through this dialog
			// still show.
			this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			// Always reports success; there is no validation or database write here.
			return true;
		}
	}
}
