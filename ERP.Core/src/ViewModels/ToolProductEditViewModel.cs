/*
 * Drives the edit screen of a product that is also a tool, adding tool-specific lists, lookups and
 * commands on top of the general product editor. The constructor loads the product with its group,
 * material and customer and supplier references, then loads the matching undeleted tool with its
 * detail and child collections into Model.ToolModel. Every other member reads that state lazily.
 * The inner list view models wrap the tool's child collections, the search lists are seeded with
 * the ids currently stored, and the combo dictionaries are read from the database once on first
 * access and cached. Duplicate, Dispose and the validation tick hook into the base editor's
 * lifecycle.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ToolComponents;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.AlternativeTools;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.ToolRoutingMaterials;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Inherits the product editor's DbContext, Window, commands and validation timer. Everything
    /// here assumes Model.ToolModel has been set by the constructor.
    /// </summary>
    public class ToolProductEditViewModel : ProductEditViewModel
    {
        #region Delegate commands
        /// <summary>
        /// Built on first access and reused afterwards, so bindings and CanExecute refreshes always
        /// refer to the same command instance.
        /// </summary>
        private DelegateCommand _openToolAdditionalFieldsCommand;
        public DelegateCommand OpenToolAdditionalFieldsCommand
        {
            get
            {
                // The execute delegate opens the additional-fields dialog. The can-execute
                // delegate enables the command only when the tool has additional field
                // definitions.
                if (_openToolAdditionalFieldsCommand == null)
                    _openToolAdditionalFieldsCommand = new DelegateCommand(param => OpenToolAdditionalFieldsCommandAction(param), param => CanOpenToolsAdditionalFields());
                return _openToolAdditionalFieldsCommand;
            }
        }
        #endregion Delegate commands

        #region Sub-models
        /// <summary>
        /// Each inner editable list below is created on first read from a collection of the loaded
        /// tool entity and shares this editor's DbContext. Edits made through it therefore land on
        /// the same tracked entities that the editor saves.
        /// </summary>
        private ToolRoutingMaterialsInnerEditableListViewModel _toolRoutingMaterialsInnerEditableListViewModel;
        public ToolRoutingMaterialsInnerEditableListViewModel ToolRoutingMaterialsInnerEditableListViewModel
        {
            get
            {
                // Dereferences Model.ToolModel.Entity without a null check, so the tool entity
                // must already be loaded when the view first reads this property.
                if (_toolRoutingMaterialsInnerEditableListViewModel == null)
                    _toolRoutingMaterialsInnerEditableListViewModel = new ToolRoutingMaterialsInnerEditableListViewModel(Model.ToolModel.Entity.ToolRoutingMaterials, DbContext);

                return _toolRoutingMaterialsInnerEditableListViewModel;
            }
        }
        /// <summary>
        /// Wraps the tool's machine collection in the same lazy way as the routing materials list.
        /// </summary>
        private ToolsMachinesInnerEditableListViewModel _toolMachinesInnerEditableListViewModel;
        public ToolsMachinesInnerEditableListViewModel ToolMachinesInnerEditableListViewModel
        {
            get
            {
                if (_toolMachinesInnerEditableListViewModel == null)
                    _toolMachinesInnerEditableListViewModel = new ToolsMachinesInnerEditableListViewModel(Model.ToolModel.Entity.ToolMachines, DbContext);

                return _toolMachinesInnerEditableListViewModel;
            }
        }
        /// <summary>
        /// Unlike the other inner lists, this one also receives the whole product model together
        /// with the alternative tools collection.
        /// </summary>
        private AlternativeToolsInnerEditableListViewModel _alternativeToolsInnerEditableListViewModel;
        public AlternativeToolsInnerEditableListViewModel AlternativeToolsInnerEditableListViewModel
        {
            get
            {
                if (_alternativeToolsInnerEditableListViewModel == null)
                    _alternativeToolsInnerEditableListViewModel = new AlternativeToolsInnerEditableListViewModel(Model, Model.ToolModel.Entity.AlternativeTools, DbContext);

                return _alternativeToolsInnerEditableListViewModel;
            }
        }
        /// <summary>
        /// Wraps the tool's component collection, created once and sharing the editor's DbContext.
        /// </summary>
        private ToolComponentsInnerEditableListViewModel _toolComponentsInnerEditableListViewModel;
        public ToolComponentsInnerEditableListViewModel ToolComponentsInnerEditableListViewModel
        {
            get
            {
                if (_toolComponentsInnerEditableListViewModel == null)
                    _toolComponentsInnerEditableListViewModel = new ToolComponentsInnerEditableListViewModel(Model.ToolModel.Entity.ToolComponents, DbContext);

                return _toolComponentsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Lookup list for choosing the tool's pallet type, preselected with the stored id.
        /// </summary>
        private PalletTypesDynaSearchListViewModel _palletTypesDynaSearchListViewModel;
        public PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel
        {
            get
            {
                if (_palletTypesDynaSearchListViewModel == null)
                {
                    // Null-conditional access means a product with no tool model still gets a
                    // list, seeded with id 0 instead of throwing.
                    _palletTypesDynaSearchListViewModel = new PalletTypesDynaSearchListViewModel(Model?.ToolModel?.PalletTypeId ?? 0, Window);
                }

                return _palletTypesDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// Search list for the related product stored in ToolDetail.HiveProductId.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    // A null HiveProductId becomes 0 through GetValueOrDefault, so the list opens
                    // with no preselected product.
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.ToolModel.Entity.ToolDetail.HiveProductId.GetValueOrDefault(), Window, true);
                    // Turns off the add permission for this lookup, so it can only pick existing
                    // products.
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // The product type is copied into a local before the lambda captures it, and
                    // the filter keeps only finished goods. For example, a product whose
                    // ProductTypeId differs from FinishedGood never appears in this list.
                    int productTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                }

                return _productsDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// A second, separate products search list for the tool trace product, so its filter does
        /// not mix with the hive product list above.
        /// </summary>
        private ProductsDynaSearchListViewModel _toolTraceProductsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ToolTraceProductsDynaSearchListViewModel
        {
            get
            {
                if (_toolTraceProductsDynaSearchListViewModel == null)
                {
                    // Seeded from ToolTraceProductId, with a null id becoming 0.
                    _toolTraceProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.ToolModel.Entity.ToolTraceProductId.GetValueOrDefault(), Window, true);
                    // Only products of the tool trace product type are offered. No add permission
                    // is set here, unlike the hive product list.
                    _toolTraceProductsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.ToolTraceProduct);
                }

                return _toolTraceProductsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Overrides the base product group lookup so that a tool can only be placed in cutter
        /// groups.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Preselects the product's current group id and ties the list to this editor's
                    // window.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);
                    int cutterTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
                    // The filter goes on the paginator's query builder and compares the group's
                    // material product type, so groups whose material is not a cutter are excluded
                    // from every page.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == cutterTypeId);
                }

                return _productGroupsSearchListViewModel;
            }
        }
        #endregion Sub-models

        #region Combo items
        /// <summary>
        /// Three-state orientation choices. The keys are KeyWrapper&lt;bool&gt; so that the
        /// undefined, null choice can be a dictionary key, which a plain null key could not be.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, string> _toolOrientationsComboItems;
        public Dictionary<KeyWrapper<bool>, string> ToolOrientationsComboItems
        {
            get
            {

                if (_toolOrientationsComboItems == null)
                {
                    _toolOrientationsComboItems = new Dictionary<KeyWrapper<bool>, string>();
                    // The true key shows the straight label, false shows reverse, and the wrapped
                    // null shows undefined.
                    _toolOrientationsComboItems.Add(new KeyWrapper<bool>(true), Properties.Resources.ComboBoxes_ToolOrientation_Items_Straight);
                    _toolOrientationsComboItems.Add(new KeyWrapper<bool>(false), Properties.Resources.ComboBoxes_ToolOrientation_Items_Reverse);
                    _toolOrientationsComboItems.Add(new KeyWrapper<bool>(null), Properties.Resources.ComboBoxes_ToolOrientation_Items_Undefined);
                }

                return _toolOrientationsComboItems;
            }
        }
        /// <summary>
        /// Tool types come from the generic combo box item table, filtered on the combo box
        /// description, and are read once per view model instance.
        /// </summary>
        private Dictionary<int, string> _toolTypeComboItems;
        public Dictionary<int, string> ToolTypeComboItems
        {
            get
            {
                if (_toolTypeComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // The ComboBox navigation is included so the description filter can be
                        // applied. Each item's resource key is resolved to text through
                        // App.Resources. ToDictionary throws if two rows share an Id.
                        _toolTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ToolTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _toolTypeComboItems;
            }
        }
        /// <summary>
        /// Deposit locations are read once from their own model and cached for the lifetime of this
        /// view model.
        /// </summary>
        private Dictionary<int, string> _depositLocationComboItems;
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {

                if (_depositLocationComboItems == null)
                {
                    using (var model = new DepositLocationModel())
                    {
                        // Undeleted rows only, shown as "Code - Description". For example, code A1
                        // with description Shelf is shown as "A1 - Shelf".
                        _depositLocationComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _depositLocationComboItems;
            }
        }

        /// <summary>
        /// Transport types follow the same pattern: read once, undeleted rows only, labelled as
        /// code and description.
        /// </summary>
        private Dictionary<int, string> _transportTypeComboItems;
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {

                if (_transportTypeComboItems == null)
                {
                    using (var model = new TransportTypeModel())
                    {
                        _transportTypeComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _transportTypeComboItems;
            }
        }


        /// <summary>
        /// System statuses are cached the same way as transport types.
        /// </summary>
        private Dictionary<int, string> _systemStatusComboItems;
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {

                if (_systemStatusComboItems == null)
                {
                    using (var model = new SystemStatusModel())
                    {
                        _systemStatusComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _systemStatusComboItems;
            }
        }
        /// <summary>
        /// Flute definitions are labelled by code alone.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionComboItems;
        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {

                if (_fluteDefinitionComboItems == null)
                {
                    using (var model = new FluteDefinitionModel())
                    {
                        // A null Code becomes an empty string, so every entry still gets a
                        // non-null label.
                        _fluteDefinitionComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code ?? "" }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _fluteDefinitionComboItems;
            }
        }
        /// <summary>
        /// Tool families are cached and labelled as code and description.
        /// </summary>
        private Dictionary<int, string> _toolFamiliesComboItems;
        public Dictionary<int, string> ToolFamiliesComboItems
        {
            get
            {

                if (_toolFamiliesComboItems == null)
                {
                    using (var model = new ToolFamilyModel())
                    {
                        _toolFamiliesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _toolFamiliesComboItems;
            }
        }
        /// <summary>
        /// Object dispositions come from the generic combo box table, keyed by the
        /// "ObjectDispositions" description.
        /// </summary>
        private Dictionary<int, string> _dispositionsComboItems;
        public Dictionary<int, string> DispositionsComboItems
        {
            get
            {
                if (_dispositionsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // The raw NameResourceKey is used as the text here, without the
                        // App.Resources lookup applied to tool types. The same holds for the other
                        // generic combo lists below.
                        _dispositionsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectDispositions", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _dispositionsComboItems;
            }
        }
        /// <summary>
        /// Object types, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _objectTypesComboItems;
        public Dictionary<int, string> ObjectTypesComboItems
        {
            get
            {
                if (_objectTypesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _objectTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _objectTypesComboItems;
            }
        }


        /// <summary>
        /// Box bodies, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _boxBodiesComboItems;
        public Dictionary<int, string> BoxBodiesComboItems
        {
            get
            {

                if (_boxBodiesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _boxBodiesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxBodies", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _boxBodiesComboItems;
            }
        }
        /// <summary>
        /// Top closures, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _topClosuresComboItems;
        public Dictionary<int, string> TopClosuresComboItems
        {
            get
            {

                if (_topClosuresComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _topClosuresComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TopClosures", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _topClosuresComboItems;
            }
        }
        /// <summary>
        /// Bottom closures, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _bottomClosuresComboItems;
        public Dictionary<int, string> BottomClosuresComboItems
        {
            get
            {

                if (_bottomClosuresComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _bottomClosuresComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottomClosures", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _bottomClosuresComboItems;
            }
        }
        /// <summary>
        /// Guillotines, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _guillotinesComboItems;
        public Dictionary<int, string> GuillotinesComboItems
        {
            get
            {

                if (_guillotinesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _guillotinesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "Guillotines", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _guillotinesComboItems;
            }
        }
        /// <summary>
        /// Yes, no or undefined choices for extractors. As with orientation, the null choice is
        /// carried inside a KeyWrapper.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, string> _hasExtractorsComboItems;
        public Dictionary<KeyWrapper<bool>, string> HasExtractorsComboItems
        {
            get
            {

                if (_hasExtractorsComboItems == null)
                {
                    _hasExtractorsComboItems = new Dictionary<KeyWrapper<bool>, string>();
                    _hasExtractorsComboItems.Add(new KeyWrapper<bool>(true), Properties.Resources.Default_Actions_Yes_Button_Text);
                    _hasExtractorsComboItems.Add(new KeyWrapper<bool>(false), Properties.Resources.Default_Actions_No_Button_Text);
                    _hasExtractorsComboItems.Add(new KeyWrapper<bool>(null), Properties.Resources.ComboBoxes_PaymentMethodsPrintedBankInformations_Items_Undefined);
                }

                return _hasExtractorsComboItems;
            }
        }
        /// <summary>
        /// Clamp positions, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _clampPositionsComboItems;
        public Dictionary<int, string> ClampPositionsComboItems
        {
            get
            {

                if (_clampPositionsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _clampPositionsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ClampPositions", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _clampPositionsComboItems;
            }
        }
        /// <summary>
        /// Bottle capacities, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _bottleCapacitiesComboItems;
        public Dictionary<int, string> BottleCapacitiesComboItems
        {
            get
            {

                if (_bottleCapacitiesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _bottleCapacitiesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottleCapacities", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _bottleCapacitiesComboItems;
            }
        }
        /// <summary>
        /// Bottle schemas, read once from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _bottlesSchemasComboItems;
        public Dictionary<int, string> BottlesSchemasComboItems
        {
            get
            {

                if (_bottlesSchemasComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _bottlesSchemasComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottlesSchemas", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Text = x.NameResourceKey }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _bottlesSchemasComboItems;
            }
        }

        #endregion Combo items



        #region Sub-models
        /// <summary>
        /// Catalog editor for this product, created on first access.
        /// </summary>
        private CatalogsProductEditViewModel _catalogsProductEditViewModel;
        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                if (_catalogsProductEditViewModel == null)
                    _catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);

                return _catalogsProductEditViewModel;
            }
        }
        #endregion

        /// <summary>
        /// Reads the application setting on every access. Nothing is cached, so a changed setting
        /// is seen the next time the property is read.
        /// </summary>
        public static bool ShouldSwitchWidthLengthKeys => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSwitchWidthLengthKeys");



        /// <summary>
        /// shouldShowUpdateBomAfterSave defaults to true and is copied onto the product model.
        /// </summary>
        public ToolProductEditViewModel(IEditableListViewModel<ProductModel, Database.Product> editableListViewModel, int productId, bool shouldShowUpdateBomAfterSave = true)
            : base(editableListViewModel, productId)
        {
            // Replaces the model built by the base constructor with one that also eagerly loads
            // the product group's material and the customer and supplier references.
            Model = new ProductModel(productId, DbContext, new List<string>()
            {
                "ProductGroup.Material", "ProductCustomerReferences", "ProductSupplierReferences"
            });

            // Loads the undeleted tool of this product with its detail and child collections in
            // one query. FirstOrDefault yields null when the product has no tool.
            Database.Tool tool = DbContext
                .Tools
                .Include("ToolDetail")
                .Include("AlternativeTools")
                .Include("ToolMachines")
                .Include("ToolComponents")
                .Include("ToolRoutingMaterials")
                .Where(x => x.ProductId == productId && !x.IsDeleted)
                .FirstOrDefault();

            // A null tool is passed straight to ToolModel. The lazy sub-model getters later
            // dereference Entity, so they assume a tool was found.
            Model.ToolModel = new ToolModel(tool);
            // Gives the tool model a back reference to its owning product model.
            Model.ToolModel.SourceProductModel = Model;
            Model.ShouldShowUpdateBomAfterSave = shouldShowUpdateBomAfterSave;
            // Runs after ToolModel and the BOM flag are set, so initialization sees the fully
            // built model.
            InitializeViewModel();
        }

        /// <summary>
        /// Copies the product and its tool into a new unsaved product, opens it in an add window,
        /// then closes this editor. The parameter is not read; the copy is always made from this
        /// editor's Model.
        /// </summary>
        public override void Duplicate(ProductModel model)
        {
            // Model.Duplicate produces the copied product entity. ManageCode is then called on the
            // new model before it is shown.
            var newProductModel = new ProductModel(Model.Duplicate(DbContext));
            newProductModel.ManageCode();
            // Looks up the source tool's id. It is 0 when the product has no undeleted tool.
            var toolId = DbContext.Tools.Where(x => x.ProductId == Model.Entity.Id
                && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            // A temporary ToolModel without an entity performs the tool copy from the database by
            // id, and the result is wrapped in a new ToolModel for the copy.
            newProductModel.ToolModel = new ToolModel(new ToolModel(null).Duplicate(toolId, DbContext));
            // The copy receives a fresh, empty ToolDetail rather than the source's detail values.
            newProductModel.ToolModel.Entity.ToolDetail = new Database.ToolDetail();

            // The add window receives the source list view model cast to
            // ProductsEditableListViewModel and the duplicated model. It opens maximized with
            // manual sizing.
            AddWindow window = new AddWindow(new ToolProductAdd(SourceEditableListViewModel as ProductsEditableListViewModel, newProductModel), false)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(window, "Products.ProductAdd.Title.Label");
            // The current edit window is closed only after the add window has been opened.
            Window.Close();
        }

        /// <summary>
        /// Deletion is allowed only when the product model reports that it can be deleted.
        /// </summary>
        public override bool CanDelete()
        {
            return Model.CanDeleteProduct;
        }

        #region IDisposable Support
        /// <summary>
        /// The disposedValue flag makes repeated calls do nothing, and base.Dispose runs only on
        /// the first call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The validation timer is stopped before the search lists are disposed, so
                    // ticks stop reaching this view model.
                    ValidatorTimer.Stop();
                    // Reads the property getter, which builds the group list first if it was never
                    // opened, and then disposes it.
                    ProductGroupsSearchListViewModel.Dispose();
                    QualitiesDynaSearchListViewModel.Dispose();
                }

                // Set before calling the base, so a nested call to Dispose cannot repeat this
                // cleanup.
                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        #endregion IDisposable Support

        #region GenericAdditionalFields
        /// <summary>
        /// Backs the can-execute side of OpenToolAdditionalFieldsCommand.
        /// </summary>
        public bool CanOpenToolsAdditionalFields() => Model.ToolModel.HasAdditionalFieldDefinitions;

        /// <summary>
        /// Opens the additional fields dialog for the tool entity rather than for the product.
        /// </summary>
        public void OpenToolAdditionalFieldsCommandAction(object param)
        {
            // The dialog works on this editor's DbContext sets, so its changes are tracked by the
            // same context that saves the product.
            var viewModel = new AdditionalFieldsViewModel<Database.Tool, ToolModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model.ToolModel);
            var window = new AdditionalFieldsWindow(viewModel);
            // Opened modally and owned by this editor's window.
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }
        #endregion GenericAdditionalFields


        #region Validation

        private bool disposedValue; // Per rilevare chiamate ridondanti

        /// <summary>
        /// Runs on each validation timer tick and re-evaluates the can-execute state of two
        /// commands, because command state is not refreshed when the model changes.
        /// </summary>
        public override async System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            DeleteCommand.RaiseCanExecuteChanged();
            ShowInboundProductTransactionRowsRecapCommand.RaiseCanExecuteChanged();

            // The base tick logic runs after the command states are refreshed.
            await base.OnValidationTickElapsed();
        }

        #endregion Validation

    }
}
