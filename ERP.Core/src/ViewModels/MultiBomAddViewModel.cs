/*
 * Backs the window for adding a multi-part bill of materials. It builds the editable component and
 * assembly lists, the search pickers and the notes and attachments panels around one MultiBomModel
 * and its inner BomModel, and saves through that model. Combo-box lookup lists are read from the
 * database on first access and then cached for the life of the view model. The constructor calls
 * InitializeProperties, which must run Model.InitializeBomModel before any step that reads
 * Model.BomModel. A validation tick refreshes command availability, ordering is enabled only for a
 * saved record whose customer is not a prospect, and Dispose releases the child view models it
 * created.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using SuppliersDynaSearchListViewModel = ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel;
using FefcoBoxesDynaSearchListViewModel = ERP.Core.ViewModels.FefcoBoxes.FefcoBoxesDynaSearchListViewModel;
using PalletTypesDynaSearchListViewModel = ERP.Core.ViewModels.PalletTypes.PalletTypesDynaSearchListViewModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents a MultiBomAddViewModel.
    /// </summary>
    public class MultiBomAddViewModel : BaseAddViewModel<MultiBomModel, MultiBom>
    {
        #region Command methods

        #region CreateOrder

        /// <summary>
        /// Gets or sets the CreateOrder Command.
        /// </summary>
        private DelegateCommand _createOrderCommand;

        /// <summary>
        /// Gets the CreateOrder.
        /// </summary>
        public DelegateCommand CreateOrderCommand
        {
            get
            {
                // The command is created on first read and then reused, so bindings and the
                // validation tick both raise CanExecuteChanged on the same instance.
                return _createOrderCommand ?? (_createOrderCommand = new DelegateCommand(
                            param =>
                            {
                                CreateOrder();
                            },
                            param =>
                            {
                                // CanCreateOrder queries the database, so every re-evaluation
                                // triggered by the validation tick costs one customer lookup.
                                return CanCreateOrder();
                            }));
            }
        }
        #endregion

        #endregion

        #region Combo Items

        #region CertificationComboItems

        /// <summary>
        /// Gets or sets the _certificationComboItems.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;

        /// <summary>
        /// Gets the Certification combo items.
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                // Built once, on first read. Later reads return the cached dictionary, so
                // certifications added or deleted while the window is open do not appear until a
                // new view model is created.
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        // Only rows not marked deleted are kept, each labelled as code, space,
                        // dash, space, description; for example Code "C1" with Description "Food"
                        // gives "C1 - Food".
                        _certificationComboItems = certificationModel.GetEntities(
                               x => !x.IsDeleted)
                            .Select(x => new
                            {
                                x.Id,
                                Value = x.Code + " - " + x.Description
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _certificationComboItems;
            }
        }
        #endregion

        #region DeclarationsComboItems

        /// <summary>
        /// Gets or sets the _declarationsComboItems.
        /// </summary>
        private Dictionary<int, string> _declarationsComboItems;

        /// <summary>
        /// Gets the Declaration combo items.
        /// </summary>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                // Uses the same lazy pattern as the certification list: loaded once, deleted rows
                // excluded, labels formed as "Code - Description".
                if (_declarationsComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(
                                x => !x.IsDeleted)
                            .Select(x => new
                            {
                                x.Id,
                                Value = x.Code + " - " + x.Description
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _declarationsComboItems;
            }
        }
        #endregion

        #region BomStatusComboItems

        /// <summary>
        /// Gets or sets the _bomStatusComboItems.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;

        /// <summary>
        /// Gets the BomStatus combo items.
        /// </summary>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                // Loaded once per view model with the same filter and label format as the other
                // lookup lists.
                if (_bomStatusComboItems == null)
                {
                    using (var bomStatusModel = new BomStatusModel())
                    {
                        _bomStatusComboItems = bomStatusModel.GetEntities(
                                x => !x.IsDeleted)
                            .Select(x => new
                            {
                                x.Id,
                                Value = x.Code + " - " + x.Description
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _bomStatusComboItems;
            }
        }
        #endregion

        #region WrappingTypesComboItems

        /// <summary>
        /// Gets or sets the _wrappingTypesComboItems.
        /// </summary>
        private Dictionary<int, string> _wrappingTypesComboItems;

        /// <summary>
        /// Gets the WrappingType combo items.
        /// </summary>
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (var wrappingTypeModel = new WrappingTypeModel())
                    {
                        // The label is built directly in ToDictionary without an intermediate
                        // projection, giving the same "Code - Description" form as the other
                        // lists.
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(
                                x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _wrappingTypesComboItems;
            }
        }
        #endregion

        #region StrappingTypesComboItems

        /// <summary>
        /// Gets or sets the _strappingTypesComboItems.
        /// </summary>
        private Dictionary<int, string> _strappingTypesComboItems;

        /// <summary>
        /// Gets the StrappingType combo items.
        /// </summary>
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                // Cached on first read like the wrapping types; deleted strapping types are left
                // out.
                if (_strappingTypesComboItems == null)
                {
                    using (var strappingTypeModel = new StrappingTypeModel())
                    {
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(
                                x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _strappingTypesComboItems;
            }
        }
        #endregion

        #region UserComboItems

        /// <summary>
        /// Gets or sets the _userComboItems.
        /// </summary>
        private Dictionary<int, string> _userComboItems;

        /// <summary>
        /// Gets the User combo items.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // The Role navigation is requested along with the users, but only Id and
                        // Username are kept. A null username becomes an empty label rather than a
                        // null value.
                        _userComboItems = userModel
                            .GetEntities(x => !x.isDeleted, new List<string> { "Role" })
                            .Select(x => new
                            {
                                x.Id,
                                Value = x.Username ?? ""
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        #endregion

        #region MachineComboItems

        /// <summary>
        /// Gets or sets the _machineComboItems.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;

        /// <summary>
        /// Gets the Machine combo items.
        /// </summary>
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    // The dictionary combines two sources: internal machines from three configured
                    // machine groups, followed by the subcontractor machines of the external
                    // group.
                    _machineComboItems = new Dictionary<int, string>();
                    using (var machineModel = new MachineModel())
                    {
                        // The group Ids come from application settings, so which machines appear
                        // depends on configuration. InitializeProperties reads the same three keys
                        // plus the external one.
                        int assemblerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");
                        int FlexofolderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlexoFolderGluer");
                        int folderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FolderGluer");

                        var machines = machineModel.GetEntities(
                            x => !x.IsDeleted &&
                                (x.MachineGroupId == assemblerGroupId || x.MachineGroupId == FlexofolderGluerGroupId || x.MachineGroupId == folderGluerGroupId)).ToList();
                        foreach (var machine in machines)
                        {
                            _machineComboItems.Add(machine.Id, machine.Code + " - " + machine.Description);
                        }
                    }

                    // Dictionary.Add throws on a repeated key, so a machine must not be returned
                    // by both queries. With four distinct group settings, each machine Id is added
                    // only once.
                    foreach (var machine in this.SubcontractorMachines)
                    {
                        _machineComboItems.Add(machine.Id, machine.Code + " - " + machine.Description);
                    }
                }

                return _machineComboItems;
            }
        }

        /// <summary>
        /// Gets or sets the _subcontractorMachines.
        /// </summary>
        private List<Machine> _subcontractorMachines;

        /// <summary>
        /// Gets the subcontractor machines.
        /// </summary>
        public List<Machine> SubcontractorMachines
        {
            get
            {
                // Cached after the first query. MachineComboItems reads this property, so the
                // external-group query runs at most once per view model, whichever property is
                // read first.
                if (_subcontractorMachines == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        int machineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");

                        _subcontractorMachines = machineModel.GetEntities(
                            x => !x.IsDeleted &&
                                (x.MachineGroupId == machineGroupId)).ToList();
                    }
                }

                return _subcontractorMachines;
            }
        }
        #endregion

        #region BomAssemblyType

        /// <summary>
        /// Gets or sets the _bomAssemblyType.
        /// </summary>
        private Dictionary<int, string> _bomAssemblyType;

        /// <summary>
        /// Gets the BomAssemblyType array.
        /// </summary>
        public Dictionary<int, string> BomAssemblyType
        {
            get
            {
                if (_bomAssemblyType == null)
                {
                    // Each enum member becomes one entry, keyed by its numeric value and labelled
                    // from the application resources.
                    _bomAssemblyType = new Dictionary<int, string>();

                    // Casting each boxed value to int relies on the enum having int as its
                    // underlying type.
                    foreach (int typeId in Enum.GetValues(typeof(MultiBomAssemblyType)))
                    {
                        // The resource key is the fixed prefix plus the member name; for a member
                        // named Sample, the key looked up would be
                        // "MultiBomAssemblyTypeEnum.Sample".
                        string value = App.Resources.GetByKey("MultiBomAssemblyTypeEnum." + Enum.GetName(typeof(MultiBomAssemblyType), typeId));
                        _bomAssemblyType.Add(typeId, value);
                    }
                }
                return _bomAssemblyType;
            }
        }

        #endregion

        #region BusinessUnitsComboItems

        /// <summary>
        /// Gets or sets the _businessUnitsComboItems.
        /// </summary>
        private Dictionary<int, string> _businessUnitsComboItems;

        /// <summary>
        /// Gets the BusinessUnit combo items.
        /// </summary>
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        // Loaded once, on first read, with deleted business units excluded and the
                        // usual "Code - Description" label.
                        _businessUnitsComboItems = businessUnitModel.GetEntities(
                               x => !x.IsDeleted)
                            .Select(x => new
                            {
                                x.Id,
                                Value = x.Code + " - " + x.Description
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        #endregion

        #endregion

        #region Entity properties

        /// <summary>
        /// Gets or sets the PalletTypeId property.
        /// </summary>
        public int? PalletTypeId
        {
            get
            {
                // The null-conditional on Model lets a binding read before the model exists get
                // null instead of throwing.
                return Model?.Entity.PalletTypeId;
            }

            set
            {
                // The id is stored first, whatever its value, so clearing the picker clears the
                // entity's pallet type.
                Model.Entity.PalletTypeId = value;

                // Only a non-empty id triggers the pallet lookup. Setting null or zero leaves the
                // overall width and length at their previous values.
                if (!value.IsNullOrZero())
                {
                    // Opens a separate, short-lived context on the selected connection string
                    // instead of using the view model's DbContext, and disposes it after the
                    // single lookup.
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var pallet = db.PalletTypes.Where(x => x.Id == value.Value).FirstOrDefault();
                        // Copies the pallet's dimensions into the entity's overall pallet size,
                        // overwriting earlier values; for example, a pallet of width 800 and
                        // length 1200 sets overall width 800 and overall length 1200.
                        Model.Entity.PalletOverallWidth = pallet.Width;
                        Model.Entity.PalletOverallLength = pallet.Length;
                    }
                }

                // Raised only after the dimensions have been written, so anything reacting to the
                // id change sees the new sizes.
                NotifyPropertyChanged("PalletTypeId");
            }
        }

        #endregion

        #region Searches

        #region ProductionQualitiesSearch

        /// <summary>
        /// Gets or sets the production QualitiesSearchListViewModel.
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                return this._productionQualitiesSearchListViewModel;
            }

            set
            {
                // Dispatcher.CurrentDispatcher is the calling thread's dispatcher, and Invoke from
                // that same thread runs the body synchronously, so the assignment is complete when
                // the setter returns.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this._productionQualitiesSearchListViewModel = value;
                    // The child picker gets the host window so that its own dialogs and messages
                    // attach to this window.
                    this._productionQualitiesSearchListViewModel.Window = this.Window;
                    // These two default filters limit the picker to production qualities that are
                    // not virtual cardboard. They are added to whatever filters the new instance
                    // already has, and are replaced as a whole once a request quality is selected.
                    this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.VirtualCardboard);
                    this.NotifyPropertyChanged("ProductionQualitiesSearchListViewModel");
                });
            }
        }

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        #endregion

        #region RequestQualitiesSearch
        /// <summary>
        /// Gets or sets the request QualitiesSearchListViewModel.
        /// </summary>
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                return this._requestQualitiesSearchListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this._requestQualitiesSearchListViewModel = value;
                    this._requestQualitiesSearchListViewModel.Window = this.Window;
                    this._requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    this._requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.VirtualCardboard);
                    // Selecting a request quality reshapes the production picker. Its default
                    // filters are cleared and rebuilt on each selection, so they do not pile up
                    // across repeated choices.
                    RequestQualitiesSearchListViewModel.OnSelectedModelChanged = (QualityModel qualityModel) =>
                    {
                        // The callback reads ProductionQualitiesSearchListViewModel when it fires,
                        // so that list must already be assigned; InitializeProperties assigns it
                        // right after this one. A null selection or a virtual empty cardboard
                        // takes the else branch.
                        if (qualityModel != null && qualityModel.Entity.Type != QualityType.VirtualEmptyCardboard)
                        {
                            // The selected request quality becomes the comparison model, and
                            // candidates are narrowed to the same flute and to the same colour on
                            // the first paper layer the reference has.
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.VirtualCardboard);
                            // The lambda captures qualityModel, so the flute filter uses the
                            // quality selected at this moment, not one chosen later.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == qualityModel.Entity.FluteId);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityModel.Entity));
                        }
                        else
                        {
                            // Without a usable reference, the comparison model is dropped and only
                            // the plain filters remain: not deleted, production quality, not
                            // virtual cardboard, with no flute or colour matching.
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.VirtualCardboard);
                        }
                    };
                    // Notifies after the callback is attached, so bindings see a fully configured
                    // picker.
                    this.NotifyPropertyChanged("RequestQualitiesSearchListViewModel");
                });
            }
        }

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        #endregion

        #region LayersComparison
        /// <summary>
        /// Builds a filter that keeps qualities whose colour on one layer equals the reference's
        /// colour on that same layer. Layers are checked in a fixed order: outerliner, flute 1,
        /// innerliner 1, flute 2, innerliner 2, flute 3, innerliner 3. The first layer whose Id is
        /// set (not null or zero) decides; for example, a reference with no outerliner but a
        /// Flute1Id compares Flute1.ColorId only. The reference's layer navigation must be loaded
        /// for its colour to be read.
        /// </summary>
        private Expression<Func<Quality, bool>> _getHasEqualFirstPaperWhereExpression(Quality quality)
        {
            if (!quality.OuterlinerId.IsNullOrZero())
            {
                return x => x.Outerliner.ColorId == quality.Outerliner.ColorId;
            }
            else if (!quality.Flute1Id.IsNullOrZero())
            {
                return x => x.Flute1.ColorId == quality.Flute1.ColorId;
            }
            else if (!quality.Innerliner1Id.IsNullOrZero())
            {
                return x => x.Innerliner1.ColorId == quality.Innerliner1.ColorId;
            }
            else if (!quality.Flute2Id.IsNullOrZero())
            {
                return x => x.Flute2.ColorId == quality.Flute2.ColorId;
            }
            else if (!quality.Innerliner2Id.IsNullOrZero())
            {
                return x => x.Innerliner2.ColorId == quality.Innerliner2.ColorId;
            }
            else if (!quality.Flute3Id.IsNullOrZero())
            {
                return x => x.Flute3.ColorId == quality.Flute3.ColorId;
            }
            else if (!quality.Innerliner3Id.IsNullOrZero())
            {
                return x => x.Innerliner3.ColorId == quality.Innerliner3.ColorId;
            }

            // If no layer Id is set, every quality passes this filter, so only the other default
            // filters restrict the list.
            return x => true;
        }
        #endregion

        #region PurchaseSuppliersSearchListViewModel
        /// <summary>
        /// Gets or sets the Supplier SearchListViewModel for purchase.
        /// </summary>
        public SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                return this._purchaseSuppliersSearchListViewModel;
            }
            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Replaces the supplier picker and ties it to this window.
                    this._purchaseSuppliersSearchListViewModel = value;
                    this._purchaseSuppliersSearchListViewModel.Window = this.Window;
                    // CanAddPermission is switched off on this picker, as it is on the customer,
                    // pallet-type and FEFCO pickers.
                    this._purchaseSuppliersSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged("PurchaseSuppliersSearchListViewModel");
                });
            }
        }

        private SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModel;
        #endregion

        #region CustomersSearchListViewModel
        /// <summary>
        /// Gets or sets the Customer SearchListViewModel.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                return this._customersSearchListViewModel;
            }
            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // The customer picker is bound to this window and has CanAddPermission off,
                    // like the supplier picker.
                    this._customersSearchListViewModel = value;
                    this._customersSearchListViewModel.Window = this.Window;
                    this._customersSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged("CustomersSearchListViewModel");
                });
            }
        }

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        #endregion

        #region ProductCategoriesSearchListViewModel

        /// <summary>
        /// Gets or sets the ProductCategories SearchListViewModel.
        /// </summary>
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                return this._productCategoriesSearchListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this._productCategoriesSearchListViewModel = value;
                    this._productCategoriesSearchListViewModel.Window = this.Window;

                    // Finished-good categories are those linked, through a non-deleted
                    // product-group entry, to a material whose product type is the finished-good
                    // type.
                    int finishedGood = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // ToList runs the query now, on the view model's DbContext. The resulting list
                    // is captured by the filter below, so its Ids are fixed when the picker is
                    // assigned.
                    List<int> FinishedGoodProductCategoriesIds = this.DbContext.ProductGroupsProductCategories
                        .Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && !x.IsDeleted)
                        .Select(x => x.ProductCategoryId).ToList();

                    // When no finished-good category exists, no filter is added, so the picker
                    // lists every category rather than none.
                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        this._productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }

                    this.NotifyPropertyChanged("ProductCategoriesSearchListViewModel");
                });
            }
        }

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        #endregion

        #region PalletTypesSearchListViewModel
        /// <summary>
        /// Gets or sets the PalletTypes SearchListViewModel.
        /// </summary>
        public PalletTypesDynaSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                return this._palletTypesSearchListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Assigns the pallet-type picker, whose selection feeds PalletTypeId, and
                    // binds it to this window.
                    this._palletTypesSearchListViewModel = value;
                    this._palletTypesSearchListViewModel.Window = this.Window;
                    this._palletTypesSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged("PalletTypesSearchListViewModel");
                });
            }
        }

        private PalletTypesDynaSearchListViewModel _palletTypesSearchListViewModel;
        #endregion

        #region Fefco

        /// <summary>
        /// Gets the FefcoBoxes SearchListViewModel.
        /// </summary>
        public FefcoBoxesDynaSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                // Created on first read, using the Window current at that moment. There is no
                // setter, so this one instance is kept for the life of the view model.
                if (this._fefcoBoxesSearchListViewModel == null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesDynaSearchListViewModel(this.Window);
                    _fefcoBoxesSearchListViewModel.CanAddPermission = false;
                }

                return _fefcoBoxesSearchListViewModel;
            }
        }

        private FefcoBoxesDynaSearchListViewModel _fefcoBoxesSearchListViewModel;
        #endregion

        #region MultiBomAssemblies

        /// <summary>
        /// Gets or sets the MultiBomAssembliesInnerEditableListViewModel.
        /// </summary>
        public MultiBomAssembliesInnerEditableListViewModel MultiBomAssembliesInnerEditableListViewModel
        {
            get
            {
                return this._multiBomAssembliesInnerEditableListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Wraps the entity's MultiBomAssemblies collection. SaveAsync walks this
                    // list's items after a successful save.
                    this._multiBomAssembliesInnerEditableListViewModel = value;
                    this._multiBomAssembliesInnerEditableListViewModel.Window = this.Window;
                    this.NotifyPropertyChanged("MultiBomAssembliesInnerEditableListViewModel");
                });
            }
        }

        private MultiBomAssembliesInnerEditableListViewModel _multiBomAssembliesInnerEditableListViewModel;
        #endregion

        #region AccessoryMultiBomComponents

        /// <summary>
        /// Gets or sets the AccessoryMultiBomComponentsInnerEditableListViewModel.
        /// </summary>
        public MultiBomComponentsInnerEditableListViewModel AccessoryMultiBomComponentsInnerEditableListViewModel
        {
            get
            {
                return this._accessoryMultiBomComponentsInnerEditableListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // This list and the processed-paper list wrap the same MultiBomComponents
                    // collection; each is constructed with its own component type.
                    this._accessoryMultiBomComponentsInnerEditableListViewModel = value;
                    this._accessoryMultiBomComponentsInnerEditableListViewModel.Window = this.Window;
                    this.NotifyPropertyChanged("AccessoryMultiBomComponentsInnerEditableListViewModel");
                });
            }
        }

        private MultiBomComponentsInnerEditableListViewModel _accessoryMultiBomComponentsInnerEditableListViewModel;
        #endregion

        #region MultiBomComponents

        /// <summary>
        /// Gets or sets the MultiBomComponentsInnerEditableListViewModel.
        /// </summary>
        public MultiBomComponentsInnerEditableListViewModel MultiBomComponentsInnerEditableListViewModel
        {
            get
            {
                return this._multiBomComponentsInnerEditableListViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Holds the processed-paper component list built in InitializeProperties.
                    this._multiBomComponentsInnerEditableListViewModel = value;
                    this._multiBomComponentsInnerEditableListViewModel.Window = this.Window;
                    this.NotifyPropertyChanged("MultiBomComponentsInnerEditableListViewModel");
                });
            }
        }

        private MultiBomComponentsInnerEditableListViewModel _multiBomComponentsInnerEditableListViewModel;
        #endregion

        #region BomViewModelFieldsManagement

        /// <summary>
        /// Gets or sets the BomViewModelFieldsManagement.
        /// </summary>
        public BomViewModelFieldsManagement BomViewModelFieldsManagement
        {
            get
            {
                return this._bomViewModelFieldsManagement;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // The fields-management object is shared: InitializeProperties passes it into
                    // BomComponentsInnerViewModel, so it must be assigned before that view model
                    // is created.
                    this._bomViewModelFieldsManagement = value;
                    this._bomViewModelFieldsManagement.Window = this.Window;
                    this.NotifyPropertyChanged("BomViewModelFieldsManagement");
                });
            }
        }

        private BomViewModelFieldsManagement _bomViewModelFieldsManagement;
        #endregion

        #region BomComponentInner

        /// <summary>
        /// Gets or sets the BomComponentsInnerViewModel.
        /// </summary>
        public BomComponentsInnerViewModel BomComponentsInnerViewModel
        {
            get
            {
                return this._bomComponentsInnerViewModel;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Holds the routing/components view model over Model.BomModel.
                    // InitializeProperties reads its MachineList to add a machine automatically.
                    this._bomComponentsInnerViewModel = value;
                    this._bomComponentsInnerViewModel.Window = this.Window;
                    this.NotifyPropertyChanged("BomComponentsInnerViewModel");
                });
            }
        }

        private BomComponentsInnerViewModel _bomComponentsInnerViewModel;
        #endregion

        #endregion

        #region Attachments

        /// <summary>
        /// Gets or sets the AttachmentsViewModelDataContext.
        /// </summary>
        public AttachmentsViewModel<Bom, BomModel> AttachmentsViewModelDataContext
        {
            get
            {
                return this._attachmentsViewModelDataContext;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // The attachments context is scoped to the inner BomModel, not to the
                    // multi-BOM entity.
                    this._attachmentsViewModelDataContext = value;
                    this._attachmentsViewModelDataContext.Window = this.Window;
                    this.NotifyPropertyChanged("AttachmentsViewModelDataContext");
                    // Raising AttachmentsCount makes bindings re-read it, but the getter only asks
                    // the new context when the cached count is still null.
                    this.NotifyPropertyChanged("AttachmentsCount");
                });
            }
        }

        private AttachmentsViewModel<Bom, BomModel> _attachmentsViewModelDataContext;

        /// <summary>
        /// Cached attachment count, where null means not read yet. The count callback given in
        /// InitializeProperties updates it through the setter.
        /// </summary>
        private int? _attachmentsCount;

        /// <summary>
        /// Gets the AttachmentsCount.
        /// </summary>
        public int? AttachmentsCount
        {
            get
            {
                // The count is read from the attachments context on first access and kept. If the
                // context is still unassigned, the result stays null and is tried again on the
                // next read.
                if (_attachmentsCount == null)
                {
                    _attachmentsCount = AttachmentsViewModelDataContext?.AttachmentsCount;
                }
                return _attachmentsCount;
            }
            set
            {
                // Each call from the attachments view model's count callback replaces the cached
                // total and notifies bindings, with no re-read.
                _attachmentsCount = value;
                this.NotifyPropertyChanged("AttachmentsCount");
            }
        }
        #endregion

        #region Notes

        /// <summary>
        /// Gets or sets the NotesViewModelDataContext.
        /// </summary>
        public NotesViewModel<Bom, BomModel> NotesViewModelDataContext
        {
            get
            {
                return _notesViewModelDataContext;
            }

            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Like attachments, the notes context works on the inner BomModel.
                    this._notesViewModelDataContext = value;
                    this._notesViewModelDataContext.Window = this.Window;
                    this.NotifyPropertyChanged("NotesViewModelDataContext");
                    this.NotifyPropertyChanged("NotesCount");
                });
            }
        }

        private NotesViewModel<Bom, BomModel> _notesViewModelDataContext;

        /// <summary>
        /// Cached notes count, where null means not read yet; the notes count callback writes it
        /// through the setter.
        /// </summary>
        private int? _notesCount;

        /// <summary>
        /// Gets the NotesCount.
        /// </summary>
        public int? NotesCount
        {
            get
            {
                // Read lazily from the notes context; stays null, and is retried, while that
                // context is unassigned.
                if (_notesCount == null)
                {
                    _notesCount = NotesViewModelDataContext?.NotesCount;
                }
                return _notesCount;
            }
            set
            {
                // The setter is the path through which the notes view model pushes updated totals.
                _notesCount = value;
                this.NotifyPropertyChanged("NotesCount");
            }
        }
        #endregion

        /// <summary>
        /// Guards the release of children so that a repeated Dispose call does no further cleanup
        /// beyond base.Dispose.
        /// </summary>
        private bool disposedValue;

        public MultiBomAddViewModel(IEditableListViewModel<MultiBomModel, MultiBom> editableListViewModel, MultiBomModel entityModel) : base(editableListViewModel, entityModel)
        {
            // The code is set to a fixed string of hash characters before initialisation.
            this.Model.Entity.Code = "#######";
            // With no current session, the user id falls back to 0.
            this.Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            // Child view models are built only after the entity defaults above have been set.
            this.InitializeProperties();
        }

        public void InitializeProperties()
        {
            // Must come first: every later step reads Model.BomModel, which this call prepares
            // with the view model's DbContext.
            Model.InitializeBomModel(this.DbContext);

            this.WindowActions = new MultiBomWindowActions();

            // Both component lists receive the same MultiBomComponents collection and differ only
            // by the component-type argument: processed paper here, accessory below.
            this.MultiBomComponentsInnerEditableListViewModel = new MultiBomComponentsInnerEditableListViewModel(
                this.Model, this.Model.Entity.MultiBomComponents, DbContext, MultiBomComponentType.ProcessedPaper);

            this.AccessoryMultiBomComponentsInnerEditableListViewModel = new MultiBomComponentsInnerEditableListViewModel(
                this.Model, this.Model.Entity.MultiBomComponents, DbContext, MultiBomComponentType.Accessory);

            // The assembly list works on the entity's own MultiBomAssemblies collection with the
            // shared DbContext.
            this.MultiBomAssembliesInnerEditableListViewModel = new MultiBomAssembliesInnerEditableListViewModel(
                this.Model, this.Model.Entity.MultiBomAssemblies, DbContext);

            // Created before the BOM components view model, which receives this same instance.
            this.BomViewModelFieldsManagement = new BomViewModelFieldsManagement();

            // In assembled-only mode, the machine list for the routing is restricted to the four
            // configured groups. Otherwise, the BomComponentsInnerViewModel overload without a
            // machine filter is used.
            if (this.Model.ManageOnlyAssembled)
            {
                #region Machine Groups

                int assemblerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");
                int FlexofolderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlexoFolderGluer");
                int folderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FolderGluer");
                int externalMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");

                #endregion

                // The final argument is an empty callback, so nothing is done here when a routing
                // edit view model is reported.
                this.BomComponentsInnerViewModel = new BomComponentsInnerViewModel(this.Model.BomModel, null, DbContext, this.BomViewModelFieldsManagement, x =>
                    x.MachineGroupId == assemblerGroupId || x.MachineGroupId == FlexofolderGluerGroupId
                    || x.MachineGroupId == folderGluerGroupId || x.MachineGroupId == externalMachineGroupId, (BomRoutingEditViewModel bomRoutingEditViewModel) => { });
            }
            else
            {
                this.BomComponentsInnerViewModel = new BomComponentsInnerViewModel(this.Model.BomModel, null, DbContext, this.BomViewModelFieldsManagement, (BomRoutingEditViewModel bomRoutingEditViewModel) => { });
            }

            // Each picker starts on the entity's current value, with 0 used for no selection when
            // the stored id is null.
            this.ProductCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(this.Model.BomModel.Entity.BomDetail.ProductCategoryId ?? 0, null);
            this.PalletTypesSearchListViewModel = new ERP.Core.ViewModels.PalletTypes.PalletTypesDynaSearchListViewModel(this.Model?.Entity.PalletTypeId ?? 0, this.Window);
            this.CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(this.Model.Entity.CustomerId, this.Window);
            this.PurchaseSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(this.Model.BomModel.Entity.PurchaseSupplierId ?? 0, this.Window);

            // The request list is assigned before the production list; its selection callback
            // rewrites the production list's filters.
            this.RequestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.RequestQualityId ?? 0, this.Window);
            this.ProductionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.ProductionQualityId ?? 0, this.Window);

            // The trailing lambdas push counts into NotesCount and AttachmentsCount, whose setters
            // notify the bindings.
            NotesViewModelDataContext = new NotesViewModel<Bom, BomModel>(DbContext.NoteUsages, DbContext.Notes, Model.BomModel, false, count => { NotesCount = count; });
            AttachmentsViewModelDataContext = new AttachmentsViewModel<Bom, BomModel>(DbContext.AttachmentTypes, DbContext.Attachments, Model.BomModel, false, count => { AttachmentsCount = count; });

            // A customization check runs first. When it holds, a machine coded "ASM" is added to
            // the routing if the machine list contains one, and the assembled-only rule below is
            // skipped.
            if (CustomizedCode.IsLandebex())
            {
                Machine asmMachine = this.BomComponentsInnerViewModel.MachineList.Where(x => x.Code == "ASM").FirstOrDefault();
                if (asmMachine != null)
                {
                    this.BomComponentsInnerViewModel.Add(asmMachine);
                }
            }
            else if (this.Model.ManageOnlyAssembled)
            {
                // In assembled-only mode, a single available machine is added automatically. With
                // zero or several machines, nothing is added and the user chooses.
                if (this.BomComponentsInnerViewModel.MachineList.Count == 1)
                {
                    this.BomComponentsInnerViewModel.Add(this.BomComponentsInnerViewModel.MachineList.First());
                }
            }

            // Re-raises change notifications for BomModel and PalletTypeId so bindings created
            // before initialisation pick up the values set above.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                Model.NotifyPropertyChanged(nameof(Model.BomModel));
                NotifyPropertyChanged(nameof(this.PalletTypeId));
            });
        }

        #region OnValidationTickElapsed

        /// <summary>
        /// Called when the validation timer has elapsed.
        /// </summary>
        /// <returns>
        /// Returns a Task.
        /// </returns>
        public override Task OnValidationTickElapsed()
        {
            // Each tick re-evaluates command availability; for CreateOrder this means one database
            // query per tick.
            this.CreateOrderCommand.RaiseCanExecuteChanged();

            // Notes, attachments and additional-fields availability depend on what the BomModel
            // supports, which is only known after initialisation.
            this.OpenNotesCommand.RaiseCanExecuteChanged();
            this.OpenAttachmentsCommand.RaiseCanExecuteChanged();
            this.OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();

            // The base class still performs its own tick work after these refreshes.
            return base.OnValidationTickElapsed();
        }
        #endregion

        #region Command methods
        /// <summary>
        /// Returns true only for a saved record whose customer exists, is not deleted, and has a
        /// customer type different from the configured prospect type. For example, with the
        /// prospect type set to 3, a customer of type 3 disables ordering and a customer of type 1
        /// enables it.
        /// </summary>
        private bool CanCreateOrder()
        {
            // Wrapping the int Id in int? lets the nullable IsNullOrZero extension apply; an
            // unsaved entity with Id 0 returns false at once.
            if (!new int?(this.Model.Entity.Id).IsNullOrZero())
            {
                int prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
                // FirstOrDefault returns null when the customer is missing or deleted, and ordering
                // then stays disabled; the command is only enabled once the record has an
                // Id, and this query runs on every validation tick.
                var customer = this.DbContext.Customers.Where(x => !x.IsDeleted && x.Id == this.Model.Entity.CustomerId).FirstOrDefault();
                if (customer == null)
                {
                    return false;
                }

                // Only the customer type is compared; the customer's other data plays no part in
                // the decision.
                int clientId = customer.CustomerTypeId;
                return clientId != prospectId;
            }

            return false;
        }

        public void CreateOrder()
        {
            // The order window shares this view model's DbContext and is given the customer and
            // this record's Id, so the new order starts from this multi-BOM.
            var view = new CasesOrderFromMultiBomAdd(null, DbContext);
            (view.DataContext as CasesOrderFromMultiBomViewModel).CustomerId = this.Model.Entity.CustomerId;
            (view.DataContext as CasesOrderFromMultiBomViewModel).MultiBomId = this.Model.Entity.Id;
            // Opened as a child window, whose title is given as a resource key.
            WindowsManager.OpenWindow(new Child(view), "Orders.OrderAdd.Title.Label");
        }

        /// <summary>
        /// Saves asynchronously.
        /// </summary>
        /// <returns>
        /// Returns a Task.
        /// </returns>
        public async override Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity, or null on failure; null is the only failure
            // signal used here.
            var entity = this.Model.Save(this.DbContext);

            if (entity != null)
            {
                // After a successful save, each assembly item drops its BomRoutingModel reference;
                // nothing is cleared when the save fails.
                foreach (MultiBomAssemblyCollectionItemViewModel mbcItem in this.MultiBomAssembliesInnerEditableListViewModel.MultiBomComponentCollectionItemViewModels)
                {
                    mbcItem.Model.BomRoutingModel = null;
                }

                // The message is enqueued through the window's dispatcher, so the snackbar update
                // runs on that window's thread.
                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                // Returns false so the caller knows the save did not take place.
                return false;
            }
        }

        #endregion

        #region Notes Command methodss
        public override bool CanOpenNotes()
        {
            // The null-conditional chain yields false when either Model or BomModel is missing,
            // which keeps the command disabled.
            return this.Model?.BomModel?.AreNotesSupported ?? false;
        }

        public override bool CanOpenAdditionalFields()
        {
            // Additional fields are supported or not according to the inner BomModel, not the
            // multi-BOM entity.
            return this.Model?.BomModel?.AreAdditionalFieldsSupported ?? false;
        }

        public override bool CanOpenAttachments()
        {
            // Like notes, availability follows the BomModel's flag and defaults to false when the
            // model is absent.
            return this.Model?.BomModel?.AreAttachmentsSupported ?? false;
        }

        public override void OpenNotes()
        {
            // The notes view model is shared with the window and opened without disposal, so it
            // stays usable for later openings and is released in Dispose.
            var view = new NotesWindow(NotesViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(view, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public override void OpenAttachments()
        {
            // Reuses the same attachments context each time the dialog opens; it is only disposed
            // with this view model.
            var view = new AttachmentsWindow(AttachmentsViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(view, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        public override void OpenAdditionalFields(object param)
        {
            // A fresh additional-fields view model is built on each opening, over the BomModel.
            // Unlike notes and attachments, it is shown with this window as owner.
            var additionalFieldsViewModel = new AdditionalFieldsViewModel<Bom, BomModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model.BomModel);
            var view = new AdditionalFieldsWindow(additionalFieldsViewModel);
            WindowsManager.OpenWindowDialog(view, this.Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs before the guard, so it is called on every Dispose call, including
            // repeated ones.
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // BomModel is disposed, but the reference stays on the model.
                    if (Model.BomModel != null)
                    {
                        Model.BomModel.Dispose();
                    }

                    // Each child is disposed and its field set to null, so the public getters
                    // return null after disposal.
                    if (this._multiBomComponentsInnerEditableListViewModel != null)
                    {
                        this._multiBomComponentsInnerEditableListViewModel.Dispose();
                        this._multiBomComponentsInnerEditableListViewModel = null;
                    }

                    if (this._accessoryMultiBomComponentsInnerEditableListViewModel != null)
                    {
                        this._accessoryMultiBomComponentsInnerEditableListViewModel.Dispose();
                        this._accessoryMultiBomComponentsInnerEditableListViewModel = null;
                    }

                    if (this._multiBomAssembliesInnerEditableListViewModel != null)
                    {
                        this._multiBomAssembliesInnerEditableListViewModel.Dispose();
                        this._multiBomAssembliesInnerEditableListViewModel = null;
                    }

                    if (this._bomViewModelFieldsManagement != null)
                    {
                        this._bomViewModelFieldsManagement.Dispose();
                        this._bomViewModelFieldsManagement = null;
                    }

                    if (this._bomComponentsInnerViewModel != null)
                    {
                        this._bomComponentsInnerViewModel.Dispose();
                        this._bomComponentsInnerViewModel = null;
                    }

                    if (this._productCategoriesSearchListViewModel != null)
                    {
                        this._productCategoriesSearchListViewModel.Dispose();
                        this._productCategoriesSearchListViewModel = null;
                    }

                    if (this._palletTypesSearchListViewModel != null)
                    {
                        this._palletTypesSearchListViewModel.Dispose();
                        this._palletTypesSearchListViewModel = null;
                    }

                    if (this._customersSearchListViewModel != null)
                    {
                        this._customersSearchListViewModel.Dispose();
                        this._customersSearchListViewModel = null;
                    }

                    if (this._purchaseSuppliersSearchListViewModel != null)
                    {
                        this._purchaseSuppliersSearchListViewModel.Dispose();
                        this._purchaseSuppliersSearchListViewModel = null;
                    }

                    if (this._requestQualitiesSearchListViewModel != null)
                    {
                        this._requestQualitiesSearchListViewModel.Dispose();
                        this._requestQualitiesSearchListViewModel = null;
                    }

                    if (this._productionQualitiesSearchListViewModel != null)
                    {
                        this._productionQualitiesSearchListViewModel.Dispose();
                        this._productionQualitiesSearchListViewModel = null;
                    }

                    if (this._notesViewModelDataContext != null)
                    {
                        this._notesViewModelDataContext.Dispose();
                        this._notesViewModelDataContext = null;
                        // Resetting the cached count means a later read goes back to the cleared
                        // context and yields null.
                        this._notesCount = null;
                    }

                    if (this._attachmentsViewModelDataContext != null)
                    {
                        this._attachmentsViewModelDataContext.Dispose();
                        this._attachmentsViewModelDataContext = null;
                        // Cleared for the same reason as the notes count.
                        this._attachmentsCount = null;
                    }
                }

                // Set whether or not disposing is true, so the managed cleanup above runs at most
                // once.
                this.disposedValue = true;
            }
        }
        #endregion
    }
}
