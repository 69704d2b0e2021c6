using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.QualitiesView;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Windows.Controls;
using System.ComponentModel;
using ERP.Database;
using ERP.Core.ViewModels.AniloxTypes;
using ERP.Core.Components;
using LinqKit;
using System.Data.Entity;
using ERP.Domain.Components;
using ERP.Core.UserControls.Products;
using ERP.Core.Interfaces;
using System.Linq.Expressions;
using ERP.Domain.Helpers;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.ProductSupplierReferences;
using ERP.Core.ViewModels.ProductCustomerReferences;
using ERP.Core.ViewModels.MachineReadings;
using ERP.Core.ViewModels.ProductDepositAlarmStocks;
using ERP.Core.ViewModels.ProductCostCenters;
using ERP.Core.ViewModels.ColorRecipes;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The product edit view model.
    /// </summary>
    public class ProductEditViewModel : BaseEditViewModel<ProductModel, Product>
    {
        #region Fields

        /// <summary>
        /// The _window actions.
        /// </summary>
        private UserControl _windowActions;

        /// <summary>
        /// The _open product stock command.
        /// </summary>
        private DelegateCommand _openProductStockCommand;

        /// <summary>
        /// The _show inbound product transaction rows recap command.
        /// </summary>
        private DelegateCommand _showInboundProductTransactionRowsRecapCommand;

        /// <summary>
        /// The _show boms recap command.
        /// </summary>
        private DelegateCommand _showBomsRecapCommand;

        /// <summary>
        /// The _product groups search list view model.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;

        /// <summary>
        /// The _product categories search list view model.
        /// </summary>
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

        /// <summary>
        /// The _qualities search list view model.
        /// </summary>
        private QualitiesDynaSearchListViewModel _qualitiesDynaSearchListViewModel;

        /// <summary>
        /// The _anilox types search list view model.
        /// </summary>
        private AniloxTypesSearchListViewModel _aniloxTypesSearchListViewModel;

        private CustomersSearchListViewModel _invoiceCustomersSearchList;

        private ProductSupplierReferencesInnerEditableListViewModel _ProductSupplierReferencesInnerEditableListViewModel;

        private ProductCustomerReferencesInnerEditableListViewModel _ProductCustomerReferencesInnerEditableListViewModel;

        private MachineReadingsInnerEditableListViewModel _machineReadingsInnerEditableListViewModel;

        private ProductDepositAlarmStocksInnerEditableListViewModel _productDepositAlarmStocksInnerEditableListViewModel;

        private ProductCostCentersInnerEditableListViewModel _productCostCentersInnerEditableListViewModel;

        private ColorRecipesInnerEditableListViewModel _colorRecipesInnerEditableListViewModel;

        /// <summary>
        /// The _requirement management combo items.
        /// </summary>
        Dictionary<int, string> _requirementManagementComboItems;

        /// <summary>
        /// The _paper types combo items.
        /// </summary>
        Dictionary<int, string> _paperTypesComboItems;

        /// <summary>
        /// The _certifications combo items.
        /// </summary>
        Dictionary<int, string> _certificationsComboItems;

        /// <summary>
        /// The _declarations combo items.
        /// </summary>
        Dictionary<int, string> _declarationsComboItems;

        /// <summary>
        /// The _measure units combo items.
        /// </summary>
        Dictionary<int, string> _measureUnitsComboItems;

        /// <summary>
        /// The _product status combo items.
        /// </summary>
        Dictionary<int, string> _productStatusComboItems;

        /// <summary>
        /// The _business units combo items.
        /// </summary>
        Dictionary<int, string> _businessUnitsComboItems;

        /// <summary>
        /// The _conai codifications combo items.
        /// </summary>
        Dictionary<int, string> _conaiCodificationsComboItems;

        /// <summary>
        /// The _vats combo items.
        /// </summary>
        Dictionary<int, string> _vatsComboItems;

        /// <summary>
        /// The _deposit locations combo items.
        /// </summary>
        Dictionary<int, string> _depositLocationsComboItems;

        /// <summary>
        /// The _recycling codes combo items.
        /// </summary>
        Dictionary<int, string> _recyclingCodesComboItems;

        /// <summary>
        /// The _catalogs product edit view model.
        /// </summary>
        private CatalogsProductEditViewModel _catalogsProductEditViewModel;

        public bool HasSaved = false;

        /// <summary>
        /// The _table model.
        /// </summary>
        private TableModel _tableModel;
        #endregion
        public override UserControl WindowActions
        {
            get => _windowActions ??= new ProductsWindowActions();
            set
            {
                base.WindowActions = value;
            }
        }
        public DelegateCommand OpenProductStockCommand => _openProductStockCommand ??= new DelegateCommand((param) =>
        {
            OpenProductStock();
        });

        /// <summary>
        /// Gets the show inbound product transaction rows recap command.
        /// </summary>
        /// <value>
        /// The show inbound product transaction rows recap command.
        /// </value>
        public DelegateCommand ShowInboundProductTransactionRowsRecapCommand => _showInboundProductTransactionRowsRecapCommand ??= new DelegateCommand((param) =>
        {
            this.ShowInboundProductTransactionRowsRecap(param);
        }, (param) =>
        {
            return this.CanShowInboundProductTransactionRowsRecap(param);
        });

        /// <summary>
        /// Gets the show boms recap command.
        /// </summary>
        /// <value>
        /// The show boms recap command.
        /// </value>
        public DelegateCommand ShowBomsRecapCommand => _showBomsRecapCommand ??= new DelegateCommand((param) =>
        {
            this.ShowBomsRecap(param);
        }, (param) =>
        {
            return this.CanShowBomsRecap(param);
        });

        /// <summary>
        /// Gets the product groups search list view model.
        /// </summary>
        /// <value>
        /// The product groups search list view model.
        /// </value>
        public virtual ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // The picker is created once, on first access, with the product's group id at
                    // that moment. Later group changes do not recreate it.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(this.Model.Entity.ProductGroupId, this.Window);

                    int cutterTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
                    int clicheTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;

                    // Cutter and cliche product groups are always left out of this picker, before
                    // any category filter applies. The two type ids are copied into locals so the
                    // expression captures plain ints instead of member accesses.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId != cutterTypeId && x.Material.ProductTypeId != clicheTypeId);

                    // Filter by the selected product category, if any
                    Expression<Func<ProductGroup, bool>> expression1, defaultExpression;
                    defaultExpression = x => this.ProductCategoryId == null && this.ProductCategoryId == 0;
                    // When the selected category has at least one live link in
                    // ProductGroupsProductCategories, only groups linked to that category pass.
                    // When it has no live links, every group passes. The expression reads
                    // this.ProductCategoryId each time the query runs, so a new selection takes
                    // effect on the next load without rebuilding the list.
                    expression1 = x => _productGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == this.ProductCategoryId && !y.IsDeleted)
                        ? _productGroupsSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductCategoryId == this.ProductCategoryId && y.ProductGroupId == x.Id && !y.IsDeleted)
                        : true;

                    // The category rule is ORed with defaultExpression and added to
                    // DefaultWhereExpressions. It is therefore ANDed with the cutter and cliche
                    // exclusion above.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(PredicateBuilder.Or(defaultExpression, expression1));
                }

                return _productGroupsSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the product categories search list view model.
        /// </summary>
        /// <value>
        /// The product categories search list view model.
        /// </value>
        public virtual ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // A missing category id is passed as 0.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(this.Model.Entity.ProductCategoryId ?? 0, this.Window);

                    // EL CASO DEL E 2290: Solo cargar categorías de producto que estén relacionadas con el familia del producto seleccionada
                    Expression<Func<ProductCategory, bool>> expression, expression1;
                    expression = x => this.ProductGroupId == null && this.ProductGroupId == 0;
                    // This mirrors the group picker. If the current group has live links to
                    // categories, only those categories are listed. If it has none, all categories
                    // are listed. The value of this.ProductGroupId is read when the query
                    // executes.
                    expression1 = x => _productCategoriesSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductGroupId == this.ProductGroupId && !y.IsDeleted)
                        ? _productCategoriesSearchListViewModel.DbContext.ProductGroupsProductCategories.Any(y => y.ProductGroupId == this.ProductGroupId && y.ProductCategoryId == x.Id && !y.IsDeleted)
                        : true;
                    // ORed with the expression above and added to the picker's default filters.
                    _productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(PredicateBuilder.Or(expression, expression1));
                }

                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the qualities search list view model.
        /// </summary>
        /// <value>
        /// The qualities search list view model.
        /// </value>
        public virtual QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get
            {
                if (_qualitiesDynaSearchListViewModel == null)
                {
                    // A null QualityId is passed as 0.
                    _qualitiesDynaSearchListViewModel = new QualitiesDynaSearchListViewModel(this.Model.Entity.QualityId.GetValueOrDefault(), this.Window);
                    // No need to enable adding new qualities, because they are already loaded on the database.
                    _qualitiesDynaSearchListViewModel.CanAddPermission = false;
                }

                return _qualitiesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the anilox types search list view model.
        /// </summary>
        /// <value>
        /// The anilox types search list view model.
        /// </value>
        public virtual AniloxTypesSearchListViewModel AniloxTypesSearchListViewModel
        {
            get
            {
                if (this._aniloxTypesSearchListViewModel == null)
                {
                    this._aniloxTypesSearchListViewModel = new AniloxTypesSearchListViewModel(this.Window);
                }

                return _aniloxTypesSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the invoice customers search list.
        /// </summary>
        /// <value>
        /// The invoice customers search list.
        /// </value>
        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (this._invoiceCustomersSearchList == null)
                {
                    // A null InvoiceCustomerId is passed as 0.
                    this._invoiceCustomersSearchList = new CustomersSearchListViewModel(this.Model.Entity.InvoiceCustomerId.GetValueOrDefault(), this.Window);
                }

                return _invoiceCustomersSearchList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is tray assembly.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is tray assembly; otherwise, <c>false</c>.
        /// </value>
        public bool IsTrayAssembly
        {
            get { return TrayAssemblyHelper.IsTrayAssembly; }
        }

        /// <summary>
        /// Gets the product supplier references inner editable list view model.
        /// </summary>
        /// <value>
        /// The product supplier references inner editable list view model.
        /// </value>
        public ProductSupplierReferencesInnerEditableListViewModel ProductSupplierReferencesInnerEditableListViewModel
        {
            get
            {
                if(this._ProductSupplierReferencesInnerEditableListViewModel == null)
                {
                    // The sub-list wraps the entity's own ProductSupplierReferences collection and
                    // shares this view model's DbContext. Edits made there are therefore part of
                    // the same context that Save uses. The constructor eager-loads this
                    // navigation.
                    this._ProductSupplierReferencesInnerEditableListViewModel = new ProductSupplierReferencesInnerEditableListViewModel(this.Model.Entity.ProductSupplierReferences, DbContext);
                }

                return this._ProductSupplierReferencesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the product customer references inner editable list view model.
        /// </summary>
        /// <value>
        /// The product customer references inner editable list view model.
        /// </value>
        public ProductCustomerReferencesInnerEditableListViewModel ProductCustomerReferencesInnerEditableListViewModel
        {
            get
            {
                if (this._ProductCustomerReferencesInnerEditableListViewModel == null)
                {
                    // Same pattern as the supplier references: the entity's collection plus the
                    // shared DbContext.
                    this._ProductCustomerReferencesInnerEditableListViewModel = new ProductCustomerReferencesInnerEditableListViewModel(this.Model.Entity.ProductCustomerReferences, DbContext);
                }

                return this._ProductCustomerReferencesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the machine readings inner editable list view model.
        /// </summary>
        /// <value>
        /// The machine readings inner editable list view model.
        /// </value>
        public MachineReadingsInnerEditableListViewModel MachineReadingsInnerEditableListViewModel
        {
            get
            {
                if (this._machineReadingsInnerEditableListViewModel == null)
                {
                    // Same pattern: the entity's MachineReadings collection plus the shared
                    // DbContext.
                    this._machineReadingsInnerEditableListViewModel = new MachineReadingsInnerEditableListViewModel(this.Model.Entity.MachineReadings, DbContext);
                }

                return this._machineReadingsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the product deposit alarm stocks inner editable list view model.
        /// </summary>
        /// <value>
        /// The product deposit alarm stocks inner editable list view model.
        /// </value>
        public ProductDepositAlarmStocksInnerEditableListViewModel ProductDepositAlarmStocksInnerEditableListViewModel
        {
            get
            {
                if (this._productDepositAlarmStocksInnerEditableListViewModel == null)
                {
                    // The current ProductGroupId is captured when this list is built. The
                    // ProductGroupId setter clears the field so that the next access rebuilds the
                    // list with the new group.
                    this._productDepositAlarmStocksInnerEditableListViewModel = new ProductDepositAlarmStocksInnerEditableListViewModel(this.Model.Entity.ProductDepositAlarmStocks, DbContext, this.ProductGroupId);
                }

                return this._productDepositAlarmStocksInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the product cost centers inner editable list view model.
        /// </summary>
        /// <value>
        /// The product cost centers inner editable list view model.
        /// </value>
        public ProductCostCentersInnerEditableListViewModel ProductCostCentersInnerEditableListViewModel
        {
            get
            {
                if (this._productCostCentersInnerEditableListViewModel == null)
                {
                    // Also receives the whole Model, not only the collection.
                    this._productCostCentersInnerEditableListViewModel = new ProductCostCentersInnerEditableListViewModel(this.Model, this.Model.Entity.ProductCostCenters, DbContext);
                }

                return this._productCostCentersInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the color recipes inner editable list view model.
        /// </summary>
        /// <value>
        /// The color recipes inner editable list view model.
        /// </value>
        public ColorRecipesInnerEditableListViewModel ColorRecipesInnerEditableListViewModel
        {
            get
            {
                if (this._colorRecipesInnerEditableListViewModel == null)
                {
                    // Also receives the whole Model, not only the collection.
                    this._colorRecipesInnerEditableListViewModel = new ColorRecipesInnerEditableListViewModel(this.Model, this.Model.Entity.ColorRecipes, DbContext);
                }

                return this._colorRecipesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the requirement management combo items.
        /// </summary>
        /// <value>
        /// The requirement management combo items.
        /// </value>
        public Dictionary<int, string> RequirementManagementComboItems
        {
            get
            {
                if (_requirementManagementComboItems == null)
                {
                    // The combo lists are loaded once, on first access, through a short-lived
                    // model that is disposed right after. Only rows that are not soft-deleted are
                    // kept. ToDictionary throws if two rows share an Id.
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items whose parent ComboBox has the description
                        // "RequirementManagements" are kept. Each text is taken from the localized
                        // resource NameResourceKey, with Name passed as the second argument.
                        _requirementManagementComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "RequirementManagements", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                  }
                return _requirementManagementComboItems;
            }
        }

        /// <summary>
        /// Gets the paper types combo items.
        /// </summary>
        /// <value>
        /// The paper types combo items.
        /// </value>
        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (var billToClientModel = new PaperTypeModel())
                    {
                        // Display text is "Code - Description", for example Code "A1" and
                        // Description "Kraft" become "A1 - Kraft". The same format is used by the
                        // combo lists below.
                        _paperTypesComboItems = billToClientModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypesComboItems;
            }
        }

        /// <summary>
        /// Gets the certifications combo items.
        /// </summary>
        /// <value>
        /// The certifications combo items.
        /// </value>
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    using (var billToClientModel = new CertificationModel())
                    {
                        _certificationsComboItems = billToClientModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _certificationsComboItems;
            }
        }

        /// <summary>
        /// Gets the declarations combo items.
        /// </summary>
        /// <value>
        /// The declarations combo items.
        /// </value>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (var currencyModel = new DeclarationModel())
                    {
                        _declarationsComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// Gets the measure units combo items.
        /// </summary>
        /// <value>
        /// The measure units combo items.
        /// </value>
        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using (var businessNameModel = new MeasureUnitModel())
                    {
                        _measureUnitsComboItems = businessNameModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _measureUnitsComboItems;
            }
        }

        /// <summary>
        /// Gets the product status combo items.
        /// </summary>
        /// <value>
        /// The product status combo items.
        /// </value>
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (var savingTypeModel = new ProductStatusModel())
                    {
                        _productStatusComboItems = savingTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productStatusComboItems;
            }
        }

        /// <summary>
        /// Gets the business units combo items.
        /// </summary>
        /// <value>
        /// The business units combo items.
        /// </value>
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        /// <summary>
        /// Gets the conai codifications combo items.
        /// </summary>
        /// <value>
        /// The conai codifications combo items.
        /// </value>
        public Dictionary<int, string> ConaiCodificationsComboItems
        {
            get
            {
                if (_conaiCodificationsComboItems == null)
                {
                    using (var conaiCodificationModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationsComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _conaiCodificationsComboItems;
            }
        }

        /// <summary>
        /// Gets the vats combo items.
        /// </summary>
        /// <value>
        /// The vats combo items.
        /// </value>
        public Dictionary<int, string> VatsComboItems
        {
            get
            {
                if (_vatsComboItems == null)
                {
                    using (var vatModel = new VatModel())
                    {
                        _vatsComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vatsComboItems;
            }
        }

        /// <summary>
        /// Gets the deposit locations combo items.
        /// </summary>
        /// <value>
        /// The deposit locations combo items.
        /// </value>
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using (var depositLocationModel = new DepositLocationModel())
                    {
                        _depositLocationsComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositLocationsComboItems;
            }
        }

        /// <summary>
        /// Gets the recycling codes combo items.
        /// </summary>
        /// <value>
        /// The recycling codes combo items.
        /// </value>
        public Dictionary<int, string> RecyclingCodesComboItems
        {
            get
            {
                if (_recyclingCodesComboItems == null)
                {
                    using (var recyclingCodeModel = new RecyclingCodeModel())
                    {
                        _recyclingCodesComboItems = recyclingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _recyclingCodesComboItems;
            }
        }

        /// <summary>
        /// Gets the catalogs product edit view model.
        /// </summary>
        /// <value>
        /// The catalogs product edit view model.
        /// </value>
        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                if (_catalogsProductEditViewModel == null)
                {
                    // Built from the entity Id at first access. It is not rebuilt if the Id
                    // changes later, for example after the first save of a new product.
                    _catalogsProductEditViewModel = new CatalogsProductEditViewModel(this.Model.Entity.Id);
                }
                return _catalogsProductEditViewModel;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is paper roll.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is paper roll; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaperRoll
        {
            get { return this.Model.IsPaperRoll; }
            set
            {
                this.Model.IsPaperRoll = value;

                // Only the flag on Model changes here. Anything derived from it must be notified
                // by Model itself.
                NotifyPropertyChanged("IsPaperRoll");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is color or paint.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is color or paint; otherwise, <c>false</c>.
        /// </value>
        public bool IsColorOrPaint
        {
            get { return this.Model.IsColorOrPaint; }
            set
            {
                this.Model.IsColorOrPaint = value;

                NotifyPropertyChanged("IsColorOrPaint");
            }
        }

        /// <summary>
        /// Gets or sets the selected paper type id.
        /// </summary>
        /// <value>
        /// The selected paper type id.
        /// </value>
        public int? SelectedPaperTypeId
        {
            get { return this.Model.SelectedPaperTypeId; }
            set
            {
                this.Model.SelectedPaperTypeId = value;

                NotifyPropertyChanged("SelectedPaperTypeId");
                // IsPaperRoll is also raised because the view reads it from Model, and the paper
                // type can change its value.
                NotifyPropertyChanged("IsPaperRoll");
            }
        }

        /// <summary>
        /// Gets or sets the product group id.
        /// </summary>
        /// <value>
        /// The product group id.
        /// </value>
        public int ProductGroupId
        {
            get
            {
                return Model.ProductGroupId;
            }
            set
            {
                // Changing the group can change the paper type, paper roll and color/paint flags,
                // the allowed categories and whether the code can be edited. All of them are
                // re-raised so that bindings re-read them.
                Model.ProductGroupId = value;

                NotifyPropertyChanged("SelectedPaperTypeId");
                NotifyPropertyChanged("IsPaperRoll");

                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged("ProductCategoryId");
                NotifyPropertyChanged("IsColorOrPaint");

                // This notification is raised on Model, not on this view model, because the view
                // binds ProductCodeCanBeModified through Model.
                this.Model.NotifyPropertyChanged("ProductCodeCanBeModified");

                // The alarm-stock list captured the previous group id when it was built. Clearing
                // it forces the getter to build a new one for the new group.
                this._productDepositAlarmStocksInnerEditableListViewModel = null;
                NotifyPropertyChanged("ProductDepositAlarmStocksInnerEditableListViewModel");
            }
        }

        /// <summary>
        /// Gets or sets the product category id.
        /// </summary>
        /// <value>
        /// The product category id.
        /// </value>
        public int? ProductCategoryId
        {
            get { return this.Model.Entity.ProductCategoryId; }
            set
            {
                // Writes straight to the entity and raises no notification.
                this.Model.Entity.ProductCategoryId = value;
            }
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        /// <value>
        /// The table model.
        /// </value>
        public TableModel TableModel
        {
            get
            {
                if (_tableModel == null)
                {
                    // Model.Table is passed through an "as Table" cast, so a value of another type
                    // arrives as null. "TableFields" is named for loading.
                    _tableModel = new TableModel(Model.Table as Table, DbContext, new List<string>() { "TableFields" });
                }
                return _tableModel;
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductEditViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model.</param>
        /// <param name="productId">The product id.</param>
        public ProductEditViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel, int productId) : base(editableListViewModel, productId)
        {
            // The include paths load the group's Material and every related collection that the
            // inner editable lists wrap. The lists can then work on loaded data in the same
            // DbContext.
            Model = new ProductModel(productId, this.DbContext, new List<string>() { "ProductGroup.Material", "ProductCustomerReferences", "ProductSupplierReferences", "MachineReadings", "ProductDepositAlarmStocks", "ProductCostCenters", "ColorRecipes" });
            // Runs after Model is assigned, because the lazy getters and the base initialization
            // read Model.Entity.
            InitializeViewModel();
        }

        #endregion
        #region Methods
        public bool CanShowBomsRecap(object param)
        {
            // The command is enabled only when the product has at least one BOM recap row.
            return this.Model.BomsRecapModels.Any();
        }
        public void ShowBomsRecap(object param)
        {
            var window = new Child(new UserControls.ProductBomsRecap.ProductBomsRecapView()
            {
                DataContext = new ViewModels.ProductBomsRecap.ProductBomsRecapViewModel(this.Model.BomsRecapModels)
            })
            { ShowMaxRestoreButton = false, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Normal };
            // The recap window has a fixed size of 800 by 800.
            window.SetStaticDimensions(800, 800);
            WindowsManager.OpenWindow(window, "Products.ProductBomsRecap.Title.Label");
        }
        public bool CanShowInboundProductTransactionRowsRecap(object param)
        {
            // The command is enabled only when there are inbound transaction rows to show.
            return this.Model.InboundProductTransactionRowsRecapModels.Any();
        }
        public void ShowInboundProductTransactionRowsRecap(object param)
        {
            var window = new Child(new UserControls.ProductInboundProductTransactionRowsRecap.ProductInboundProductTransactionRowsRecapView()
            {
                DataContext = new ViewModels.ProductInboundProductTransactionRowsRecap.ProductInboundProductTransactionRowsRecapViewModel(this.Model)
            })
            { ShowMaxRestoreButton = false, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Normal };
            window.SetStaticDimensions(900, 800);

            // When the recap window closes, the stock totals on Model are reset so they are
            // recomputed.
            WindowsManager.OpenWindow(window, "Products.InboundProductTransactionRowsRecap.Title.Label", () =>
            {
                this.RefreshProductAdministrativeStock();
            });
        }
        /// <summary>
        /// Refreshes the product administrative stock.
        /// </summary>
        public void RefreshProductAdministrativeStock()
        {
            // All four stock totals are set to zero, and CanEditDimensions is raised because it
            // depends on them.
            Model.InternalDepositsStock = 0;
            Model.ExternDepositsStock = 0;
            Model.QualityDepositsStock = 0;
            Model.AdministrativeStock = 0;
            Model.NotifyPropertyChanged("CanEditDimensions");
        }
        /// <summary>
        /// Saves this instance.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            try
            {
                var rebuildBomStructure = false;
                var stereoInksEdited = false;

                // Both checks compare the current state against the DbContext. They must run
                // before Save, because after saving nothing is pending and they would report no
                // change.
                if (this.Model.ToolModel != null)
                    rebuildBomStructure = this.Model.ToolModel.IsEdited(this.DbContext);

                if (this.Model.StereoDefinitionModel != null)
                {
                    stereoInksEdited = this.Model.StereoDefinitionModel.AreInksEdited(this.DbContext);
                }

                // The previous status is read through a separate context on the selected
                // connection string, so it reflects the database and not the pending edits held in
                // DbContext. If both a tool and a stereo definition exist, the stereo definition's
                // status wins because it is assigned last. If neither row exists yet, the value
                // stays null.
                var oldSystemStatusId = default(int?);
                if (this.Model.ToolModel != null || this.Model.StereoDefinitionModel != null)
                {
                    using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var toolInitial = erpContext.Tools.FirstOrDefault(x => x.ProductId == this.Model.Entity.Id);
                        var stereoDefintionInitial = erpContext.StereoDefinitions.FirstOrDefault(x => x.ProductId == this.Model.Entity.Id);

                        if (toolInitial != null)
                            oldSystemStatusId = toolInitial.SystemStatusId;

                        if (stereoDefintionInitial != null)
                            oldSystemStatusId = stereoDefintionInitial.SystemStatusId;
                    }
                }

                // Save runs between the two status reads. The comparison below sets the status
                // stored before the save against the one on the models after it.
                var product = this.Model.Save(DbContext);

                // This block runs only when a tool or stereo definition exists, its current status
                // id is neither null nor 0, and that id differs from the stored one. The tool's
                // status takes precedence over the stereo definition's. For example, a stored
                // status of 3 and a current status of 5 enters the block, while 5 and 5 does not.
                // A new tool with a null stored status and status 5 also enters.
                if ((this.Model.ToolModel != null || this.Model.StereoDefinitionModel != null) && (!(this.Model.ToolModel?.Entity.SystemStatusId ?? this.Model.StereoDefinitionModel?.Entity.SystemStatusId).IsNullOrZero()) && oldSystemStatusId != (this.Model.ToolModel?.Entity.SystemStatusId ?? this.Model.StereoDefinitionModel?.Entity.SystemStatusId))
                {
                    // Despite its name, this loads the status row for the current (new) status id.
                    // First throws if no row has that id.
                    var currentSystemStatusId = this.Model.ToolModel?.Entity.SystemStatusId ?? this.Model.StereoDefinitionModel?.Entity.SystemStatusId;
                    var oldSystemStatus = this.DbContext.SystemStatus.AsNoTracking().First(x => x.Id == currentSystemStatusId);
                    if (oldSystemStatus.ShouldNotify)
                    {
                        // A notification is sent only when that status has ShouldNotify set.
                        ProductModel.SendNotificationOnSystemStatusChange(this.Model.Entity.Id, (this.Model.ToolModel?.Entity.SystemStatusId ?? this.Model.StereoDefinitionModel?.Entity.SystemStatusId).Value, this.DbContext);
                    }

                    // BOM statuses are updated from the new system status, with the previous
                    // status id passed along. This happens whether or not notification is enabled.
                    ProductModel._updateBomStatusFromSystemStatus(this.Model.Entity.Id, (this.Model.ToolModel?.Entity.SystemStatusId ?? this.Model.StereoDefinitionModel?.Entity.SystemStatusId).Value, this.DbContext, true, false, oldSystemStatusId);

                    // The warning appears only if the new status maps to a BOM status and the tool
                    // or stereo definition has open orders. It is informational: the dialog uses
                    // the affirmative style only, and its answer is not read.
                    if (!oldSystemStatus.BomStatusId.IsNullOrZero() && ProductModel.ToolOrStereoHaveOpenOrders(this.Model.Entity.Id))
                    {
                        var mySettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Default.Messages.Warning.Label"), App.Resources.GetByKey("Default.Messages.ProductOrToolHasOrders.Label"), MessageDialogStyle.Affirmative, mySettings);
                    }

                    // The email window is offered only under this customization, and only for
                    // statuses with ShouldNotify. The body is formatted with the status Code and
                    // Description.
                    if (CustomizedCode.IsFentenia() && oldSystemStatus.ShouldNotify)
                    {
                        using (var emailModel = new EmailModel())
                        {
                            emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                            emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), oldSystemStatus.Code, oldSystemStatus.Description);
                            emailModel.PdfTemplateName = string.Empty;
                            emailModel.FromEntityName = "Product";
                            emailModel.FromTableRecordId = this.Model.Entity.Id;

                            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), this.Window, Core.Properties.Resources.Emails_EmailSend_Title_Label);
                        }
                    }
                    oldSystemStatus = null;
                }

                // A null return from Save is treated as a failed save.
                if (product != null)
                {
                    // Set before the follow-up dialogs so that callers can tell a save happened
                    // even if those dialogs are dismissed.
                    HasSaved = true;

                    // Actualizamos la fila de la tabla paginada
                    if (SourceEditableListViewModel != null)
                        SourceEditableListViewModel.Filter();

                    // The BOM rebuild prompt is skipped under the two customizations named here.
                    // Otherwise it opens only when the tool or stereo inks changed before the save
                    // and Model asks for it.
                    if (!ERP.Core.Components.CustomizedCode.IsDORDANIA() && !ERP.Core.Components.CustomizedCode.IsZaldaren() && (stereoInksEdited || rebuildBomStructure) && this.Model.ShouldShowUpdateBomAfterSave)
                    {
                        var confirmDeleteDialog = new Child(new UserControls.Products.ConfirmProductStereoDefinitionInks(this.Model.Entity.Id));
                        (confirmDeleteDialog.DataContext as BaseViewModel).Window = confirmDeleteDialog;
                        confirmDeleteDialog.ShowMaxRestoreButton = false;
                        confirmDeleteDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        confirmDeleteDialog.WindowState = WindowState.Normal;
                        confirmDeleteDialog.SetStaticDimensions(900, 800);

                        WindowsManager.OpenWindow(confirmDeleteDialog, "Entities.Bom.Properties.Changed");
                    }

                    // Snackbar messages are queued through the window's dispatcher so that they
                    // run on the UI thread after the awaited dialog above.
                    this.Window.Dispatcher.Invoke(() =>
                    {
                        this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                    });

                    return true;
                }
                else
                {
                    this.Window.Dispatcher.Invoke(() =>
                    {
                        this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                    });
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Determines whether this instance can delete.
        /// </summary>
        /// <returns><c>true</c> if this instance can delete; otherwise, <c>false</c>.</returns>
        public override bool CanDelete()
        {
            return Model.CanDeleteProduct;
        }

        /// <summary>
        /// Called when [validation tick elapsed].
        /// </summary>
        /// <returns></returns>
        public async override Task OnValidationTickElapsed()
        {
            // The customization hook receives whether saving is currently allowed.
            // ShowInboundProductTransactionRowsRecapCommand is then refreshed because the recap
            // rows can change between ticks.
            CustomizedCode.OnProductChange(this.Model, SaveAsyncCommand.CanExecute(Model));

            this.ShowInboundProductTransactionRowsRecapCommand.RaiseCanExecuteChanged();

            await base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Opens the product stock.
        /// </summary>
        public void OpenProductStock()
        {
            using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (ProductWindowActionsViewModel.CanOpenProductStock(this.Model.Entity.Id))
                {
                    ProductWindowActionsViewModel.OpenProductStock(this.Model.Entity.Id);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can duplicate.
        /// </summary>
        /// <returns><c>true</c> if this instance can duplicate; otherwise, <c>false</c>.</returns>
        public override bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// Duplicates the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void Duplicate(ProductModel model)
        {
            // The copy is created through the current DbContext. ManageCode is then applied to the
            // new model before it is shown.
            ProductModel newProductModel = new ProductModel(this.Model.Duplicate(this.DbContext));
            newProductModel.ManageCode();

            // The copy opens in a maximized add window that is tied to the source list, so saving
            // it refreshes the list.
            WindowsManager.OpenWindow(
                new AddWindow(new ProductWithCatalogsAdd(this.SourceEditableListViewModel as ProductsEditableListViewModel, newProductModel), false)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Products.ProductAdd.Title.Label");
            
            // This editor closes once the add window for the copy has opened.
            this.Window.Close();
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// The disposed value.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Going through the properties disposes these pickers. If a picker was never
                    // opened, the getter first creates it.
                    this.ProductGroupsSearchListViewModel.Dispose();
                    QualitiesDynaSearchListViewModel.Dispose();
                    // Stop the validation timer
                    ValidatorTimer.Stop();
                }

                // The flag is set before base.Dispose runs, so a repeated Dispose call does
                // nothing.
                disposedValue = true;

                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
