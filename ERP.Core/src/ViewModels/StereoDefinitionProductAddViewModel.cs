/*
 * Edits a product that carries a stereo definition, building on ProductAddViewModel and the
 * DbContext, Model and Window it supplies. The constructor makes sure Model.StereoDefinitionModel
 * exists, then picks the ink/paint user control from the printing mode. Each child list and search
 * list is created on first read and cached. The ink, paint, machine, alternative, component and
 * color lists are bound to collections on the stereo definition entity. A successful SaveAsync
 * drops the ink, paint and catalog view models so the next binding read rebuilds them from saved
 * data. Dispose stops the validator timer and disposes the search lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Core.ViewModels.AdditionalFields;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Windows.Controls;
using ERP.Core.Properties;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Every child list getter dereferences Model.StereoDefinitionModel.Entity, so it relies on the
    /// constructor having filled StereoDefinitionModel first.
    /// </summary>
    public class StereoDefinitionProductAddViewModel : ProductAddViewModel
    {

        #region Properties

        private ViewModels.StereoDefinitionInks.StereoDefinitionInksInnerEditableListViewModel _stereoDefinitionInksInnerEditableListViewModel;
        public ViewModels.StereoDefinitionInks.StereoDefinitionInksInnerEditableListViewModel StereoDefinitionInksInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionInksInnerEditableListViewModel == null)
                {
                    // PrintingUnits runs a database query at this point, so the ink list keeps the
                    // unit count read when it was first created.
                    _stereoDefinitionInksInnerEditableListViewModel = new ViewModels.StereoDefinitionInks.StereoDefinitionInksInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, this.PrintingUnits, this.Model.StereoDefinitionModel);
                }
                return _stereoDefinitionInksInnerEditableListViewModel;
            }
        }

        private ViewModels.StereoDefinitionPaints.StereoDefinitionPaintsInnerEditableListViewModel _stereoDefinitionPaintsInnerEditableListViewModel;
        public ViewModels.StereoDefinitionPaints.StereoDefinitionPaintsInnerEditableListViewModel StereoDefinitionPaintsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionPaintsInnerEditableListViewModel == null)
                {
                    // This gets the same StereoDefinitionInks collection as the ink list, so rows
                    // changed through either list are seen by the other.
                    _stereoDefinitionPaintsInnerEditableListViewModel = new ViewModels.StereoDefinitionPaints.StereoDefinitionPaintsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, this.PaintingUnits, this.PrintingUnits);
                }
                return _stereoDefinitionPaintsInnerEditableListViewModel;
            }
        }
private StereoDefinitionsMachinesInnerEditableListViewModel _stereoDefinitionsMachinesInnerEditableListViewModel;
public StereoDefinitionsMachinesInnerEditableListViewModel StereoDefinitionsMachinesInnerEditableListViewModel
{
    get
    {
        if (_stereoDefinitionsMachinesInnerEditableListViewModel == null)
        {
            // Bound to the stereo definition's machine collection, sharing the view model's
            // DbContext.
            _stereoDefinitionsMachinesInnerEditableListViewModel = new StereoDefinitionsMachinesInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionMachines, DbContext);
        }
        return _stereoDefinitionsMachinesInnerEditableListViewModel;
    }
}

        private ViewModels.AlternativeStereoDefinitions.AlternativeStereoDefinitionsInnerEditableListViewModel _alternativeStereoDefinitionsInnerEditableListViewModel;
        public ViewModels.AlternativeStereoDefinitions.AlternativeStereoDefinitionsInnerEditableListViewModel AlternativeStereoDefinitionsInnerEditableListViewModel
        {
            get
            {
                if (_alternativeStereoDefinitionsInnerEditableListViewModel == null)
                {
                    // Unlike the other child lists, this one also receives the whole product
                    // model, not just the stereo definition.
                    _alternativeStereoDefinitionsInnerEditableListViewModel = new ViewModels.AlternativeStereoDefinitions.AlternativeStereoDefinitionsInnerEditableListViewModel(this.Model, Model.StereoDefinitionModel.Entity.AlternativeStereoDefinitions, DbContext);
                }
                return _alternativeStereoDefinitionsInnerEditableListViewModel;
            }
        }

        public int PrintingUnits
        {
            get
            {
                // Queried again on every read. Takes the largest unit count among non-deleted
                // machines whose PrintingMode is not 2. DefaultIfEmpty(1) gives 1 when no machine
                // matches, and ?? 1 covers a null maximum. Example: counts 4, null and 6 give 6;
                // no machines gives 1.
                return DbContext.Machines.Where(x => !x.IsDeleted && x.PrintingMode != 2).Select(x => x.PrintingUnits).DefaultIfEmpty(1).Max() ?? 1;
            }
        }
        public int PaintingUnits
        {
            get
            {
                // Same query as PrintingUnits, but over PaintingUnits: for example, painting units
                // 2 and 3 give 3.
                return DbContext.Machines.Where(x => !x.IsDeleted && x.PrintingMode != 2).Select(x => x.PaintingUnits).DefaultIfEmpty(1).Max() ?? 1;
            }
        }

        private ViewModels.StereoDefinitionInks.StereoDefinitionColorsPaintsInnerEditableListViewModel _stereoDefinitionColorsPaintsInnerEditableListViewModel;
        public ViewModels.StereoDefinitionInks.StereoDefinitionColorsPaintsInnerEditableListViewModel StereoDefinitionColorsPaintsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionColorsPaintsInnerEditableListViewModel == null)
                {
                    // Counts units only on PrintingMode 2 machines, adding painting and printing
                    // units per machine. A null in either makes that machine's sum null, and Max
                    // skips it. Example: 4+2 and 5+null give 6; with no such machines the result
                    // is 1.
                    var printingUnits = DbContext.Machines.Where(x => !x.IsDeleted && x.PrintingMode == 2).Select(x => x.PaintingUnits + x.PrintingUnits).DefaultIfEmpty(1).Max() ?? 1;
                    _stereoDefinitionColorsPaintsInnerEditableListViewModel = new ViewModels.StereoDefinitionInks.StereoDefinitionColorsPaintsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionInks, DbContext, printingUnits, this.Model.StereoDefinitionModel);
                }
                return _stereoDefinitionColorsPaintsInnerEditableListViewModel;
            }
        }
        

        private ViewModels.StereoDefinitionComponents.StereoDefinitionComponentsInnerEditableListViewModel _stereoDefinitionComponentsInnerEditableListViewModel;
        public ViewModels.StereoDefinitionComponents.StereoDefinitionComponentsInnerEditableListViewModel StereoDefinitionComponentsInnerEditableListViewModel
        {
            get
            {
                if (_stereoDefinitionComponentsInnerEditableListViewModel == null)
                {
                    _stereoDefinitionComponentsInnerEditableListViewModel = new ViewModels.StereoDefinitionComponents.StereoDefinitionComponentsInnerEditableListViewModel(Model.StereoDefinitionModel.Entity.StereoDefinitionComponents, DbContext);
                }
                return _stereoDefinitionComponentsInnerEditableListViewModel;
            }
        }


        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);
                    // The local is captured by the filter lambda below. Because the list is
                    // cached, the Cliche filter is added just once.
                    var productType = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == productType);
                }
                return _productGroupsSearchListViewModel;
            }
        }


        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    var productType = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
                    // Starts on the current cutter, or 0 when the model or stereo definition is
                    // missing; the list is limited to products whose group material type is
                    // Cutter.
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Model?.StereoDefinitionModel?.CutterId ?? 0, Window);
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productType);
                }
                return _cuttersSearchListViewModel;
            }
        }

        private QualitiesSearchListViewModel _stereoQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel StereoQualitiesSearchListViewModel
        {
            get
            {
                if (_stereoQualitiesSearchListViewModel == null)
                {
                    // Starts on the stereo definition's quality, or 0 when none is set.
                    _stereoQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model?.StereoDefinitionModel?.Entity?.QualityId ?? 0, Window);
                }
                return _stereoQualitiesSearchListViewModel;
            }
            set
            {
                // Replaces the cached list without raising a change notification.
                _stereoQualitiesSearchListViewModel = value;
            }
        }

        private Dictionary<int, string> _stereoDefinitionPreAssemblyTypeItems;
        public Dictionary<int, string> StereoDefinitionPreAssemblyTypeItems
        {
            get
            {
                if (_stereoDefinitionPreAssemblyTypeItems == null)
                    using (var comboBoxItemModelEntity = new ERP.Core.Models.ComboBoxItemModel())
                    {
                        // Loaded once and cached. Keys are combo item Ids; values are resource
                        // texts looked up from each item's NameResourceKey. Only items of the
                        // combo box described as StereoDefinitionPreAssemblyTypes are read.
                        _stereoDefinitionPreAssemblyTypeItems = comboBoxItemModelEntity.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionPreAssemblyTypes").Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                return _stereoDefinitionPreAssemblyTypeItems;
            }
        }

        private Dictionary<int, string> _brandComboItems;
        public Dictionary<int, string> BrandComboItems
        {
            get
            {
                if (_brandComboItems == null)
                    using (var brandModelEntity = new ERP.Core.Models.BrandModel())
                    {
                        // Labels join code and description, for example code "B1" and description
                        // "Blue" give "B1 - Blue"; deleted brands are left out.
                        _brandComboItems = brandModelEntity.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                return _brandComboItems;
            }
        }

        private Dictionary<int, string> _systemStatusComboItems;
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                    using (var systemStatusModelEntity = new ERP.Core.Models.SystemStatusModel())
                    {
                        // Same "Code - Description" label format as BrandComboItems, over
                        // non-deleted system statuses.
                        _systemStatusComboItems = systemStatusModelEntity.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                return _systemStatusComboItems;
            }
        }

        private System.Windows.Controls.UserControl _inksPaintsList;
        public System.Windows.Controls.UserControl InksPaintsList
        {
            get
            {
                return _inksPaintsList;
            }

            set
            {
                _inksPaintsList = value;
                // The notification lets the view swap in the control chosen by the constructor.
                NotifyPropertyChanged("InksPaintsList");
            }
        }

        private CatalogsProductEditViewModel _catalogsProductEditViewModel;
        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                // Stays null while the product is new, since there is no saved Id yet. After
                // SaveAsync clears it, a later read creates it once Model.Entity.IsNew is false.
                if (_catalogsProductEditViewModel == null && !Model.Entity.IsNew)
                {
                    _catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);
                }
                return _catalogsProductEditViewModel;
            }
        }

        private bool disposedValue;

        #endregion Properties
        /// <summary>
        /// printingModeId chooses the ink/paint control: 2 selects the flexo control, any other
        /// value the offset control.
        /// </summary>
        public StereoDefinitionProductAddViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel, ProductModel entityModel, int printingModeId) : base(editableListViewModel, entityModel)
        {
            if (this.Model.StereoDefinitionModel == null)
            {
                // A product without a stereo definition gets a fresh one. It is linked back to
                // this product and given the default system status and the requested printing
                // mode.
                this.Model.StereoDefinitionModel = new Core.Models.StereoDefinitionModel(null);
                this.Model.StereoDefinitionModel.SourceProductModel = this.Model;
                this.Model.StereoDefinitionModel.Entity.SystemStatusId = SystemStatusModel.GetDefaultId();
                this.Model.StereoDefinitionModel.Entity.PrintingMode = printingModeId;
                // Running the Cliche-filtered group search here lets a single matching group be
                // chosen automatically; with zero or several matches the group is left for the
                // user.
                this.ProductGroupsSearchListViewModel.Filter();
                if (this.ProductGroupsSearchListViewModel.ModelsList != null && this.ProductGroupsSearchListViewModel.ModelsList.Count == 1)
                {
                    this.ProductGroupId = this.ProductGroupsSearchListViewModel.ModelsList.FirstOrDefault().Entity.Id;
                }
            }
            // Set on every construction, including for products that already had a stereo
            // definition.
            if (printingModeId == 2)
            {
                this.InksPaintsList = new UserControls.StereoDefinitionInks.StereoDefinitionFlexoInksPaints();
            }
            else
            {
                this.InksPaintsList = new UserControls.StereoDefinitionInks.StereoDefinitionOffsetInksPaints();
            }
        }

        public override async Task<bool> SaveAsync()
        {
            // The caches are reset only when the base save reports success; a failed save keeps
            // the current child lists.
            var result = await base.SaveAsync();
            if (result)
            {
                // Only the ink, paint and catalog view models are rebuilt. The machine,
                // alternative, component and color lists keep their cached instances.
                _stereoDefinitionInksInnerEditableListViewModel = null;
                _stereoDefinitionPaintsInnerEditableListViewModel = null;
                _catalogsProductEditViewModel = null;
                // Raising these notifications makes bindings read the properties again, which
                // re-creates the cleared view models.
                NotifyPropertyChanged("StereoDefinitionInksInnerEditableListViewModel");
                NotifyPropertyChanged("StereoDefinitionPaintsInnerEditableListViewModel");
                NotifyPropertyChanged("CatalogsProductEditViewModel");
            }
            return result;
        }

        #region Comandos
        private DelegateCommand _openStereoDefinitionAdditionalFieldsCommand;
        public DelegateCommand OpenStereoDefinitionAdditionalFieldsCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return _openStereoDefinitionAdditionalFieldsCommand ?? (_openStereoDefinitionAdditionalFieldsCommand = new DelegateCommand(
                           (param) =>
                           {
                               OpenStereoDefinitionAdditionalFieldsCommandAction(param);
                           },
                           (param) =>
                           {
                               return CanOpenStereoDefinitionAdditionalFields();
                           }));
            }
        }

        public bool CanOpenStereoDefinitionAdditionalFields()
        {
            // The command is enabled only when the stereo definition has additional field
            // definitions.
            return this.Model.StereoDefinitionModel.HasAdditionalFieldDefinitions;
        }
        public void OpenStereoDefinitionAdditionalFieldsCommandAction(object param)
        {
            // The additional fields editor works on the StereoDefinition entity through the shared
            // DbContext sets and is shown as a modal dialog over this window.
            var viewModel = new AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, this.Model.StereoDefinitionModel);
            var window = new Core.UserControls.ApplicationFunctionalities.Templates.Windows.AdditionalFieldsWindow(viewModel);
            WindowsManager.OpenWindowDialog(window, this.Window, Core.Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }
        #endregion Comandos

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // The disposedValue guard makes repeated calls do nothing, so base.Dispose runs only
            // once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    // Reading these properties creates a search list if it was never created, so
                    // each one is built just before being disposed.
                    this.ProductGroupsSearchListViewModel.Dispose();
                    // QualitiesDynaSearchListViewModel belongs to the base class; the local
                    // StereoQualitiesSearchListViewModel is not disposed here.
                    this.QualitiesDynaSearchListViewModel.Dispose();
                    this.CuttersSearchListViewModel.Dispose();
                }
                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
