/*
 * Edits a product that carries a stereo definition. The constructor loads the product with chosen
 * navigation paths and the first non-deleted stereo definition for it, links the two, and picks a
 * flexo or offset inks/paints control from the definition's printing mode. Child list view models,
 * search lists and combo dictionaries are built lazily on first read, mostly from the shared
 * DbContext and the stereo definition entity's collections. After a successful save the inks,
 * paints and machines lists are dropped and re-notified, so the next binding read rebuilds them.
 * Recap windows and the additional-fields dialog open through WindowsManager, and the validation
 * tick refreshes command availability.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.UserControls.ProductInboundProductTransactionRowsRecap;
using ERP.Core.UserControls.StereoDefinitionInks;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.ProductBomsRecap;
using ERP.Core.ViewModels.ProductInboundProductTransactionRowsRecap;
using ERP.Core.ViewModels.StereoDefinitionComponents;
using ERP.Core.ViewModels.StereoDefinitionInks;
using ERP.Core.ViewModels.AlternativeStereoDefinitions;
using ERP.Core.ViewModels.StereoDefinitionPaints;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Data.Entity;
using ERP.Domain.ComboBoxItems;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionProductEditViewModel : ProductEditViewModel
    {
        /// <summary>
        /// Compared against both Machine.PrintingMode and StereoDefinition.PrintingMode. Equality
        /// selects the flexo branch, and every other value falls into the non-flexo branch: the
        /// offset control plus the PaintingUnits and PrintingUnits queries.
        /// </summary>
        private const int FlexoPrintingMode = 2;

        /// <summary>
        /// Command backing fields stay null until their property is first read, then keep the same
        /// instance for the view model's lifetime.
        /// </summary>
        private DelegateCommand _showBomsRecapCommand;
        private DelegateCommand _showInboundProductTransactionRowsRecapCommand;
        private DelegateCommand _openStereoDefinitionAdditionalFieldsCommand;

        /// <summary>
        /// Built on first read of the matching property. SaveAsync resets the inks, paints and
        /// machines fields to null so they are rebuilt from the saved entity.
        /// </summary>
        private StereoDefinitionInksInnerEditableListViewModel _stereoDefinitionInksInnerEditableListViewModel;
        private StereoDefinitionPaintsInnerEditableListViewModel _stereoDefinitionPaintsInnerEditableListViewModel;
        private StereoDefinitionColorsPaintsInnerEditableListViewModel _stereoDefinitionColorsPaintsInnerEditableListViewModel;
        private StereoDefinitionComponentsInnerEditableListViewModel _stereoDefinitionComponentsInnerEditableListViewModel;
        private StereoDefinitionsMachinesInnerEditableListViewModel _stereoDefinitionsMachinesInnerEditableListViewModel;
        private ERP.Core.ViewModels.AlternativeStereoDefinitions.AlternativeStereoDefinitionsInnerEditableListViewModel _alternativeStereoDefinitionsInnerEditableListViewModel;
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        private QualitiesSearchListViewModel _stereoQualitiesSearchListViewModel;

        /// <summary>
        /// Combo dictionaries are loaded once and never refreshed while this view model lives.
        /// </summary>
        private Dictionary<int, string> _stereoDefinitionPreAssemblyTypeItems;
        private Dictionary<int, string> _brandComboItems;
        private Dictionary<int, string> _systemStatusComboItems;

        private CatalogsProductEditViewModel _catalogsProductEditViewModel;
        /// <summary>
        /// Assigned in the constructor according to the stereo definition's printing mode.
        /// </summary>
        private UserControl _inksPaintsList;

        #region Commands

        /// <summary>
        /// Availability comes from CanShowBomsRecap, which needs at least one BOM recap model.
        /// </summary>
        public DelegateCommand ShowBomsRecapCommand
        {
            get
            {
                if (_showBomsRecapCommand == null)
                {
                    _showBomsRecapCommand = new DelegateCommand(param => ShowBomsRecap(param), param => CanShowBomsRecap(param));
                }

                return _showBomsRecapCommand;
            }
        }

        /// <summary>
        /// OnValidationTickElapsed re-raises this command's can-execute, so the button follows
        /// changes in the inbound recap rows.
        /// </summary>
        public DelegateCommand ShowInboundProductTransactionRowsRecapCommand
        {
            get
            {
                if (_showInboundProductTransactionRowsRecapCommand == null)
                {
                    _showInboundProductTransactionRowsRecapCommand = new DelegateCommand(param => ShowInboundProductTransactionRowsRecap(param), param => CanShowInboundProductTransactionRowsRecap(param));
                }

                return _showInboundProductTransactionRowsRecapCommand;
            }
        }

        /// <summary>
        /// The can-execute delegate ignores its parameter and reads only the stereo definition
        /// model.
        /// </summary>
        public DelegateCommand OpenStereoDefinitionAdditionalFieldsCommand
        {
            get
            {
                if (_openStereoDefinitionAdditionalFieldsCommand == null)
                {
                    _openStereoDefinitionAdditionalFieldsCommand = new DelegateCommand(param => OpenStereoDefinitionAdditionalFieldsCommandAction(param), param => CanOpenStereoDefinitionAdditionalFields());
                }

                return _openStereoDefinitionAdditionalFieldsCommand;
            }
        }

        /// <summary>
        /// Needs Model.StereoDefinitionModel, which the constructor sets before any binding can
        /// read it.
        /// </summary>
        public bool CanOpenStereoDefinitionAdditionalFields()
        {
            return Model.StereoDefinitionModel.HasAdditionalFieldDefinitions;
        }

        public StereoDefinitionInksInnerEditableListViewModel StereoDefinitionInksInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionInksInnerEditableListViewModel == null)
                {
                    // Wraps the entity's StereoDefinitionInks collection and receives the current
                    // non-flexo maximum of PrintingUnits, queried at creation time.
                    _stereoDefinitionInksInnerEditableListViewModel = new StereoDefinitionInksInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, PrintingUnits, Model.StereoDefinitionModel);
                }

                return _stereoDefinitionInksInnerEditableListViewModel;
            }
        }

        public StereoDefinitionPaintsInnerEditableListViewModel StereoDefinitionPaintsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionPaintsInnerEditableListViewModel == null)
                {
                    // Uses the same StereoDefinitionInks collection as the inks list, so both
                    // lists edit the same rows; it gets both non-flexo unit maxima.
                    _stereoDefinitionPaintsInnerEditableListViewModel = new StereoDefinitionPaintsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, PaintingUnits, PrintingUnits);
                }

                return _stereoDefinitionPaintsInnerEditableListViewModel;
            }
        }

        public StereoDefinitionColorsPaintsInnerEditableListViewModel StereoDefinitionColorsPaintsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionColorsPaintsInnerEditableListViewModel == null)
                {
                    // Sizes the flexo list by the largest total of painting plus printing units
                    // over non-deleted flexo machines. Example: flexo machines with 4+6 and 2+5
                    // units give 10. With no flexo machine DefaultIfEmpty yields 1, and a null
                    // maximum also falls back to 1 through the null-coalescing operator.
                    var printingUnits = DbContext.Machines
                        .Where(x => !x.IsDeleted && x.PrintingMode == FlexoPrintingMode)
                        .Select(x => x.PaintingUnits + x.PrintingUnits)
                        .DefaultIfEmpty(1)
                        .Max() ?? 1;

                    _stereoDefinitionColorsPaintsInnerEditableListViewModel = new StereoDefinitionColorsPaintsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, printingUnits, Model.StereoDefinitionModel);
                }

                return _stereoDefinitionColorsPaintsInnerEditableListViewModel;
            }
        }

        public StereoDefinitionComponentsInnerEditableListViewModel StereoDefinitionComponentsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionComponentsInnerEditableListViewModel == null)
                {
                    _stereoDefinitionComponentsInnerEditableListViewModel = new StereoDefinitionComponentsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionComponents, DbContext);
                }

                return _stereoDefinitionComponentsInnerEditableListViewModel;
            }
        }

        public StereoDefinitionsMachinesInnerEditableListViewModel StereoDefinitionsMachinesInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionsMachinesInnerEditableListViewModel == null)
                {
                    _stereoDefinitionsMachinesInnerEditableListViewModel = new StereoDefinitionsMachinesInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionMachines, DbContext);
                }

                return _stereoDefinitionsMachinesInnerEditableListViewModel;
            }
        }

        public AlternativeStereoDefinitionsInnerEditableListViewModel AlternativeStereoDefinitionsInnerEditableListViewModel
        {
            get
            {
                if (_alternativeStereoDefinitionsInnerEditableListViewModel == null)
                {
                    _alternativeStereoDefinitionsInnerEditableListViewModel = new AlternativeStereoDefinitionsInnerEditableListViewModel(Model, Model.StereoDefinitionModel.Entity.AlternativeStereoDefinitions, DbContext);
                }

                return _alternativeStereoDefinitionsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Not cached: each read queries the database again. Non-deleted non-flexo machines with 2
        /// and 5 painting units give 5; with none, or a null maximum, the result is 1.
        /// </summary>
        public int PaintingUnits
        {
            get
            {
                return DbContext.Machines
                    .Where(x => !x.IsDeleted && x.PrintingMode != FlexoPrintingMode)
                    .Select(x => x.PaintingUnits)
                    .DefaultIfEmpty(1)
                    .Max() ?? 1;
            }
        }

        /// <summary>
        /// Same query shape as PaintingUnits but over PrintingUnits. Each read of this property,
        /// including the one that builds the inks list, runs it again.
        /// </summary>
        public int PrintingUnits
        {
            get
            {
                return DbContext.Machines
                    .Where(x => !x.IsDeleted && x.PrintingMode != FlexoPrintingMode)
                    .Select(x => x.PrintingUnits)
                    .DefaultIfEmpty(1)
                    .Max() ?? 1;
            }
        }


        #endregion

        /// <summary>
        /// Opens a modal dialog owned by this view model's Window. The dialog edits
        /// additional-field values of the current stereo definition against the definition and
        /// value sets in DbContext.
        /// </summary>
        public void OpenStereoDefinitionAdditionalFieldsCommandAction(object param)
        {
            var additionalFieldsViewModel = new AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model.StereoDefinitionModel);
            var additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModel);

            WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        /// <summary>
        /// Overrides the base group search and preselects the product's current group. It adds a
        /// default filter so only groups whose material has the Cliche product type are listed.
        /// </summary>
        public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);
                    int clicheTypeId = ProductGroupProductTypes.Cliche;
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == clicheTypeId);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        /// <summary>
        /// Lists only products whose group material has the Cutter product type. It preselects the
        /// stereo definition's CutterId, or 0 when the model or stereo definition is null.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    int cutterTypeId = ProductGroupProductTypes.Cutter;

                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Model?.StereoDefinitionModel?.CutterId ?? 0, Window);
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == cutterTypeId);
                }

                return _cuttersSearchListViewModel;
            }
        }

        /// <summary>
        /// The setter lets the field be replaced from outside. The getter builds a search list
        /// preselecting the stereo definition's QualityId, or 0 when any link in the chain is null.
        /// </summary>
        public QualitiesSearchListViewModel StereoQualitiesSearchListViewModel
        {
            set
            {
                _stereoQualitiesSearchListViewModel = value;
            }

            get
            {
                if (_stereoQualitiesSearchListViewModel == null)
                {
                    _stereoQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model?.StereoDefinitionModel?.Entity?.QualityId ?? 0, Window);
                }

                return _stereoQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Keys are combo box item ids and values are localized texts looked up by each item's
        /// NameResourceKey. Only non-deleted items of the combo box described as
        /// StereoDefinitionPreAssemblyTypes are included, and the model is disposed right after the
        /// query.
        /// </summary>
        public Dictionary<int, string> StereoDefinitionPreAssemblyTypeItems
        {
            get
            {
                if (_stereoDefinitionPreAssemblyTypeItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        _stereoDefinitionPreAssemblyTypeItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionPreAssemblyTypes")
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _stereoDefinitionPreAssemblyTypeItems;
            }
        }

        /// <summary>
        /// Values join code and description, so a brand with Code "B1" and Description "Blue" shows
        /// as "B1 - Blue". Deleted brands are left out.
        /// </summary>
        public Dictionary<int, string> BrandComboItems
        {
            get
            {
                if (_brandComboItems == null)
                {
                    using (var model = new BrandModel())
                    {
                        _brandComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _brandComboItems;
            }
        }

        /// <summary>
        /// Built the same way as BrandComboItems, using non-deleted system statuses with "Code -
        /// Description" labels.
        /// </summary>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (var model = new SystemStatusModel())
                    {
                        _systemStatusComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _systemStatusComboItems;
            }
        }

        /// <summary>
        /// Created once from the product id present at first read. Later changes to Model.Entity.Id
        /// do not rebuild it.
        /// </summary>
        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                if (_catalogsProductEditViewModel == null)
                {
                    _catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);
                }

                return _catalogsProductEditViewModel;
            }
        }

        /// <summary>
        /// The setter raises change notification so the view swaps the displayed inks/paints
        /// control.
        /// </summary>
        public UserControl InksPaintsList
        {
            get
            {
                return _inksPaintsList;
            }

            set
            {
                _inksPaintsList = value;
                NotifyPropertyChanged(nameof(InksPaintsList));
            }
        }

        #region Constructor

        /// <summary>
        /// The base constructor runs first, then Model is replaced by one loaded with the listed
        /// include paths. Model and its StereoDefinitionModel must exist before InitializeViewModel
        /// and before any lazy child property, because those dereference
        /// Model.StereoDefinitionModel.Entity.
        /// </summary>
        public StereoDefinitionProductEditViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel, int productId, bool shouldShowUpdateBomAfterSave = true) : base(editableListViewModel, productId)
        {
            Model = new ProductModel(productId, DbContext, new List<string> { "ProductGroup.Material", "ProductCustomerReferences", "ProductSupplierReferences", "StereoDefinitions.AlternativeStereoDefinitions" });
            Model.ShouldShowUpdateBomAfterSave = shouldShowUpdateBomAfterSave;
            // Eager-loads the inks, cutter, components and machines the child lists and cutter
            // search use. Only the first non-deleted definition whose ProductId matches is taken.
            var stereoDefinitionEntity = DbContext.StereoDefinitions.Include(x => x.StereoDefinitionInks).Include(x => x.Cutter).Include(x => x.StereoDefinitionComponents).Include(x => x.StereoDefinitionMachines).Where(x => x.ProductId == productId && !x.IsDeleted).FirstOrDefault();
            Model.StereoDefinitionModel = new StereoDefinitionModel(stereoDefinitionEntity);
            // The back-reference lets the stereo definition model reach its owning product model.
            Model.StereoDefinitionModel.SourceProductModel = Model;

            // The flexo value gets the flexo control; any other printing mode gets the offset
            // control.
            if (Model.StereoDefinitionModel.Entity.PrintingMode == FlexoPrintingMode)
            {
                InksPaintsList = new StereoDefinitionFlexoInksPaints();
            }
            else
            {
                InksPaintsList = new StereoDefinitionOffsetInksPaints();
            }

            // Runs last, once Model, the stereo definition link and InksPaintsList are all set.
            InitializeViewModel();
        }

        #endregion

        /// <summary>
        /// Returns the base validity result unchanged. Only when it is true are three cached lists
        /// cleared and re-notified, so bindings rebuild them over the saved entity collections. The
        /// colors-paints, components and alternative lists keep their instances.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            bool isValid = await base.SaveAsync();

            if (isValid)
            {
                _stereoDefinitionInksInnerEditableListViewModel = null;
                _stereoDefinitionPaintsInnerEditableListViewModel = null;
                _stereoDefinitionsMachinesInnerEditableListViewModel = null;
                NotifyPropertyChanged(nameof(StereoDefinitionInksInnerEditableListViewModel));
                NotifyPropertyChanged(nameof(StereoDefinitionPaintsInnerEditableListViewModel));
                NotifyPropertyChanged(nameof(StereoDefinitionsMachinesInnerEditableListViewModel));
            }

            return isValid;
        }

        /// <summary>
        /// Delegates to the model. The validation tick re-raises DeleteCommand's can-execute so
        /// this is re-evaluated.
        /// </summary>
        public override bool CanDelete()
        {
            return Model.CanDeleteProduct;
        }

        public override bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// The model argument is not used; the copy is made from this view model's Model. The
        /// product is duplicated and given a code through ManageCode. The id of the current
        /// product's non-deleted stereo definition (0 if none) is then duplicated through a
        /// throwaway StereoDefinitionModel and attached to the copy. Finally it opens the add view
        /// in the copy's printing mode and closes this window.
        /// </summary>
        public override void Duplicate(ProductModel model)
        {
            ProductModel duplicatedProductModel = new ProductModel(Model.Duplicate(DbContext));
            duplicatedProductModel.ManageCode();
            // Despite its name, this holds the id of the source product's stereo definition, which
            // is what Duplicate receives.
            int newStereoDefinitionId = DbContext.StereoDefinitions.Where(x => x.ProductId == Model.Entity.Id && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            StereoDefinitionModel newStereoDefinitionModel = new StereoDefinitionModel(new StereoDefinitionModel(null).Duplicate(newStereoDefinitionId, DbContext));
            duplicatedProductModel.StereoDefinitionModel = newStereoDefinitionModel;

            var stereoDefinitionProductView = new StereoDefinitionProductAdd(SourceEditableListViewModel as ProductsEditableListViewModel, duplicatedProductModel, duplicatedProductModel.StereoDefinitionModel.Entity.PrintingMode);
            var addWindow = new AddWindow(stereoDefinitionProductView, false);
            // Maximized together with manual sizing, so the add window fills the screen instead of
            // shrinking to its content.
            addWindow.WindowState = System.Windows.WindowState.Maximized;
            addWindow.SizeToContent = System.Windows.SizeToContent.Manual;

            WindowsManager.OpenWindow(addWindow, "Products.ProductAdd.Title.Label");
            // Closes this edit window after the add window is opened.
            Window.Close();
        }

        #region IDisposable Support
        /// <summary>
        /// Guards against running disposal twice; base.Dispose is called only on the first call.
        /// </summary>
        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading these properties here creates any search list that was never read,
                    // and then disposes it.
                    ValidatorTimer.Stop();
                    ProductGroupsSearchListViewModel.Dispose();
                    StereoQualitiesSearchListViewModel.Dispose();
                    CuttersSearchListViewModel.Dispose();
                }

                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Outer Lists

        // BOMs recap

        public bool CanShowBomsRecap(object param)
        {
            // Enabled only when the model holds at least one BOM recap entry.
            return Model.BomsRecapModels.Any();
        }

        /// <summary>
        /// Opens a centered, fixed 800 by 800 child window without a max/restore button, showing
        /// the model's BOM recap list.
        /// </summary>
        public void ShowBomsRecap(object param)
        {
            var view = new ProductBomsRecapView();
            view.DataContext = new ProductBomsRecapViewModel(Model.BomsRecapModels);

            var window = new Child(view);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;
            window.SetStaticDimensions(800, 800);
            WindowsManager.OpenWindow(window, "Products.ProductBomsRecap.Title.Label");
        }

        // Inbound product transaction rows recap

        public bool CanShowInboundProductTransactionRowsRecap(object param)
        {
            return Model.InboundProductTransactionRowsRecapModels.Any();
        }

        public void ShowInboundProductTransactionRowsRecap(object param)
        {
            var view = new ProductInboundProductTransactionRowsRecapView();
            // The inbound recap view model receives the whole product model rather than only its
            // recap list.
            view.DataContext = new ProductInboundProductTransactionRowsRecapViewModel(Model);

            var window = new Child(view);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;
            window.SetStaticDimensions(900, 800);
            // RefreshProductAdministrativeStock is passed to WindowsManager as a callback together
            // with the window.
            WindowsManager.OpenWindow(window, "Products.InboundProductTransactionRowsRecap.Title.Label", () => RefreshProductAdministrativeStock());
        }

        /// <summary>
        /// Sets the four stock figures to zero, then raises change notification for
        /// CanEditDimensions so bindings on it re-read the value.
        /// </summary>
        public void RefreshProductAdministrativeStock()
        {
            Model.InternalDepositsStock = 0M;
            Model.ExternDepositsStock = 0M;
            Model.QualityDepositsStock = 0M;
            Model.AdministrativeStock = 0M;

            Model.NotifyPropertyChanged(nameof(Model.CanEditDimensions));
        }

        #endregion

        /// <summary>
        /// Runs on each validation timer tick: it re-raises can-execute for delete and the inbound
        /// recap command, then continues with the base tick handling.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            DeleteCommand.RaiseCanExecuteChanged();
            ShowInboundProductTransactionRowsRecapCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
    }
}
