/*
 * Backs the add/edit form for a tool product, extending the general product view model with
 * tool-specific pickers, lookup lists and child grids. Nearly every member is a lazily built
 * property: the backing field stays null until first read, then the instance is created once and
 * reused. Database lookups open a short-lived model, read non-deleted rows and turn them into
 * id-to-text dictionaries for combo boxes. The search lists and inner grids are bound to the tool
 * entity held in Model.ToolModel. The constructor creates that entity for a new product before
 * anything reads it, and it builds and filters the product group list during construction.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.AlternativeTools;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.ToolRoutingMaterials;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using WinForm = System.Windows.Forms;
using ERP.Core.UserControls.ToolComponents;

namespace ERP.Core.ViewModels
{
    public class ToolProductAddViewModel : ProductAddViewModel
    {
        /// <summary>
        /// Cached instances for the lazy properties below. Each stays null until its getter first
        /// runs, and apart from the catalog editor none is reset afterwards.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel = null;
		private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel = null;
        private ProductsDynaSearchListViewModel _toolTraceProductsDynaSearchListViewModel = null;
        private Dictionary<KeyWrapper<bool>, string> _toolOrientationsComboItems = null;
		private Dictionary<int, string> _toolTypeComboItems = null;
		private Dictionary<int, string> _depositLocationComboItems = null;
		private Dictionary<int, string> _transportTypeComboItems = null;
		private Dictionary<int, string> _systemStatusComboItems = null;
		private Dictionary<int, string> _fluteDefinitionComboItems = null;
		private Dictionary<int, string> _toolFamiliesComboItems = null;
		private Dictionary<int, string> _dispositionsComboItems = null;
		private Dictionary<int, string> _objectTypesComboItems = null;
		private Dictionary<int, string> _boxBodiesComboItems = null;
		private Dictionary<int, string> _topClosuresComboItems = null;
		private Dictionary<int, string> _bottomClosuresComboItems = null;
		private Dictionary<int, string> _guillotinesComboItems = null;
		private Dictionary<KeyWrapper<bool>, string> _hasExtractorsComboItems = null;
		private Dictionary<int, string> _clampPositionsComboItems = null;
		private Dictionary<int, string> _bottleCapacitiesComboItems = null;
		private Dictionary<int, string> _bottlesSchemasComboItems = null;
		private PalletTypes.PalletTypesDynaSearchListViewModel _palletTypesDynaSearchListViewModel = null;
		private CatalogsProductEditViewModel _catalogsProductEditViewModel = null;

		/// <summary>
		/// Child grids over the tool entity's collections. They are created on first access and
		/// share this view model's DbContext.
		/// </summary>
		private ToolRoutingMaterialsInnerEditableListViewModel _toolRoutingMaterialsInnerEditableListViewModel = null;
		private ToolsMachinesInnerEditableListViewModel _toolMachinesInnerEditableListViewModel = null;
		private AlternativeToolsInnerEditableListViewModel _alternativeToolsInnerEditableListViewModel = null;
		private ToolComponentsInnerEditableListViewModel _toolComponentsInnerEditableListViewModel;

		/// <summary>
		/// Product group picker limited to groups whose material has the cutter product type. It
		/// starts on the product's current group and is created only once, so a later change to
		/// Model.Entity.ProductGroupId does not rebuild it.
		/// </summary>
		public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
			get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);

                    // The enum value is copied into a local first, so the expression added below
                    // captures a variable rather than embedding a member access.
                    var cutterTypeId = ProductGroupProductTypes.Cutter;
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                        .Add(x => x.Material.ProductTypeId == cutterTypeId);
                }

                return _productGroupsSearchListViewModel;
            }
        }

		public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
		{
			get
			{
				if (_productsDynaSearchListViewModel == null)
				{
					// Starts on the tool detail's HiveProductId, or on 0 when that id is null. The
					// constructor creates ToolDetail for a new tool, so this chain can be read on
					// a fresh record.
					_productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.ToolModel.Entity.ToolDetail.HiveProductId.GetValueOrDefault(), Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;

					var productTypeId = ProductGroupProductTypes.FinishedGood;
					// This reads the property rather than the field. Because the field was
					// assigned just above, the nested get returns the same instance without
					// building another one, and the filter limits the list to finished goods.
					this.ProductsDynaSearchListViewModel.DefaultWhereExpressions
						.Add(x => x.ProductTypeId == productTypeId);
				}

				return _productsDynaSearchListViewModel;
			}
		}

        /// <summary>
        /// Picker for the tool's trace product. It starts on ToolTraceProductId (0 when null) and
        /// lists only products of the tool-trace product type.
        /// </summary>
        public ProductsDynaSearchListViewModel ToolTraceProductsDynaSearchListViewModel
        {
            get
            {
                if (_toolTraceProductsDynaSearchListViewModel == null)
                {
                    _toolTraceProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.ToolModel.Entity.ToolTraceProductId.GetValueOrDefault(), Window, true);

                    var productTypeId = ProductGroupProductTypes.ToolTraceProduct;
                    _toolTraceProductsDynaSearchListViewModel.DefaultWhereExpressions
                        .Add(x => x.ProductTypeId == productTypeId);
                }

                return _toolTraceProductsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Three-state orientation choice. Wrapping the key lets the null (undefined) option sit in
        /// a Dictionary, which cannot hold a null key directly. The resulting keys are true, false
        /// and null.
        /// </summary>
        public Dictionary<KeyWrapper<bool>, string> ToolOrientationsComboItems
        {
            get
            {
                if (_toolOrientationsComboItems == null)
                {
                    _toolOrientationsComboItems = new Dictionary<KeyWrapper<bool>, string>
                    {
                        { new KeyWrapper<bool>(true), Resources.ComboBoxes_ToolOrientation_Items_Straight },
                        { new KeyWrapper<bool>(false), Resources.ComboBoxes_ToolOrientation_Items_Reverse },
                        { new KeyWrapper<bool>(null), Resources.ComboBoxes_ToolOrientation_Items_Undefined },
                    };
                }

                return _toolOrientationsComboItems;
            }
        }

        /// <summary>
        /// Tool types come from the shared combo box item table, restricted to the ToolTypes group.
        /// Each item's resource key is resolved to display text through App.Resources.
        /// </summary>
        public Dictionary<int, string> ToolTypeComboItems
		{
			get
			{
				if (_toolTypeComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						// ToDictionary materializes the query while the model is still open inside
						// the using block, so nothing is enumerated after disposal. A duplicate Id
						// in the result would make ToDictionary throw.
						this._toolTypeComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ToolTypes", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _toolTypeComboItems;
			}
		}

		/// <summary>
		/// Display text joins code and description. For example, code "A1" and description "Main"
		/// give "A1 - Main", and a null part simply drops out of the concatenation.
		/// </summary>
		public Dictionary<int, string> DepositLocationComboItems
		{
			get
			{
				if (_depositLocationComboItems == null)
				{
					using (var model = new DepositLocationModel())
					{
						this._depositLocationComboItems = model
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _depositLocationComboItems;
			}
		}

		/// <summary>
		/// Same code-description pattern as deposit locations, read from the non-deleted transport
		/// types.
		/// </summary>
		public Dictionary<int, string> TransportTypeComboItems
		{
			get
			{
				if (_transportTypeComboItems == null)
				{
					using (var model = new TransportTypeModel())
					{
						this._transportTypeComboItems = model
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _transportTypeComboItems;
			}
		}

		/// <summary>
		/// Same pattern over system statuses. The constructor picks a default status id for a new
		/// tool, and that id is expected among these keys.
		/// </summary>
		public Dictionary<int, string> SystemStatusComboItems
		{
			get
			{
				if (_systemStatusComboItems == null)
				{
					using (var model = new SystemStatusModel())
					{
						this._systemStatusComboItems = model
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _systemStatusComboItems;
			}
		}

		/// <summary>
		/// Flute definitions show only their code. A null code becomes an empty string, so the
		/// entry still appears, with blank text.
		/// </summary>
		public Dictionary<int, string> FluteDefinitionComboItems
		{
			get
			{
				if (_fluteDefinitionComboItems == null)
				{
					using (var model = new FluteDefinitionModel())
					{
						this._fluteDefinitionComboItems = model
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, Value = x.Code ?? "" })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _fluteDefinitionComboItems;
			}
		}

		/// <summary>
		/// Tool families use the code-description format, over non-deleted rows only.
		/// </summary>
		public Dictionary<int, string> ToolFamiliesComboItems
		{
			get
			{
				if (_toolFamiliesComboItems == null)
				{
					using (var model = new ToolFamilyModel())
					{
						this._toolFamiliesComboItems = model
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _toolFamiliesComboItems;
			}
		}

		/// <summary>
		/// Unlike ToolTypeComboItems, this getter and the similar combo item getters below store
		/// the raw NameResourceKey as the value and do not resolve it to display text here.
		/// </summary>
		public Dictionary<int, string> DispositionsComboItems
		{
			get
			{
				if (_dispositionsComboItems == null)
				{
					// The string list passed to GetEntities names the ComboBox relation, which the
					// filter reads through x.ComboBox.Description.
					using (var model = new ComboBoxItemModel())
					{
						this._dispositionsComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectDispositions", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _dispositionsComboItems;
			}
		}

		public Dictionary<int, string> ObjectTypesComboItems
		{
			get
			{
				if (_objectTypesComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._objectTypesComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectTypes", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _objectTypesComboItems;
			}
		}

		public Dictionary<int, string> BoxBodiesComboItems
		{
			get
			{
				if (_boxBodiesComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._boxBodiesComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxBodies", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _boxBodiesComboItems;
			}
		}

		public Dictionary<int, string> TopClosuresComboItems
		{
			get
			{
				if (_topClosuresComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._topClosuresComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TopClosures", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _topClosuresComboItems;
			}
		}

		public Dictionary<int, string> BottomClosuresComboItems
		{
			get
			{
				if (_bottomClosuresComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._bottomClosuresComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottomClosures", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _bottomClosuresComboItems;
			}
		}

		public Dictionary<int, string> GuillotinesComboItems
		{
			get
			{
				if (_guillotinesComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._guillotinesComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "Guillotines", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _guillotinesComboItems;
			}
		}

		/// <summary>
		/// Yes/No/undefined choice for extractors, built like ToolOrientationsComboItems. The
		/// undefined label is borrowed from another combo box's resource.
		/// </summary>
		public Dictionary<KeyWrapper<bool>, string> HasExtractorsComboItems
		{
			get
			{
				if (_hasExtractorsComboItems == null)
				{
					_hasExtractorsComboItems = new Dictionary<KeyWrapper<bool>, string>
					{
						{ new KeyWrapper<bool>(true), Resources.Default_Actions_Yes_Button_Text },
						{ new KeyWrapper<bool>(false), Resources.Default_Actions_No_Button_Text },
						{ new KeyWrapper<bool>(null), Resources.ComboBoxes_PaymentMethodsPrintedBankInformations_Items_Undefined },
					};
				}
				return _hasExtractorsComboItems;
			}
		}

		public Dictionary<int, string> ClampPositionsComboItems
		{
			get
			{
				if (_clampPositionsComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._clampPositionsComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ClampPositions", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _clampPositionsComboItems;
			}
		}

		public Dictionary<int, string> BottleCapacitiesComboItems
		{
			get
			{
				if (_bottleCapacitiesComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._bottleCapacitiesComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottleCapacities", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _bottleCapacitiesComboItems;
			}
		}

		public Dictionary<int, string> BottlesSchemasComboItems
		{
			get
			{
				if (_bottlesSchemasComboItems == null)
				{
					using (var model = new ComboBoxItemModel())
					{
						this._bottlesSchemasComboItems = model
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottlesSchemas", new List<string>() { "ComboBox" })
							.Select(x => new { x.Id, Value = x.NameResourceKey })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _bottlesSchemasComboItems;
			}
		}

        /// <summary>
        /// Pallet type picker. It falls back to 0 when Model or ToolModel is null, so reading it
        /// does not throw on a missing tool model.
        /// </summary>
        public PalletTypes.PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel
        {
            get
            {
                if (_palletTypesDynaSearchListViewModel == null)
                    _palletTypesDynaSearchListViewModel = new PalletTypes.PalletTypesDynaSearchListViewModel(this.Model?.ToolModel?.PalletTypeId ?? default(int), this.Window);

				return _palletTypesDynaSearchListViewModel;
            }
        }

		/// <summary>
		/// Returns null for a product that has not been saved yet, because the catalog editor needs
		/// an existing Id. SaveAsync clears the field after a successful save so that the next read
		/// builds it with the new Id.
		/// </summary>
		public CatalogsProductEditViewModel CatalogsProductEditViewModel
		{
			get
			{
				if (_catalogsProductEditViewModel == null && !Model.Entity.IsNew)
				{
					_catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);
				}

				return _catalogsProductEditViewModel;
			}
		}

        /// <summary>
        /// Not cached: every read queries the app setting again, so a changed setting takes effect
        /// on the next access.
        /// </summary>
        public static bool ShouldSwitchWidthLengthKeys
        {
            get
            {
                return AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSwitchWidthLengthKeys");
            }
        }

		/// <summary>
		/// The grid edits the tool entity's ToolRoutingMaterials collection directly, through the
		/// shared DbContext, so its changes go into the same save as the product.
		/// </summary>
		public ToolRoutingMaterialsInnerEditableListViewModel ToolRoutingMaterialsInnerEditableListViewModel
		{
			get
			{
				if (this._toolRoutingMaterialsInnerEditableListViewModel == null)
				{
					this._toolRoutingMaterialsInnerEditableListViewModel = new ToolRoutingMaterialsInnerEditableListViewModel(this.Model.ToolModel.Entity.ToolRoutingMaterials, this.DbContext);
				}
				return this._toolRoutingMaterialsInnerEditableListViewModel;
			}
		}

		/// <summary>
		/// Wraps the tool entity's ToolMachines collection with the shared DbContext.
		/// </summary>
		public ToolsMachinesInnerEditableListViewModel ToolMachinesInnerEditableListViewModel
		{
			get
			{
				if (this._toolMachinesInnerEditableListViewModel == null)
				{
					this._toolMachinesInnerEditableListViewModel = new ToolsMachinesInnerEditableListViewModel(this.Model.ToolModel.Entity.ToolMachines, this.DbContext);
				}
				return this._toolMachinesInnerEditableListViewModel;
			}
		}

		/// <summary>
		/// Unlike the other grids, this one also receives the whole product model together with the
		/// AlternativeTools collection.
		/// </summary>
		public AlternativeToolsInnerEditableListViewModel AlternativeToolsInnerEditableListViewModel
		{
			get
			{
				if (this._alternativeToolsInnerEditableListViewModel == null)
				{
					this._alternativeToolsInnerEditableListViewModel = new AlternativeToolsInnerEditableListViewModel(this.Model, this.Model.ToolModel.Entity.AlternativeTools, this.DbContext);
				}
				return this._alternativeToolsInnerEditableListViewModel;
			}
		}

		/// <summary>
		/// Wraps the tool entity's ToolComponents collection with the shared DbContext.
		/// </summary>
		public ToolComponentsInnerEditableListViewModel ToolComponentsInnerEditableListViewModel
		{
			get
			{
				if (this._toolComponentsInnerEditableListViewModel == null)
				{
					this._toolComponentsInnerEditableListViewModel = new ToolComponentsInnerEditableListViewModel(this.Model.ToolModel.Entity.ToolComponents, this.DbContext);
				}
				return this._toolComponentsInnerEditableListViewModel;
			}
		}

		#region Constructors

		/// <summary>
		/// The tool setup runs only when the product has no tool model, which is the case for a new
		/// tool product.
		/// </summary>
		public ToolProductAddViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel, ProductModel entityModel) : base(editableListViewModel, entityModel)
		{
			if (Model.ToolModel == null)
			{
				// The empty tool model is linked back to the product model so the two refer to
				// each other.
				Model.ToolModel = new ToolModel((Tool)null);
				Model.ToolModel.SourceProductModel = Model;

				// A new tool starts with the default system status rather than with no status.
				Model.ToolModel.Entity.SystemStatusId = SystemStatusModel.GetDefaultId();

				// Created up front because the search list getters dereference ToolDetail and
				// would throw on null.
				Model.ToolModel.Entity.ToolDetail = new ToolDetail();

				// Forces the cutter group list to build and query right away, so that its results
				// can be checked below.
				this.ProductGroupsSearchListViewModel.Filter();

				// When the filter returns exactly one group, it is selected automatically. With
				// zero groups or with several, the group is left for the user to choose.
				if (this.ProductGroupsSearchListViewModel.ModelsList != null && this.ProductGroupsSearchListViewModel.ModelsList.Count == 1)
				{
					this.ProductGroupId = this.ProductGroupsSearchListViewModel.ModelsList.First().Entity.Id;
				}
			}
		}

		#endregion /Constructors

		#region Commands

		private DelegateCommand _openToolAdditionalFieldsCommand;

		public DelegateCommand OpenToolAdditionalFieldsCommand
		{
			get
			{
				// The command is created on first access. Its execute and can-execute delegates
				// forward to the two methods below.
				if (_openToolAdditionalFieldsCommand == null)
					_openToolAdditionalFieldsCommand = new DelegateCommand(param => { OpenToolAdditionalFieldsCommandAction(param); }, param => { return CanOpenToolAdditionalFields(); });

				return _openToolAdditionalFieldsCommand;
			}
		}

		/// <summary>
		/// Enables the command only when the tool model reports that it has additional field
		/// definitions.
		/// </summary>
		public Boolean CanOpenToolAdditionalFields()
		{
			return this.Model.ToolModel.HasAdditionalFieldDefinitions;
		}

		public void OpenToolAdditionalFieldsCommandAction(object param)
		{
			// The editor works on the tool model and reads field definitions and values from the
			// shared DbContext's sets.
			var editModel = new AdditionalFieldsViewModel<Tool, ToolModel>(this.DbContext.AdditionalFieldDefinitions,
								this.DbContext.AdditionalFields, this.Model.ToolModel, false, null, false);

			var window = new AdditionalFieldsWindow(editModel);
			// Opens the editor as a modal dialog owned by this view model's window.
			WindowsManager.OpenWindowDialog(window, this.Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
		}

		#endregion /Commands

		#region Actions

		/// <summary>
		/// Runs the base save first. Only when it reports success is the catalog editor dropped and
		/// a property change raised, so the view asks for it again and receives an instance built
		/// for the saved product's Id.
		/// </summary>
		public override async Task<Boolean> SaveAsync()
		{
			var result = await base.SaveAsync();

			if (result)
			{
				this._catalogsProductEditViewModel = null;
				NotifyPropertyChanged("CatalogsProductEditViewModel");
			}

			return result;
		}

		#endregion /Actions

		#region IDisposable Support
		/// <summary>
		/// Set once the first Dispose call finishes, so later calls skip all cleanup, including the
		/// base Dispose.
		/// </summary>
		private Boolean disposedValue = false; // To detect redundant calls

		protected override void Dispose(Boolean disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					// When called with disposing true, stops the validator timer and then disposes
					// both search lists. Both search lists are reached through their properties,
					// so each is guaranteed to exist when it is disposed.
					this.ValidatorTimer.Stop();

                    this.ProductGroupsSearchListViewModel.Dispose();
                    this.QualitiesDynaSearchListViewModel.Dispose();
				}

				// The flag is set before the base Dispose runs.
				disposedValue = true;

				base.Dispose(disposing);
			}
		}
		#endregion
	}
}
