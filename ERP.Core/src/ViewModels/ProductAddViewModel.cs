/*
 * Drives the form for adding or editing a product by exposing the product model's fields, search
 * lists for related records, editable lists over the entity's child collections, and lookup
 * dictionaries for combo boxes. Most members are built on first read and kept in a backing field,
 * so the first binding that touches one runs its database query. The group and category search
 * lists are tied together through the ProductGroupsProductCategories link rows: each list's filter
 * reads the other property's current value. Changing the group also rebuilds the alarm-stock list.
 * The constructor sets the default VAT, SaveAsync stores the model and refreshes the source list,
 * and Dispose stops the validation timer before releasing the two search lists.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.AniloxTypes;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ColorRecipes;
using ERP.Core.ViewModels.MachineReadings;
using ERP.Core.ViewModels.ProductCostCenters;
using ERP.Core.ViewModels.ProductCustomerReferences;
using ERP.Core.ViewModels.ProductDepositAlarmStocks;
using ERP.Core.ViewModels.ProductSupplierReferences;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using LinqKit;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using System.Windows.Input;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model, DbContext, Window, ValidatorTimer, SourceEditableListViewModel and SaveAsyncCommand
    /// are not declared here and come from BaseAddViewModel.
    /// </summary>
    public class ProductAddViewModel : BaseAddViewModel<ProductModel, Product>
    {
        #region Variables
        #region ViewModelObjects
        /// <summary>
        /// Backing fields for the search lists; each stays null until its property is first read.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private AniloxTypesSearchListViewModel _aniloxTypesSearchListViewModel;
        private QualitiesDynaSearchListViewModel _qualitiesDynaSearchListViewModel;
        private CustomersSearchListViewModel _invoiceCustomersSearchList;
        /// <summary>
        /// Backing fields for the inner editable lists; each wraps one child collection of
        /// Model.Entity and shares this view model's DbContext.
        /// </summary>
        private ProductSupplierReferencesInnerEditableListViewModel _ProductSupplierReferencesInnerEditableListViewModel;
        private ProductCustomerReferencesInnerEditableListViewModel _ProductCustomerReferencesInnerEditableListViewModel;
        private MachineReadingsInnerEditableListViewModel _machineReadingsInnerEditableListViewModel;
        private ProductDepositAlarmStocksInnerEditableListViewModel _productDepositAlarmStocksInnerEditableListViewModel;
        private ProductCostCentersInnerEditableListViewModel _productCostCentersInnerEditableListViewModel;
        private ColorRecipesInnerEditableListViewModel _colorRecipesInnerEditableListViewModel;
        #endregion

        #region ComboboxItems 
        /// <summary>
        /// Lookup caches keyed by record Id with a display label as value; each is loaded once per
        /// view model, so records added elsewhere afterwards appear only in a new instance.
        /// </summary>
        private Dictionary<int, string> _requirementManagementComboItems;
        private Dictionary<int, string> _paperTypesComboItems;
        private Dictionary<int, string> _certificationsComboItems;
        private Dictionary<int, string> _declarationsComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        private Dictionary<int, string> _productStatusComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _conaiCodificationsComboItems;
        private Dictionary<int, string> _vatsComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _recyclingCodesComboItems;
        #endregion

        #region CatalogsProductEditViewModel
        /// <summary>
        /// Stays null while the product is new, and is reset after each successful save.
        /// </summary>
        private CatalogsProductEditViewModel _catalogsProductEditViewModel;
        #endregion

        #region Model
        private TableModel _tableModel;
        #endregion
        #endregion

        public virtual ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // The entity's current ProductGroupId is passed as the initial selection, read
                    // only when the list is first built.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);
                    // The type ids are copied into locals so the filter expression captures their
                    // values rather than reading the static members.
                    int cutterTypeId = ProductGroupProductTypes.Cutter;
                    int clicheTypeId = ProductGroupProductTypes.Cliche;
                    // Leaves out every group whose material's ProductTypeId equals the cutter id
                    // or the cliché id.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (x.Material.ProductTypeId != cutterTypeId) && (x.Material.ProductTypeId != clicheTypeId));
                    Expression<Func<ProductGroup, bool>> lambda1 = x => ProductCategoryId == null && ProductCategoryId == 0;
                    // The filter expression reads the ProductCategoryId property when the query
                    // runs, so it follows later category changes. If the chosen category has any
                    // non-deleted link rows, only groups linked to it pass. If it has none, every
                    // group passes. For example, if category 5 is linked to groups 2 and 7, the
                    // list shows 2 and 7, while a category with no link rows shows all groups.
                    Expression<Func<ProductGroup, bool>> lambda2 = x => _productGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == ProductCategoryId && !y.IsDeleted) ? _productGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == ProductCategoryId && y.ProductGroupId == x.Id && !y.IsDeleted) : true;
                    // LinqKit's Or joins the two expressions, so a row passes when either one
                    // holds.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(lambda1.Or(lambda2));
                }
                return _productGroupsSearchListViewModel;
            }
        }

        public virtual ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // A null category is passed as 0 for the initial selection.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.ProductCategoryId ?? 0, Window);
                    Expression<Func<ProductCategory, bool>> lambda1 = x => (ProductGroupId == null) && (ProductGroupId == 0);
                    // This is the mirror of the group list's rule. When the chosen ProductGroupId
                    // has non-deleted link rows, only categories linked to that group pass;
                    // otherwise all categories pass. ProductGroupId is read from Model each time
                    // the query runs.
                    Expression<Func<ProductCategory, bool>> lambda2 = x => _productCategoriesSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductGroupId == ProductGroupId && !y.IsDeleted) ? _productCategoriesSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductGroupId == ProductGroupId && y.ProductCategoryId == x.Id && !y.IsDeleted) : true;
                    _productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(lambda1.Or(lambda2));
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        public virtual AniloxTypesSearchListViewModel AniloxTypesSearchListViewModel
        {
            get
            {
                if (_aniloxTypesSearchListViewModel == null)
                {
                    // Built without an initial selection or extra filters.
                    _aniloxTypesSearchListViewModel = new AniloxTypesSearchListViewModel(Window);
                }
                return _aniloxTypesSearchListViewModel;
            }
        }

        public virtual QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get
            {
                if (_qualitiesDynaSearchListViewModel == null)
                {
                    _qualitiesDynaSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.Entity.QualityId ?? 0, Window);
                    // Adding new qualities is switched off for this list.
                    _qualitiesDynaSearchListViewModel.CanAddPermission = false;
                }
                return _qualitiesDynaSearchListViewModel;
            }
            // Replacing the instance through the setter means Dispose releases whichever instance
            // is held at that time.
            set => _qualitiesDynaSearchListViewModel = value;
        }

        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (_invoiceCustomersSearchList == null)
                {
                    // A null invoice customer is passed as 0 for the initial selection.
                    _invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                }
                return _invoiceCustomersSearchList;
            }
        }


        public bool IsTrayAssembly => TrayAssemblyHelper.IsTrayAssembly;
        
        public ProductSupplierReferencesInnerEditableListViewModel ProductSupplierReferencesInnerEditableListViewModel
        {
            get
            {
                if (_ProductSupplierReferencesInnerEditableListViewModel == null)
                {
                    // Edits go straight into Model.Entity.ProductSupplierReferences, the
                    // collection the list was built on.
                    _ProductSupplierReferencesInnerEditableListViewModel = new ProductSupplierReferencesInnerEditableListViewModel(Model.Entity.ProductSupplierReferences, DbContext);
                }
                return _ProductSupplierReferencesInnerEditableListViewModel;
            }
        }

        public ProductCustomerReferencesInnerEditableListViewModel ProductCustomerReferencesInnerEditableListViewModel
        {
            get
            {
                if (_ProductCustomerReferencesInnerEditableListViewModel == null)
                {
                    _ProductCustomerReferencesInnerEditableListViewModel = new ProductCustomerReferencesInnerEditableListViewModel(Model.Entity.ProductCustomerReferences, DbContext);
                }
                return _ProductCustomerReferencesInnerEditableListViewModel;
            }
        }

        public MachineReadingsInnerEditableListViewModel MachineReadingsInnerEditableListViewModel
        {
            get
            {
                if (_machineReadingsInnerEditableListViewModel == null)
                {
                    _machineReadingsInnerEditableListViewModel = new MachineReadingsInnerEditableListViewModel(Model.Entity.MachineReadings, DbContext);
                }
                return _machineReadingsInnerEditableListViewModel;
            }
        }

        public ProductDepositAlarmStocksInnerEditableListViewModel ProductDepositAlarmStocksInnerEditableListViewModel
        {
            get
            {
                if (_productDepositAlarmStocksInnerEditableListViewModel == null)
                {
                    // This list takes the ProductGroupId value at construction, which is why the
                    // ProductGroupId setter discards the cached instance.
                    _productDepositAlarmStocksInnerEditableListViewModel = new ProductDepositAlarmStocksInnerEditableListViewModel(Model.Entity.ProductDepositAlarmStocks, DbContext, ProductGroupId);
                }
                return _productDepositAlarmStocksInnerEditableListViewModel;
            }
        }

        public ProductCostCentersInnerEditableListViewModel ProductCostCentersInnerEditableListViewModel
        {
            get
            {
                if (_productCostCentersInnerEditableListViewModel == null)
                {
                    // Unlike the other inner lists, this one and the color recipe list also
                    // receive Model itself, not just the child collection.
                    _productCostCentersInnerEditableListViewModel = new ProductCostCentersInnerEditableListViewModel(Model, Model.Entity.ProductCostCenters, DbContext);
                }
                return _productCostCentersInnerEditableListViewModel;
            }
        }

        public ColorRecipesInnerEditableListViewModel ColorRecipesInnerEditableListViewModel
        {
            get
            {
                if (_colorRecipesInnerEditableListViewModel == null)
                {
                    _colorRecipesInnerEditableListViewModel = new ColorRecipesInnerEditableListViewModel(Model, Model.Entity.ColorRecipes, DbContext);
                }
                return _colorRecipesInnerEditableListViewModel;
            }
        }

        public Dictionary<int, string> RequirementManagementComboItems
        {
            get
            {
                if (_requirementManagementComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the rows are loaded before
                    // comboBoxItemModel is disposed.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Takes the generic combo items whose parent ComboBox has the description
                        // RequirementManagements. The ComboBox include loads that parent, and each
                        // label comes from App.Resources.GetByKey with the item's NameResourceKey
                        // and Name.
                        _requirementManagementComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && (x.ComboBox.Description == "RequirementManagements"), new List<string> { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _requirementManagementComboItems;
            }
        }

        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Labels join code and description, so code P01 with description Kraft
                        // becomes "P01 - Kraft". Ids become the keys, and ToDictionary throws if
                        // two rows share one.
                        _paperTypesComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _paperTypesComboItems;
            }
        }

        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        // Built the same way as the paper types: non-deleted rows, each labelled
                        // Code - Description.
                        _certificationsComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationsComboItems;
            }
        }

        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _declarationsComboItems;
            }
        }

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // Deleted units are left out, so a product that refers to one finds no
                        // matching key here.
                        _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (ProductStatusModel productStatusModel = new ProductStatusModel())
                    {
                        // Only non-deleted statuses appear; the dictionary is not reloaded when
                        // statuses change elsewhere.
                        _productStatusComboItems = productStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productStatusComboItems;
            }
        }

        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel businessUnitModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _businessUnitsComboItems;
            }
        }

        public Dictionary<int, string> ConaiCodificationsComboItems
        {
            get
            {
                if (_conaiCodificationsComboItems == null)
                {
                    using (ConaiCodificationModel conaiCodificationModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationsComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _conaiCodificationsComboItems;
            }
        }

        public Dictionary<int, string> VatsComboItems
        {
            get
            {
                if (_vatsComboItems == null)
                {
                    using (VatModel vatModel = new VatModel())
                    {
                        // Lists the non-deleted VATs, the same set DefaultVatId chooses from, so
                        // the default set in the constructor is among these keys when one exists.
                        _vatsComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vatsComboItems;
            }
        }

        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        // Deposit locations are cached for the life of the view model like the
                        // other lookups.
                        _depositLocationsComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositLocationsComboItems;
            }
        }

        public Dictionary<int, string> RecyclingCodesComboItems
        {
            get
            {
                if (_recyclingCodesComboItems == null)
                {
                    using (RecyclingCodeModel recyclingCodeModel = new RecyclingCodeModel())
                    {
                        // Last of the Code - Description lookups, built the same way.
                        _recyclingCodesComboItems = recyclingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _recyclingCodesComboItems;
            }
        }

        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                if (_catalogsProductEditViewModel == null)
                {
                    // A new product has no stored Id, so the property returns null until a save
                    // resets the field and IsNew is checked again.
                    if (!Model.Entity.IsNew)
                    {
                        // Built with the stored product's Id.
                        _catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);
                    }
                }
                return _catalogsProductEditViewModel;
            }
        }

        public bool IsPaperRoll
        {
            // The flag lives on Model, so its value depends on what the model computes there.
            get => Model.IsPaperRoll;
            set
            {
                Model.IsPaperRoll = value;
                NotifyPropertyChanged("IsPaperRoll");
            }
        }

        public bool IsColorOrPaint
        {
            // Like IsPaperRoll, this reads and writes Model directly and raises the change itself.
            get => Model.IsColorOrPaint;
            set
            {
                Model.IsColorOrPaint = value;
                NotifyPropertyChanged("IsColorOrPaint");
            }
        }

        public bool AreClicheFieldsVisible
        {
            get => Model.AreClicheFieldsVisible;
            set
            {
                // Visibility of the cliché fields is stored on Model.
                Model.AreClicheFieldsVisible = value;
                NotifyPropertyChanged("AreClicheFieldsVisible");
            }
        }

        public int? SelectedPaperTypeId
        {
            get => Model.SelectedPaperTypeId;
            set
            {
                Model.SelectedPaperTypeId = value;
                // IsPaperRoll is raised again after a paper type change so bindings re-read it
                // from the model.
                NotifyPropertyChanged("SelectedPaperTypeId");
                NotifyPropertyChanged("IsPaperRoll");
            }
        }

        public int ProductGroupId
        {
            get => Model.ProductGroupId;
            set
            {
                // After the group changes, every property that may depend on it in Model is raised
                // again so bound controls re-read category, paper type and the visibility flags.
                Model.ProductGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged("ProductCategoryId");
                NotifyPropertyChanged("SelectedPaperTypeId");
                NotifyPropertyChanged("IsPaperRoll");
                NotifyPropertyChanged("IsColorOrPaint");
                NotifyPropertyChanged("AreClicheFieldsVisible");
                // The cached list was built with the old group id. Clearing it and raising its
                // name makes the binding call the getter, which builds a new list with the new
                // group.
                _productDepositAlarmStocksInnerEditableListViewModel = null;
                NotifyPropertyChanged("ProductDepositAlarmStocksInnerEditableListViewModel");
            }
        }

        public int? ProductCategoryId
        {
            // Unlike ProductGroupId, this reads and writes Model.Entity directly.
            get => Model.Entity.ProductCategoryId;
            set
            {
                Model.Entity.ProductCategoryId = value;
                // Clearing removes every filter on the group list, so the cutter and cliché
                // exclusion and the link filter are added again along with the not-deleted and
                // category conditions.
                ProductGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                // Sets the not-deleted condition on the group rows.
                ProductGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                int cutterTypeId = ProductGroupProductTypes.Cutter;
                int clicheTypeId = ProductGroupProductTypes.Cliche;
                ProductGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (x.Material.ProductTypeId != cutterTypeId) && (x.Material.ProductTypeId != clicheTypeId));
                Expression<Func<ProductGroup, bool>> lambda1 = x => ProductCategoryId == null && ProductCategoryId == 0;
                // Same link-table rule as in the ProductGroupsSearchListViewModel getter, read
                // here through that property instead of the field.
                Expression<Func<ProductGroup, bool>> lambda2 = x => ProductGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == ProductCategoryId && !y.IsDeleted) ? ProductGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == ProductCategoryId && y.ProductGroupId == x.Id && !y.IsDeleted) : true;
                ProductGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(lambda1.Or(lambda2));
                // IsNullOrZero treats both null and 0 as no category; only a real category adds
                // the next condition.
                if (!Model.Entity.ProductCategoryId.IsNullOrZero())
                {
                    // The expression captures Model.Entity, so it compares against the category
                    // held at query time. For example, with category 5 a group must have
                    // ProductCategoryId 5 and also pass the link rule.
                    ProductGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCategoryId == Model.Entity.ProductCategoryId);
                }
            }
        }

        public int DefaultVatId
        {
            get
            {
                // Each read opens its own context on the selected connection string and disposes
                // it afterwards; the result is not cached.
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstOrDefault over int ids gives 0 when no VAT is marked default. If
                    // several are marked, no ordering decides which one is returned.
                    return db.Vats.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        public TableModel TableModel
        {
            get
            {
                if (_tableModel == null)
                {
                    // The as cast gives null when Model.Table is not a Table; the TableFields
                    // include is passed along for loading.
                    _tableModel = new TableModel(Model.Table as Table, DbContext, new List<string>() { "TableFields" });
                }
                return _tableModel;
            }
        }

        public ProductAddViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel, ProductModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Runs for every instance and sets VatId from a fresh DefaultVatId query, which gives
            // 0 when no default exists.
            Model.Entity.VatId = DefaultVatId;
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is the failure signal that leads to the error message
            // below.
            Product savedProduct = Model.Save(DbContext);
            if (savedProduct != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Running the source list's filter again lets it show the saved product.
                    SourceEditableListViewModel.Filter();
                }

                // Clearing the cache lets the next read check IsNew and the Id again after the
                // save.
                _catalogsProductEditViewModel = null;
                NotifyPropertyChanged("CatalogsProductEditViewModel");

                // The message is queued on the window through its Dispatcher, so the call runs on
                // the window's thread.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                return true;
            }
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });

            return false;
        }

        public override async Task OnValidationTickElapsed()
        {
            // CustomizedCode receives the model and whether the save command can currently run,
            // before the base tick runs its own work.
            CustomizedCode.OnProductChange(Model, SaveAsyncCommand.CanExecute(Model));
            
            await base.OnValidationTickElapsed();
        }

        #region IDisposable Support
        /// <summary>
        /// Keeps the disposal steps from running twice.
        /// </summary>
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The timer is stopped first so no validation tick runs while the lists are
                    // being released.
                    ValidatorTimer.Stop();
                    // Only these two search lists are disposed here; reading the properties builds
                    // them if they were never read.
                    ProductGroupsSearchListViewModel.Dispose();
                    QualitiesDynaSearchListViewModel.Dispose();
                }

                disposedValue = true;
                // The base class is disposed once, inside the same guard.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
