/*
 * Edits one multi BOM in a WPF window. InitializeProperties loads the record with its component,
 * assembly and product includes into the shared DbContext and wraps it in a MultiBomModel. It then
 * builds the child list, search, notes and attachments view models that the view binds to, while
 * lazily cached dictionaries feed the combo boxes. SaveAsync persists through the model and
 * regenerates raw requirements when the sheet size changed. ConvertFromEstimateBom moves an
 * estimate to production status and recodes its linked BOMs. Duplicate copies the multi BOM and
 * its non-deleted linked BOMs under new codes, remaps assembly row products, opens the copy and
 * closes this window.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Domain.ComboBoxItems;
using ERP.Core.UserControls.Boms;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for MultiBom entities; Model is a MultiBomModel whose BomModel carries the
    /// BOM behind the multi BOM's product, and most child view models and commands read through
    /// that BomModel.
    /// </summary>
    public class MultiBomEditViewModel : BaseEditViewModel<MultiBomModel, MultiBom>
    {
        /// <summary>
        /// Created on first access and cached, so every binding shares one command instance whose
        /// can-execute state OnValidationTickElapsed refreshes.
        /// </summary>
        private DelegateCommand _createOrderCommand;

        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                    _createOrderCommand = new DelegateCommand(param => CreateOrder(), param => CanCreateOrder());
                return _createOrderCommand;
            }
        }

        /// <summary>
        /// Built once per view model from the database and never refreshed, so machines added while
        /// the window is open do not appear until it is reopened.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    _machineComboItems = new Dictionary<int, string>();
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Each group id comes from application settings under the MachineGroups
                        // keys; a missing key yields whatever AppSettings.GetValue returns for it,
                        // which then filters the query.
                        int assemblerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");
                        int flexofolderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlexoFolderGluer");
                        int folderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FolderGluer");                       
                        // Loads non-deleted machines belonging to any of the three group ids;
                        // ToList runs the query before the MachineModel is disposed at the end of
                        // the using block.
                        var machines = machineModel.GetEntities(x => !x.IsDeleted && (x.MachineGroupId == assemblerGroupId || x.MachineGroupId == flexofolderGluerGroupId || x.MachineGroupId == folderGluerGroupId)).ToList();
                        foreach (var machine in machines)
                        {
                            _machineComboItems.Add(machine.Id, machine.Code + " - " + machine.Description);
                        }
                    }
                    // External machines are appended after the in-house groups; Dictionary.Add
                    // throws on a duplicate key, so an id returned by both queries (for example
                    // when settings map ExternalMachine to the same group as one of the other
                    // three) stops the list from building.
                    foreach (var machine in SubcontractorMachines)
                    {
                        _machineComboItems.Add(machine.Id, machine.Code + " - " + machine.Description);
                    }
                }
                return _machineComboItems;
            }
        }

        /// <summary>
        /// Cache for the machines of the ExternalMachine group; also read by MachineComboItems, so
        /// the first read of either property runs this query.
        /// </summary>
        private List<Machine> _subcontractorMachines;
        public List<ERP.Database.Machine> SubcontractorMachines
        {
            get
            {
                if(_subcontractorMachines == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // The group id is read once, when the list is first built; later settings
                        // changes do not affect the cached list.
                        int machineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
                        _subcontractorMachines = machineModel.GetEntities(x => !x.IsDeleted && x.MachineGroupId == machineGroupId).ToList();
                    }
                }
                
                return _subcontractorMachines;

            }
        }

        /// <summary>
        /// Loads everything synchronously through InitializeProperties, so the record and all child
        /// view models exist when the constructor returns.
        /// </summary>
        public MultiBomEditViewModel(IEditableListViewModel<MultiBomModel, MultiBom> editableListViewModel, int MultiBomId) : base(editableListViewModel, MultiBomId, null)
        {
            // The inherited canDuplicate flag is set before loading; DuplicateCommandAction below
            // is this class's handler for duplication.
            canDuplicate = true;
            InitializeProperties(MultiBomId);
        }


        /// <summary>
        /// Opens the status history of the underlying BOM, not of the multi BOM itself; no
        /// can-execute predicate is given, so the command is always enabled.
        /// </summary>
        private DelegateCommand _openBomStatusesHistoryCommand;

        public DelegateCommand OpenBomStatusesHistoryCommand
        {
            get
            {
                if (_openBomStatusesHistoryCommand == null)
                    _openBomStatusesHistoryCommand = new DelegateCommand(x => OpenBomStatusesHistory());
                return _openBomStatusesHistoryCommand;
            }
        }

        /// <summary>
        /// Enabled only while CanConvertFromEstimateBom holds: a saved record in estimate status
        /// that passes Model.Validate.
        /// </summary>
        private DelegateCommand _convertFromEstimateBomCommand;
        public DelegateCommand ConvertFromEstimateBomCommand
        {
            get
            {
                if (_convertFromEstimateBomCommand == null)
                    _convertFromEstimateBomCommand = new DelegateCommand(param => ConvertFromEstimateBom(), x => CanConvertFromEstimateBom());
                return _convertFromEstimateBomCommand;
            }
        }

        /// <summary>
        /// Same lazy pattern as the other lookup dictionaries: non-deleted rows keyed by Id, shown
        /// as "Code - Description", loaded once and kept for the window's lifetime.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _certificationComboItems;
            }
        }
        private Dictionary<int, string> _declarationsComboItems;
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _declarationsComboItems;
            }
        }
        private Dictionary<int, string> _bomStatusComboItems;
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (var bomStatusModel = new BomStatusModel())
                    {
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _bomStatusComboItems;
            }
        }

        private Dictionary<int, string> _wrappingTypesComboItems;
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (var wrappingTypeModel = new WrappingTypeModel())
                    {
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _wrappingTypesComboItems;
            }
        }
        private Dictionary<int, string> _strappingTypesComboItems;
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    using (var strappingTypeModel = new StrappingTypeModel())
                    {
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _strappingTypesComboItems;
            }
        }

        
        /// <summary>
        /// A new list is returned on each read; InitializeProperties applies these includes to its
        /// query and ConvertFromEstimateBom passes them when reloading the record, so both paths
        /// see the same related data.
        /// </summary>
        public List<string> DefaultIncludes 
        {
            get {

                return new List<string>()
                {
                    "Product.ProductCustomerReferences",
                    "MultiBomComponents.Bom.BomDetail.ProductionQuality",
                    "Customer",
                    "MultiBomAssemblies.MultiBomAssemblyRows",
                    "MultiBomAssemblies.Bom.BomComponents.BomRouting.BomRoutingMaterials",
                    "MultiBomAssemblies.Bom.BomDetail",
                    "MultiBomAssemblies.Bom.Product.ProductCustomerReferences"
                };
            
            } 
        }

        /// <summary>
        /// Usernames keyed by user id; a null Username is shown as an empty string so the
        /// dictionary value is never null.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {

                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // The Role include is requested although only Id and Username are
                        // projected.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { Id = x.Id, Code = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _userComboItems;

            }
        }

        /// <summary>
        /// Maps each MultiBomAssemblyType value to a localized label, built once on first read.
        /// </summary>
        private Dictionary<int, string> _bomAssemblyType;
        public Dictionary<int, string> BomAssemblyType
        {
            get
            {
                if (_bomAssemblyType == null)
                {
                    _bomAssemblyType = new Dictionary<int, string>();

                    // Enumerating Enum.GetValues as int casts each member to its numeric value, so
                    // the keys match the int stored for the assembly type.
                    foreach (int value in Enum.GetValues(typeof(MultiBomAssemblyType)))
                    {
                        // The resource key is "MultiBomAssemblyTypeEnum." plus the member name,
                        // e.g. a member named Box would look up "MultiBomAssemblyTypeEnum.Box".
                        var description = App.Resources.GetByKey("MultiBomAssemblyTypeEnum." + Enum.GetName(typeof(MultiBomAssemblyType), value));
                        _bomAssemblyType.Add(value, description);
                    }
                }

                return _bomAssemblyType;
            }
        }

        

        /// <summary>
        /// Business units for the combo box, cached after the first read like the other lookups.
        /// </summary>
        private Dictionary<int, string> _businessUnitsComboItems;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _businessUnitsComboItems;
            }
        }


        /// <summary>
        /// Search list for production qualities. The setter wires it to this window and adds its
        /// base filters; the request-quality callback below later replaces those filters.
        /// </summary>
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs this
                // body synchronously on that same thread before the setter returns.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productionQualitiesSearchListViewModel = value;
                    _productionQualitiesSearchListViewModel.Window = Window;
                    // Base filters: only production qualities, never conversion kits; these are
                    // appended to whatever DefaultWhereExpressions the new instance already holds.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ConversionKit);
                    this.NotifyPropertyChanged(nameof(ProductionQualitiesSearchListViewModel));
                });
            }
        }

        /// <summary>
        /// Search list for requested qualities. Its selection callback narrows the production
        /// quality list so the two stay consistent.
        /// </summary>
        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                return _requestQualitiesSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _requestQualitiesSearchListViewModel = value;
                    _requestQualitiesSearchListViewModel.Window = Window;
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ConversionKit);
                    // Runs whenever the selected request quality changes and reads
                    // ProductionQualitiesSearchListViewModel at that moment, so that list must
                    // already be assigned; InitializeProperties assigns it right after this one.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = (qualityModel) =>
                    {
                        // A non-kit request quality narrows production choices to the same flute
                        // and matching first paper colour; a null selection or a kit falls to the
                        // else branch, which restores only the base filters.
                        if (qualityModel != null && qualityModel.Entity.Type != QualityType.Kit)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                            // Clearing first matters: without it each selection would stack its
                            // flute and colour filters on top of the previous selection's, and the
                            // list would soon match nothing.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ConversionKit);
                            // The flute id is captured from the selected request quality, so only
                            // production qualities with that exact flute remain.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == qualityModel.Entity.FluteId);
                            // Adds the colour match on the first populated paper layer; see
                            // _getHasEqualFirstPaperWhereExpression for the order of layers tried.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityModel.Entity));
                        }
                        else
                        {
                            // Dropping CompareQualityModel and re-adding only the three base
                            // filters returns the production list to its unrestricted state.
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ConversionKit);
                        }
                    };
                    this.NotifyPropertyChanged(nameof(RequestQualitiesSearchListViewModel));
                });
            }
        }

        /// <summary>
        /// Builds a filter that keeps qualities whose first paper layer has the same colour as the
        /// given quality's. Layers are tried in board order: outer liner, flute 1, inner liner 1,
        /// flute 2, inner liner 2, flute 3, inner liner 3.
        /// </summary>
        private Expression<Func<Quality, bool>> _getHasEqualFirstPaperWhereExpression(Quality quality)
        {            
            // A layer counts as present when its id is neither null nor zero. Example:
            // OuterlinerId 0 and Flute1Id 5 skip this line and return the Flute1 colour
            // comparison. The colour is read from quality's navigation property when the query
            // runs, so that navigation must be reachable then.
            if (!quality.OuterlinerId.IsNullOrZero()) return x => x.Outerliner.ColorId == quality.Outerliner.ColorId;
            if (!quality.Flute1Id.IsNullOrZero()) return x => x.Flute1.ColorId == quality.Flute1.ColorId;
            if (!quality.Innerliner1Id.IsNullOrZero()) return x => x.Innerliner1.ColorId == quality.Innerliner1.ColorId;
            if (!quality.Flute2Id.IsNullOrZero()) return x => x.Flute2.ColorId == quality.Flute2.ColorId;
            if (!quality.Innerliner2Id.IsNullOrZero()) return x => x.Innerliner2.ColorId == quality.Innerliner2.ColorId;
            if (!quality.Flute3Id.IsNullOrZero()) return x => x.Flute3.ColorId == quality.Flute3.ColorId;
            if (!quality.Innerliner3Id.IsNullOrZero()) return x => x.Innerliner3.ColorId == quality.Innerliner3.ColorId;
            // A quality with no layer ids at all applies no colour restriction.
            return x => true;
        }

        /// <summary>
        /// Supplier picker for the purchase supplier; the setter turns off adding new suppliers
        /// from inside this search.
        /// </summary>
        private SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                return _purchaseSuppliersSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _purchaseSuppliersSearchListViewModel = value;
                    _purchaseSuppliersSearchListViewModel.Window = Window;
                    _purchaseSuppliersSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged(nameof(PurchaseSuppliersSearchListViewModel));
                });
            }
        }

        /// <summary>
        /// Customer picker for the multi BOM; adding customers from this search is disabled in the
        /// setter.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                return _customersSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _customersSearchListViewModel = value;
                    _customersSearchListViewModel.Window = Window;
                    _customersSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
                });
            }
        }


        /// <summary>
        /// Product category picker, limited to categories linked to finished-good product groups.
        /// </summary>
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                return _productCategoriesSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productCategoriesSearchListViewModel = value;
                    _productCategoriesSearchListViewModel.Window = Window;

                    // Copied into a local so the LINQ expression captures a plain int value that
                    // Entity Framework can turn into a query parameter.
                    int finishedGood = ProductGroupProductTypes.FinishedGood;
                    // Runs against the shared DbContext at assignment time; ToList materializes
                    // the ids so the filter below uses an in-memory list.
                    var FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories.Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && !x.IsDeleted).Select(x => x.ProductCategoryId).ToList();

                    // The filter is added only when at least one id exists. With an empty list the
                    // picker shows every category rather than none, because Contains on an empty
                    // list would match nothing.
                    if(FinishedGoodProductCategoriesIds.Any())
                    {
                        _productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }                    

                    this.NotifyPropertyChanged(nameof(ProductCategoriesSearchListViewModel));
                });
            }
        }

        /// <summary>
        /// Pallet type picker; adding pallet types from the search is disabled in the setter.
        /// </summary>
        private PalletTypesDynaSearchListViewModel _palletTypesSearchListViewModel;
        public PalletTypesDynaSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                return _palletTypesSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _palletTypesSearchListViewModel = value;
                    _palletTypesSearchListViewModel.Window = Window;
                    _palletTypesSearchListViewModel.CanAddPermission = false;
                    this.NotifyPropertyChanged(nameof(PalletTypesSearchListViewModel));
                });
            }
        }

        /// <summary>
        /// Created lazily on first read rather than in InitializeProperties, seeded with the
        /// current FEFCO box id (0 when none), so BomModel.Entity.BomDetail must be loaded by then.
        /// </summary>
        private FefcoBoxesDynaSearchListViewModel _fefcoBoxesSearchListViewModel;
        public FefcoBoxesDynaSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    // Passes Window as it is at first read; later changes to Window are not copied
                    // into this search list.
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesDynaSearchListViewModel(Model.BomModel.Entity.BomDetail.FefcoBoxId ?? 0, Window);
                    _fefcoBoxesSearchListViewModel.CanAddPermission = false;
                }

                return _fefcoBoxesSearchListViewModel;
            }
        }

        
        /// <summary>
        /// Wraps the entity's pallet type so that choosing a pallet also sets the overall pallet
        /// dimensions.
        /// </summary>
        public int? PalletTypeId
        {
            get
            {
                return Model?.Entity.PalletTypeId;
            }
            // The id is stored even when it is null or zero; in that case the overall width and
            // length keep their previous values.
            set
            {
                Model.Entity.PalletTypeId = value;

                // Opens a short-lived context on the selected connection string instead of the
                // shared DbContext, so this lookup adds nothing to the change tracker used by
                // SaveAsync.
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var palletType = dbContext.PalletTypes.FirstOrDefault(x => x.Id == value.Value);

                        // Overall width and length are overwritten from the chosen pallet type.
                        // Example: picking a pallet type with Width 800 and Length 1200 sets
                        // PalletOverallWidth 800 and PalletOverallLength 1200, replacing any
                        // manual values.
                        this.Model.Entity.PalletOverallWidth = palletType.Width;
                        this.Model.Entity.PalletOverallLength = palletType.Length;
                    }
                }

                NotifyPropertyChanged(nameof(PalletTypeId));
            }
        }

        /// <summary>
        /// Attachments of the underlying BOM; assigning it also raises AttachmentsCount so the
        /// badge re-reads its value.
        /// </summary>
        private AttachmentsViewModel<Bom, BomModel> _attachmentsViewModelDataContext;
        public AttachmentsViewModel<Bom, BomModel> AttachmentsViewModelDataContext
        {
            get
            {

                return _attachmentsViewModelDataContext;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _attachmentsViewModelDataContext = value;
                    _attachmentsViewModelDataContext.Window = Window;
                    this.NotifyPropertyChanged(nameof(AttachmentsViewModelDataContext));
                    this.NotifyPropertyChanged(nameof(AttachmentsCount));
                });
            }
        }

        /// <summary>
        /// Cached count. It is filled from the attachments view model on first read, and after that
        /// it changes only through the setter, which the attachments view model's count callback
        /// calls.
        /// </summary>
        private int? _attachmentsCount;
        public override int? AttachmentsCount
        {
            get
            {
                // While the data context is still null the count stays null, so the next read
                // tries again instead of caching a missing value.
                if (!_attachmentsCount.HasValue)
                {
                    _attachmentsCount = this.AttachmentsViewModelDataContext?.AttachmentsCount;
                }
                return _attachmentsCount;
            }
            set
            {
                _attachmentsCount = value;
                NotifyPropertyChanged(nameof(AttachmentsCount));
            }
        }

        /// <summary>
        /// Notes of the underlying BOM; assigning it also raises NotesCount.
        /// </summary>
        private NotesViewModel<Bom, BomModel> _notesViewModelDataContext;
        public NotesViewModel<Bom, BomModel> NotesViewModelDataContext
        {
            get
            {
                return _notesViewModelDataContext;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _notesViewModelDataContext = value;
                    _notesViewModelDataContext.Window = Window;
                    this.NotifyPropertyChanged(nameof(NotesViewModelDataContext));
                    this.NotifyPropertyChanged(nameof(NotesCount));
                });
            }
        }

        /// <summary>
        /// Cached notes count, with the same lazy fill and setter-driven updates as
        /// AttachmentsCount.
        /// </summary>
        private int? _notesCount;
        public override int? NotesCount
        {
            get
            {
                if (!_notesCount.HasValue)
                {
                    _notesCount = this.NotesViewModelDataContext?.NotesCount;
                }
                return _notesCount;
            }
            set
            {
                _notesCount = value;
                NotifyPropertyChanged(nameof(NotesCount));
            }
        }

        /// <summary>
        /// Editable list of the multi BOM's assemblies; SaveAsync walks its item view models after
        /// a save.
        /// </summary>
        private MultiBomAssembliesInnerEditableListViewModel _multiBomAssembliesInnerEditableListViewModel;
        public MultiBomAssembliesInnerEditableListViewModel MultiBomAssembliesInnerEditableListViewModel
        {
            get
            {
                return _multiBomAssembliesInnerEditableListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _multiBomAssembliesInnerEditableListViewModel = value;
                    _multiBomAssembliesInnerEditableListViewModel.Window = Window;
                    this.NotifyPropertyChanged(nameof(MultiBomAssembliesInnerEditableListViewModel));
                });
            }
        }

        /// <summary>
        /// Second editable list over the same MultiBomComponents collection, built with the
        /// Accessory component type, while the list below uses Sheet.
        /// </summary>
        private MultiBomComponentsInnerEditableListViewModel _accessoryMultiBomComponentsInnerEditableListViewModel;
        public MultiBomComponentsInnerEditableListViewModel AccessoryMultiBomComponentsInnerEditableListViewModel
        {
            get
            {
                return _accessoryMultiBomComponentsInnerEditableListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _accessoryMultiBomComponentsInnerEditableListViewModel = value;
                    _accessoryMultiBomComponentsInnerEditableListViewModel.Window = Window;
                    this.NotifyPropertyChanged(nameof(AccessoryMultiBomComponentsInnerEditableListViewModel));
                });
            }
        }

        /// <summary>
        /// Editable list of sheet-type components.
        /// </summary>
        private MultiBomComponentsInnerEditableListViewModel _multiBomComponentsInnerEditableListViewModel;
        public MultiBomComponentsInnerEditableListViewModel MultiBomComponentsInnerEditableListViewModel
        {
            get
            {
                return _multiBomComponentsInnerEditableListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _multiBomComponentsInnerEditableListViewModel = value;
                    _multiBomComponentsInnerEditableListViewModel.Window = Window;
                    this.NotifyPropertyChanged(nameof(MultiBomComponentsInnerEditableListViewModel));
                });
            }
        }

        /// <summary>
        /// Shared field-management object; InitializeProperties creates it before
        /// BomComponentsInnerViewModel, which receives it in its constructor.
        /// </summary>
        private BomViewModelFieldsManagement _bomViewModelFieldsManagement;
        public BomViewModelFieldsManagement BomViewModelFieldsManagement
        {
            get
            {
                return _bomViewModelFieldsManagement;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _bomViewModelFieldsManagement = value;
                    _bomViewModelFieldsManagement.Window = Window;
                    this.NotifyPropertyChanged(nameof(BomViewModelFieldsManagement));
                });
            }
        }

        /// <summary>
        /// Components and routings of the underlying BOM.
        /// </summary>
        private ERP.Core.ViewModels.BomComponents.BomComponentsInnerViewModel _bomComponentsInnerViewModel;
        public ERP.Core.ViewModels.BomComponents.BomComponentsInnerViewModel BomComponentsInnerViewModel
        {
            get
            {
                return _bomComponentsInnerViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _bomComponentsInnerViewModel = value;
                    _bomComponentsInnerViewModel.Window = Window;
                    // When only assembled items are managed, machine choices are limited to the
                    // assembler, flexo folder gluer, folder gluer and external groups from
                    // settings. The constructor call in InitializeProperties already passes the
                    // same filter, and this setter assigns it again.
                    if (Model.ManageOnlyAssembled)
                    {
                        int assemblerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");
                        int FlexofolderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlexoFolderGluer");
                        int folderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FolderGluer");
                        int externalMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
                        _bomComponentsInnerViewModel.CustomMachinesWhereExpression = x => x.MachineGroupId == assemblerGroupId || x.MachineGroupId == FlexofolderGluerGroupId || x.MachineGroupId == folderGluerGroupId || x.MachineGroupId == externalMachineGroupId;
                    }
                    this.NotifyPropertyChanged(nameof(BomComponentsInnerViewModel));
                });
            }
        }

        /// <summary>
        /// Loads the record and builds every child view model. The order matters: Model and its
        /// BomModel must exist before the child view models, which read them in their constructors,
        /// and InitializeViewModel runs only after all of them are set.
        /// </summary>
        public void InitializeProperties(int id)
        {
            // Starts from the shared DbContext so the loaded graph is tracked by the same context
            // that SaveAsync later passes to Model.Save.
            IQueryable<MultiBom> multiBomsQuery = DbContext.MultiBoms;
            foreach (var include in DefaultIncludes)
            {
                multiBomsQuery = multiBomsQuery.Include(include);
            }
            // FirstOrDefault returns null when no multi BOM has this id; the result is wrapped as
            // is.
            var multiBom = multiBomsQuery.Where(x => x.Id == id).FirstOrDefault();

            this.Model = new MultiBomModel(multiBom);
            // Loads the BOM behind the multi BOM through the shared context; nearly every property
            // below reads Model.BomModel.
            this.Model.InitializeBomModel(DbContext);

            WindowActions = new MultiBomWindowActions();

            // Both component lists receive the same MultiBomComponents collection and split it by
            // component type: Sheet here, Accessory on the next line.
            MultiBomComponentsInnerEditableListViewModel = new MultiBomComponentsInnerEditableListViewModel(Model, Model.Entity.MultiBomComponents, DbContext, MultiBomComponentType.Sheet);
            AccessoryMultiBomComponentsInnerEditableListViewModel = new MultiBomComponentsInnerEditableListViewModel(Model, Model.Entity.MultiBomComponents, DbContext, MultiBomComponentType.Accessory);
            MultiBomAssembliesInnerEditableListViewModel = new MultiBomAssembliesInnerEditableListViewModel(Model, Model.Entity.MultiBomAssemblies, DbContext);
            // Created before BomComponentsInnerViewModel because that constructor takes it as an
            // argument.
            BomViewModelFieldsManagement = new BomViewModelFieldsManagement();

            // The same four group ids as in the BomComponentsInnerViewModel setter are read here
            // so the filter can go into the constructor.
            if (Model.ManageOnlyAssembled)
            {
                int assemblerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");
                int FlexofolderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlexoFolderGluer");
                int folderGluerGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FolderGluer");
                int externalMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");

                // Overload with a machine filter; the trailing lambda is an empty routing-edit
                // callback, so opening a routing editor triggers nothing extra here.
                BomComponentsInnerViewModel = new ERP.Core.ViewModels.BomComponents.BomComponentsInnerViewModel(this.Model.BomModel, null, DbContext, BomViewModelFieldsManagement, x => x.MachineGroupId == assemblerGroupId || x.MachineGroupId == FlexofolderGluerGroupId || x.MachineGroupId == folderGluerGroupId || x.MachineGroupId == externalMachineGroupId, (BomRoutingEditViewModel bomRoutingEditViewModel) =>
                {
                });
            }
            else
            {
                // Overload without a machine filter, so every machine stays available when the
                // model does not manage only assembled items.
                BomComponentsInnerViewModel = new ERP.Core.ViewModels.BomComponents.BomComponentsInnerViewModel(this.Model.BomModel, null, DbContext, BomViewModelFieldsManagement, (BomRoutingEditViewModel bomRoutingEditViewModel) =>
                {
                });
            }

            // Every picker is seeded with the currently stored id; "?? 0" passes 0 when nothing is
            // set.
            this.ProductCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.BomModel.Entity.BomDetail.ProductCategoryId ?? 0);
            this.PalletTypesSearchListViewModel = new PalletTypesDynaSearchListViewModel(Model?.Entity.PalletTypeId ?? 0, Window);
            this.CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(Model.Entity.CustomerId, Window);
            this.PurchaseSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.BomModel.Entity.PurchaseSupplierId ?? 0, Window);
            this.RequestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.RequestQualityId ?? 0, Window);
            this.ProductionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.ProductionQualityId ?? 0, Window);
            // The callback pushes each new notes count into NotesCount, which keeps the cached
            // value and the badge current.
            this.NotesViewModelDataContext = new NotesViewModel<Bom, BomModel>(DbContext.NoteUsages, DbContext.Notes, Model.BomModel, false, (int count) => { NotesCount = count; });
            this.AttachmentsViewModelDataContext = new AttachmentsViewModel<Bom, BomModel>(DbContext.AttachmentTypes, DbContext.Attachments, Model.BomModel, false, (int count) => { AttachmentsCount = count; });


            // Runs only after all child view models are assigned.
            this.InitializeViewModel();

            // Raises change notifications for BomModel and PalletTypeId so bindings created before
            // loading finished read the loaded values.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                Model.NotifyPropertyChanged(nameof(Model.BomModel));
                NotifyPropertyChanged(nameof(PalletTypeId));
            });
        }

        /// <summary>
        /// Called on each validation tick; it re-evaluates the can-execute state of these commands.
        /// CanCreateOrder runs a customer query on each evaluation once the record has an id.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateOrderCommand.RaiseCanExecuteChanged();
            this.OpenNotesCommand.RaiseCanExecuteChanged();
            this.OpenAttachmentsCommand.RaiseCanExecuteChanged();
            this.OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Returns true after a successful save. When the sheet width or length of a non-KIT
        /// production quality changed, raw requirements are regenerated before the save message is
        /// shown.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Null means "no comparison": a missing production quality, a KIT quality, or a
            // missing detail row skips regeneration.
            int? oldQualityHardensWidth = null;
            int? oldQualityHardensLength = null;
            if (Model.BomModel != null && Model.ProductionQualityId != null && Model.BomModel.ProductionQuality.Code != "KIT")
            {
                // AsNoTracking reads the stored row straight from the database, not the tracked
                // entity already holding the user's unsaved edits, so old and new sizes can be
                // compared.
                var oldBom = DbContext.BomDetails.AsNoTracking().FirstOrDefault(x => x.BomId == Model.BomModel.Entity.Id);
                oldQualityHardensWidth = oldBom?.SheetWidth;
                oldQualityHardensLength = oldBom?.SheetLength;
            }

            // Model.Save returns null when the save did not succeed; that case only shows an error
            // snackbar and returns false.
            var savedBom = Model.Save(DbContext);

            if (savedBom != null)
            { 

                // Clears each assembly item's cached routing model after the save.
                foreach (var item in MultiBomAssembliesInnerEditableListViewModel.MultiBomComponentCollectionItemViewModels)
                {
                    item.Model.BomRoutingModel = null;
                }

                // Example: stored SheetWidth 1200 with the new value 1250 triggers regeneration;
                // equal sizes, or a null stored size, skip it.
                if ((oldQualityHardensWidth != null && oldQualityHardensWidth != Model.BomModel.BomDetail.SheetWidth) || (oldQualityHardensLength != null && oldQualityHardensLength != Model.BomModel.BomDetail.SheetLength))
                {
                    // Shows an indeterminate, non-cancelable progress dialog while regeneration
                    // runs off the UI thread.
                    var loader = await ((MetroWindow)Window).ShowProgressAsync(string.Empty, ERP.Core.Properties.Resources.ComboBoxes_AlarmStocksReportFilter_CreateRequirements_Label, false);
                    loader.SetIndeterminate();
                    await Task.Run(() =>
                    {
                        // Runs on a thread-pool thread while the dialog stays on screen.
                        BomModel.RegenerateRawRequirements(DbContext, Model.BomModel);
                    });
                    await loader.CloseAsync();
                }

                // The message is enqueued through the window's dispatcher so it reaches the UI
                // thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            }
            return false;

        }


        /// <summary>
        /// Notes, additional fields and attachments depend on the underlying BOM; a missing Model
        /// or BomModel disables them.
        /// </summary>
        public override bool CanOpenNotes()
        {
            return Model?.BomModel?.AreNotesSupported ?? false;
        }

        public override bool CanOpenAdditionalFields()
        {
            return Model?.BomModel?.AreAdditionalFieldsSupported ?? false;
        }

        public override bool CanOpenAttachments()
        {
            return Model?.BomModel?.AreAttachmentsSupported ?? false;
        }

        /// <summary>
        /// The notes window reuses the long-lived NotesViewModelDataContext, and the NoDispose
        /// variant is used so that view model is still available to later calls.
        /// </summary>
        public override void OpenNotes(object param)
        {
            var notesWindow = new NotesWindow(NotesViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(notesWindow, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }



        public override void OpenAttachments(object param)
        {
            var attachmentsWindow = new AttachmentsWindow(AttachmentsViewModelDataContext);
            WindowsManager.OpenWindowDialogNoDispose(attachmentsWindow, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        /// <summary>
        /// Unlike notes and attachments, a new additional-fields view model is created each time
        /// the dialog opens.
        /// </summary>
        public override void OpenAdditionalFields(object param)
        {
            var additionalFieldsViewModelDataContext = new AdditionalFieldsViewModel<Bom, BomModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model.BomModel);
            var additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModelDataContext);
            WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }


        /// <summary>
        /// History is looked up by the underlying BOM's id. The method is async but awaits nothing,
        /// so it completes synchronously.
        /// </summary>
        public async Task OpenBomStatusesHistory()
        {
            var child = new Child(new BomStatusesHistoryViewList(Model.BomModel.Entity.Id));
            child.SizeToContent = SizeToContent.WidthAndHeight;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.ShowMaxRestoreButton = false;
            child.WindowState = WindowState.Normal;
            // SizeToContent is WidthAndHeight, so this fixed width is the starting width only.
            child.Width = 600;

            // The title argument is passed as a resource key string.
            WindowsManager.OpenWindowDialog(child, Window, "Default.Tooltips.History.Text");
        }




        /// <summary>
        /// Opens the order entry window prefilled with this multi BOM's customer and id.
        /// </summary>
        public void CreateOrder()
        {
            OrdersEditableListViewModel ordersEditableListViewModel = null;

            // The new order view is given a null list view model.
            var casesOrderFromMultiBomAdd = new CasesOrderFromMultiBomAdd(ordersEditableListViewModel, DbContext);
            (casesOrderFromMultiBomAdd.DataContext as CasesOrderFromMultiBomViewModel).CustomerId = Model.Entity.CustomerId;
            (casesOrderFromMultiBomAdd.DataContext as CasesOrderFromMultiBomViewModel).MultiBomId = Model.Entity.Id;
              
            var winChild = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(casesOrderFromMultiBomAdd);
            winChild.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // OpenWindow is used rather than a dialog, so the order window opens without blocking
            // this editor.
            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(winChild, "Orders.OrderAdd.Title.Label");
        }

        /// <summary>
        /// An order can be created only for a saved multi BOM whose customer exists, is not deleted
        /// and is not of the Prospect customer type configured in settings.
        /// </summary>
        private bool CanCreateOrder()
        {
            // Id null or 0 means the record has never been saved, so the query below is skipped.
            if (!MathExtensions.IsNullOrZero(Model.Entity.Id))
            {
                var customerTypeProspectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
                var customer = DbContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault();

                // A deleted or missing customer gives null and disables the command.
                return customer != null && customer.CustomerTypeId != customerTypeProspectId;
            }
            return false;

        }

        /// <summary>
        /// Model.Validate is evaluated each time the command state is refreshed, so conversion
        /// becomes available only once the current edits are valid.
        /// </summary>
        private bool CanConvertFromEstimateBom()
        {
            return !Model.Entity.IsNew && Model.Entity.BomStatusId == BomStatusModel.GetEstimateStatusId() && Model.Validate();
        }

        /// <summary>
        /// Promotes an estimate to production status: after confirmation and a save, the record is
        /// reloaded in a separate context, a new code is generated and its non-deleted, non-generic
        /// component BOMs and its assembly BOMs are recoded, then everything is saved and reopened
        /// in a new window.
        /// </summary>
        private async Task ConvertFromEstimateBom()
        {
            #region Area di conferma
            var mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };

            // Declining leaves the record unchanged and keeps the window open.
            MessageDialogResult result = await ((MetroWindow)Window).ShowMessageAsync(ERP.Core.Properties.Resources.Dialogs_AreYouSure_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, mySettings);
            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }
            #endregion

            // Unsaved edits are written first through the shared context, so the reload below in a
            // fresh context sees them; a failed save stops here.
            var savedMultiBomModel = this.Model.Save(DbContext);

            if (savedMultiBomModel == null) return;

            StringBuilder sb = new StringBuilder();

            // Progress text accumulates in sb, and each step re-sets the whole text so the dialog
            // shows the full log so far.
            var loader = await ((MetroWindow)Window).ShowProgressAsync(string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            sb.AppendLine("Imposto la nuovo codifica alla scheda " + Model.Entity.Code);
            string errorMessage = null;
            loader.SetMessage(sb.ToString());            
            // Gives the UI thread a turn so the updated progress text can render before the next
            // step.
            await Task.Delay(1);
            
            try
            {
                // Work is done on a fresh context with a new MultiBomModel, so the open Model
                // keeps its old estimate code; the code replacements below depend on that.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    using (var multiBomModel = new MultiBomModel(Model.Entity.Id, dbContext, DefaultIncludes))
                    {
                        multiBomModel.InitializeBomModel(dbContext);

                        // The new status is read from BomStatusModel; the component and assembly
                        // BOMs below copy it.
                        multiBomModel.Entity.BomStatusId = BomStatusModel.GetFirstProductionOrderStatusId();
                        // Code is emptied first; whatever SetMultiBomCode then leaves in
                        // Entity.Code is copied to the BOM code and to the product external code.
                        multiBomModel.Entity.Code = string.Empty;
                        // The code depends on the output product group of the last routing and on
                        // the BOM type; either can be null if the chain is missing.
                        multiBomModel.SetMultiBomCode(dbContext, multiBomModel?.BomModel?.LastBomRoutingDynamic?.ProductGroupIdOut, multiBomModel?.BomModel?.Entity.Type);
                        multiBomModel.BomModel.Entity.Code = multiBomModel.Entity.Code;
                        multiBomModel.BomModel.ProductExternalCode = multiBomModel.Entity.Code;

                        sb.AppendLine(" Alla nuova scheda sarà assegnato il codice " + multiBomModel.Entity.Code);
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);

                        // Codifica Schede Componenti
                        foreach (var multiBomComponent in multiBomModel.Entity.MultiBomComponents.Where(x => !x.IsDeleted).ToList())
                        {
                            // Each component BOM is loaded and saved on a thread-pool thread, and
                            // the loop awaits one before starting the next.
                            await Task.Run(() =>
                            {
                                using (var bomModel = new BomModel(multiBomComponent.BomId, dbContext, BomModel.DefaultEditIncludes))
                                {
                                    sb.AppendLine("     Cambio codice al componente " + bomModel.Entity.Code + "...");
                                    loader.SetMessage(sb.ToString());

                                    // Generic BOMs keep their code and status; the return only
                                    // leaves this lambda, so the loop moves on to the next
                                    // component.
                                    if (bomModel.Entity.IsGeneric)
                                    {
                                        sb.AppendLine("     Nessun cambio, componente generico!");
                                        loader.SetMessage(sb.ToString());
                                        return;
                                    }

                                    // Only the old code substring is replaced. Example: estimate
                                    // code "P123", new code "A500", component code "P123.01"
                                    // becomes "A500.01"; a code without "P123" stays as it was.
                                    bomModel.Entity.Code = bomModel.Entity.Code.Replace(Model.Entity.Code, multiBomModel.Entity.Code);
                                    bomModel.ProductExternalCode = bomModel.Entity.Code;

                                    // Components take the same production status as the multi BOM.
                                    bomModel.BomStatusId = multiBomModel.Entity.BomStatusId;

                                    

                                    bomModel.Save(dbContext);
                                }
                            });
                        }

                        sb.AppendLine(" Cambio codice ai pozzetti...");
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);
                        // Codifica Schede Pozzetto
                        foreach (var multiBomAssembly in multiBomModel.Entity.MultiBomAssemblies.Where(x => !x.IsDeleted).ToList())
                        {
                            await Task.Run(() =>
                            {
                                // Assemblies are recoded like components but with no generic
                                // check. BomId.Value throws if an assembly row has no BOM id.
                                using (var bomModel = new BomModel(multiBomAssembly.BomId.Value, dbContext, BomModel.DefaultEditIncludes))
                                {
                                    sb.AppendLine("     Cambio codice al pozzetto " + bomModel.Entity.Code + "...");
                                    loader.SetMessage(sb.ToString());

                                    bomModel.Entity.Code = bomModel.Entity.Code.Replace(Model.Entity.Code, multiBomModel.Entity.Code);
                                    bomModel.ProductExternalCode = bomModel.Entity.Code;

                                    bomModel.BomStatusId = multiBomModel.Entity.BomStatusId;                                    

                                    bomModel.Save(dbContext);
                                }
                            });
                        }

                        sb.AppendLine("Salvo Scheda Multi Componente " + multiBomModel.Entity.Code);
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);

                        // The underlying BOM is saved before the multi BOM, both on the same
                        // context.
                        var multiBom = await Task.Run(() =>
                        {
                            multiBomModel.BomModel.Save(dbContext);
                            return multiBomModel.Save(dbContext);
                        });

                        if(multiBom != null)
                        {
                            sb.AppendLine("Salvata!");
                            loader.SetMessage(sb.ToString());
                            await Task.Delay(1);

                            // On success the converted record opens in a new maximized edit
                            // window; this window is closed at the end either way.
                            WindowsManager.OpenWindow(new EditWindow(new MultiBomEdit(null, multiBom.Id), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "MultiBoms.MultiBomEdit.Title.Label");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is turned into a message shown after the progress dialog closes,
                // because that dialog cannot be dismissed by the user.
                errorMessage = e.Message;
            }

            // Reached on success and on failure, so the progress dialog is always closed before
            // the window.
            await loader.CloseAsync();
            await Task.Delay(1);
            if (errorMessage != null) await ((MetroWindow)Window).ShowMessageAsync(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), errorMessage);
            // Closes the editor even after an error; only the earlier declined-confirmation and
            // failed-save paths leave it open.
            Window.Close();
        }

        /// <summary>
        /// async void because it overrides a void handler; the duplicate runs only after the prompt
        /// dialog returns true.
        /// </summary>
        public override async void DuplicateCommandAction(MultiBomModel model)
        {
            var promptResult = await DialogsManager.PromptDuplicateDialog(this.Window);
            if (promptResult) await Duplicate(model);
        }

        /// <summary>
        /// Duplicates the multi BOM in a fresh context. After two optional questions (estimate
        /// status, different customer) it copies the multi BOM, its own BOM, its component BOMs and
        /// its assembly BOMs, rewrites assembly row products to the copies, saves once and opens
        /// the result.
        /// </summary>
        public async Task Duplicate(MultiBomModel model)
        {
            // When no estimate status is configured (0 or null) the estimate question is skipped
            // and copies keep the original status.
            var estimateStatusId = BomStatusModel.GetEstimateStatusId();
            if (!MathExtensions.IsNullOrZero(estimateStatusId))
            {
                #region Area di conferma
                var settingsEstimate = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };


                MessageDialogResult resultEstimate = await ((MetroWindow)Window).ShowMessageAsync(App.Resources.GetByKey("Entities.Bom.Properties.DuplicateAsEstimateBom.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settingsEstimate);
                if (resultEstimate != MessageDialogResult.Affirmative)
                {
                    // 0 means "do not force estimate status"; _duplicateMultiBom and _duplicateBom
                    // test for this.
                    estimateStatusId = 0;
                }
                #endregion
            }


            #region Area di conferma
            // Defaults to the current customer; replaced only if the user agrees to pick another.
            int customerId = Model.Entity.CustomerId;
            var settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            MessageDialogResult result = await ((MetroWindow)Window).ShowMessageAsync(Properties.Resources.Customers_CustomerEdit_Title_Label + "?", string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
            if (result == MessageDialogResult.Affirmative)
            {
                using (var customersDynaSearchListViewModel = new ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel(this.Window))
                {
                    // The chosen customer id replaces the default; the search view model is
                    // disposed right after the selection.
                    customerId = await customersDynaSearchListViewModel.SelectItem();
                }
            }
            #endregion

            // A null or zero customer id cancels the whole duplication before anything is written.
            if (MathExtensions.IsNullOrZero(customerId)) return;

            // Mostro anche un loader e stampo le operazioni
            StringBuilder sb = new StringBuilder();
            var loader = await ((MetroWindow)Window).ShowProgressAsync(string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            sb.AppendLine("Inizio Duplicazione Scheda Multi Componente " + Model.Entity.Code);
            string errorMessage = null;
            loader.SetMessage(sb.ToString());
            await Task.Delay(1);



            // Navigation property da duplicare
            // multiBomComponents
            // Skip
            // multiBomAssemblies
            // Custom
            //      - components
            //      - MultiBomAssemblyRow
            try
            {
                // A separate context collects the whole duplicated graph so one SaveChanges at the
                // end writes it; the shared DbContext is left untouched.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A single BomModel is reused for each Duplicate call in this run.
                    using (var utilityBomModel = new BomModel())
                    {
                        // Duplico scheda.
                        var multiBom = await Task.Run(() =>
                        {
                            // Returns an entity that is not yet added to dbContext; it is added
                            // just before SaveChanges.
                            return _duplicateMultiBom(customerId, estimateStatusId, dbContext, Model);
                        });

                        sb.AppendLine(" Alla nuova scheda sarà assegnato il codice " + multiBom.Code);
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);

                        // Duplico Bom
                        sb.AppendLine(" Duplico le informazioni della scheda multi componente...");
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);

                        // Looks up the BOM of the product the copy still points to, i.e. the
                        // source multi BOM's own BOM, before the next step replaces ProductId with
                        // the duplicated BOM's product.
                        var oldMultiBomBomId = await dbContext.Boms.Where(x => x.ProductId == multiBom.ProductId).Select(x => x.Id).FirstOrDefaultAsync();

                        await Task.Run(() =>
                        {
                            // Passing the MultiBom itself as the related entity makes
                            // _duplicateBom give that BOM exactly the new multi BOM code.
                            var duplicatedBom = _duplicateBom(customerId, estimateStatusId, utilityBomModel, oldMultiBomBomId, multiBom.Code, multiBom, out var currentSheetProductId, out var oldBomProductId);
                            multiBom.ProductId = duplicatedBom.ProductId;
                        });

                        // Pairs of (old BOM product id, new BOM product id) collected from
                        // components and assemblies; assembly rows are remapped through it below.
                        List<ValueTuple<int, int>> productIdCodifications = new List<ValueTuple<int, int>>();

                        // Codifica Schede Componenti
                        foreach (var multiBomComponents in multiBom.MultiBomComponents.ToList().GroupBy(x => x.ProductId))
                        {
                            // Reset for each product group: the first duplicated component of a
                            // group sets the product, and every later component in that group
                            // reuses it, so components that shared one product still share one
                            // afterwards.
                            int? currentSheetProductId = null;

                            foreach (var multiBomComponent in multiBomComponents)
                            {
                                // The groups come from a ToList snapshot, so removing deleted
                                // components from the entity collection inside the loop does not
                                // disturb enumeration.
                                if (multiBomComponent.IsDeleted)
                                {
                                    multiBom.MultiBomComponents.Remove(multiBomComponent);
                                }
                                else
                                {
                                    // Per ogni componente devo duplicare la Bom
                                    sb.AppendLine("     Duplico il componente...");
                                    loader.SetMessage(sb.ToString());

                                    await Task.Run(() =>
                                    {
                                        // Runs on a thread-pool thread and writes to
                                        // currentSheetProductId and productIdCodifications, and
                                        // the loop awaits it before continuing.
                                        var duplicatedBom = _duplicateBom(customerId, estimateStatusId, utilityBomModel, multiBomComponent.BomId, multiBom.Code, multiBomComponent, out var currentProductId, out var oldBomProductId);

                                        // For a non-generic component this is the product of the
                                        // first non-deleted component without a routing in the new
                                        // BOM; for a generic one it is the component's existing
                                        // ProductId.
                                        if (currentSheetProductId.IsNullOrZero()) currentSheetProductId = currentProductId;

                                        // A generic component's BOM is returned unchanged, so its
                                        // product id is the same before and after.
                                        if(oldBomProductId == duplicatedBom.ProductId)
                                        {
                                            sb.AppendLine("         Nessuna duplicazione! Scheda generica.");
                                            loader.SetMessage(sb.ToString());
                                        }

                                        // Generic components still record a mapping (old id to the
                                        // same id), which leaves matching assembly rows unchanged.
                                        productIdCodifications.Add(ValueTuple.Create(oldBomProductId, duplicatedBom.ProductId));

                                        // The component now points at the duplicated BOM, or at
                                        // the original BOM when it was generic.
                                        multiBomComponent.BomId = duplicatedBom.Id;
                                        multiBomComponent.ProductId = currentSheetProductId;                                                
                                    });                                    
                                }
                            }
                        }

                        sb.AppendLine(" Duplico le informazioni dei pozzetti...");
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);
                        // Codifica Schede Pozzetto
                        foreach (var multiBomAssembly in multiBom.MultiBomAssemblies.ToList())
                        {
                            // Deleted assemblies are removed from the copy instead of being
                            // duplicated.
                            if (multiBomAssembly.IsDeleted)
                            {
                                multiBom.MultiBomAssemblies.Remove(multiBomAssembly);
                            }
                            else
                            {
                                sb.AppendLine("     Duplico il pozzetto...");
                                loader.SetMessage(sb.ToString());

                                await Task.Run(() =>
                                {
                                    // Assemblies get ".G" codes; their product mapping is added
                                    // before the rows are remapped, so rows can point at products
                                    // of components, earlier assemblies or this one, but not at
                                    // assemblies processed later.
                                    var duplicatedBom = _duplicateBom(customerId, estimateStatusId, utilityBomModel, multiBomAssembly.BomId.Value, multiBom.Code, multiBomAssembly, out var currentProductId, out var oldBomProductId);
                                    productIdCodifications.Add(ValueTuple.Create(oldBomProductId, duplicatedBom.ProductId));
                                    multiBomAssembly.BomId = duplicatedBom.Id;                                    
                                });

                                sb.AppendLine("         Assegno i materiali del pozzetto...");
                                loader.SetMessage(sb.ToString());
                                await Task.Run(() =>
                                {
                                    // In questo caso però devo anche duplicare il MultiBomAssemblyRows a seconda delle corrette assegnazioni
                                    foreach (var multiBomAssemblyRow in multiBomAssembly.MultiBomAssemblyRows.ToList())
                                    {
                                        // Deleted rows are removed from the copy; the loop runs
                                        // over a ToList snapshot so removal is allowed.
                                        if (multiBomAssemblyRow.IsDeleted)
                                        {
                                            multiBomAssembly.MultiBomAssemblyRows.Remove(multiBomAssemblyRow);
                                        }
                                        else
                                        {
                                            // corrispondenza
                                            ValueTuple<int, int>? oldNewProductIdCodification = productIdCodifications.Where(x => x.Item1 == multiBomAssemblyRow.ProductId).FirstOrDefault();
                                            // A miss on the lookup yields the default (0, 0), and
                                            // the Item2 != 0 test leaves such rows unchanged.
                                            // Example: with mappings (10, 55) and (11, 11), a row
                                            // with product 10 becomes 55, product 11 stays 11, and
                                            // product 99 is untouched.
                                            if (oldNewProductIdCodification != null && oldNewProductIdCodification.Value.Item2 != 0) multiBomAssemblyRow.ProductId = oldNewProductIdCodification.Value.Item2;
                                        }
                                    }
                                });


                            }
                        }

                        sb.AppendLine("Salvo Scheda Multi Componente " + multiBom.Code);
                        loader.SetMessage(sb.ToString());
                        await Task.Delay(1);

                        // The duplicated graph is attached only now, so every row, component and
                        // assembly change above goes into this one SaveChanges.
                        dbContext.MultiBoms.Add(multiBom);

                        // The copied notes and attachments below depend on the assemblies having
                        // their new ids, which exist only after this save.
                        var numberOfSavedChanges = dbContext.SaveChanges();
                        if (numberOfSavedChanges != -1)
                        {
                            // Notes and attachments of assemblies are copied only when the
                            // customized-code check returns true; OldId on each assembly names the
                            // source record.
                            if (CustomizedCode.IsLandebex())
                            {
                                foreach (var multiBomAssembly in multiBom.MultiBomAssemblies.Where(x => !x.IsDeleted))
                                {
                                    this._duplicateNotesAndAttachments(dbContext, multiBomAssembly.Id, multiBomAssembly.OldId, "MultiBomAssembly");
                                }
                                dbContext.SaveChanges();
                            }

                            sb.AppendLine("Salvata!");
                            loader.SetMessage(sb.ToString());
                            await Task.Delay(1);
                            // The new multi BOM opens in its own maximized editor, and this window
                            // is closed below.
                            WindowsManager.OpenWindow(new EditWindow(new MultiBomEdit(null, multiBom.Id), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "MultiBoms.MultiBomEdit.Title.Label");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message is kept and shown after the progress dialog closes, then the window
                // closes anyway.
                errorMessage = e.Message;
            }

            await loader.CloseAsync();
            await Task.Delay(1);
            if (errorMessage != null) await ((MetroWindow)Window).ShowMessageAsync(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), errorMessage);
            Window.Close();
        }

        /// <summary>
        /// Copies the multi BOM row through MultiBomModel.Duplicate, sets the chosen customer,
        /// optionally forces estimate status and assigns a new code. The returned entity is not
        /// added to any context here.
        /// </summary>
        private MultiBom _duplicateMultiBom(int customerId, int estimateStatusId, ErpDatabaseContainer dbContext, MultiBomModel oldMultiBomModel)
        {
            using (var multiBomModel = new MultiBomModel())
            {
                // Duplicate receives the caller's context, so the copy belongs with the graph that
                // context later saves.
                var duplicatedMultiBom = multiBomModel.Duplicate(oldMultiBomModel.Entity.Id, dbContext);

                duplicatedMultiBom.CustomerId = customerId;
                // A nonzero estimateStatusId overrides the copied status; 0 keeps it.
                if (!MathExtensions.IsNullOrZero(estimateStatusId))
                {
                    duplicatedMultiBom.BomStatusId = estimateStatusId;
                }

                // The wrapper model exists only to run SetMultiBomCode on the duplicated entity;
                // the code is based on the source model's last routing product group and BOM type.
                using (var newMultiBom = new MultiBomModel(duplicatedMultiBom))
                {
                    newMultiBom.SetMultiBomCode(dbContext, oldMultiBomModel?.BomModel?.LastBomRoutingDynamic?.ProductGroupIdOut, oldMultiBomModel?.BomModel?.Entity.Type);                    
                }

                return duplicatedMultiBom;
            }
        }

        /// <summary>
        /// Duplicates one BOM for a multi BOM, component or assembly and saves it in its own
        /// context. Generic component BOMs are not copied: the original is returned. The out values
        /// give the new sheet product and the source BOM's product, which the caller uses to remap
        /// ids.
        /// </summary>
        private Bom _duplicateBom(int customerId, int estimateStatusId, BomModel utilityBomModel, int oldBomId, string code, BaseEntity relatedEntity, out int? currentSheetProductId, out int oldBomProductId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {

                // Projects only the fields needed later, so the source BOM is not loaded or
                // tracked in full.
                var currentBomInfos = dbContext.Boms.Where(x => x.Id == oldBomId).Select(x => new { Id = x.Id, IsGeneric = x.IsGeneric, ProductId = x.ProductId, Description1 = x.Product.Description1, Description2 = x.Product.Description2, Description3 = x.Product.Description3 }).FirstOrDefault();

                // Duplica multi componente generica
                if (relatedEntity is MultiBomComponent && currentBomInfos.IsGeneric)
                {
                    // Queste bom genriche non hanno un routing - ragionemento aggiuntivo sull'uso dell from e alla dura osservazione delle multi componente
                    currentSheetProductId = (relatedEntity as MultiBomComponent).ProductId;
                    // For a generic component the component's existing ProductId is kept as the
                    // sheet product, and the original BOM from this context is returned with
                    // nothing saved.
                    oldBomProductId = currentBomInfos.ProductId;
                    return dbContext.Boms.Where(x => x.Id == currentBomInfos.Id).First();
                }
                else
                {
                    // The caller's utility BomModel creates the copy inside this method's own
                    // context.
                    var duplicatedBom = utilityBomModel.Duplicate(oldBomId, dbContext);

                    // The destination is cleared only when the customer changes; keeping the same
                    // customer keeps it.
                    if (duplicatedBom.CustomerId != customerId)
                    {
                        duplicatedBom.BomDetail.DestinationId = null;
                    }

                    duplicatedBom.CustomerId = customerId;

                    using (var bomModel = new BomModel(duplicatedBom))
                    {
                        // AfterDuplicate runs before the descriptions, status and code are set.
                        bomModel.AfterDuplicate();

                        // Passes the source BOM id and its three product descriptions to the new
                        // BOM, using the view model's shared DbContext.
                        bomModel.ParseFromOriginalBomModel(DbContext, currentBomInfos.Id, currentBomInfos.Description1, currentBomInfos.Description2, currentBomInfos.Description3, true);

                        // Same rule as for the multi BOM: 0 keeps the copied status.
                        if (!MathExtensions.IsNullOrZero(estimateStatusId))
                        {
                            bomModel.BomStatusId = estimateStatusId;
                        }

                        // The multi BOM's own BOM takes exactly the multi BOM code.
                        if (relatedEntity is MultiBom)
                        {
                            bomModel.Entity.Code = code;
                            bomModel.ProductExternalCode = bomModel.Entity.Code;
                        }

                        if (relatedEntity is MultiBomComponent)
                        {
                            // Components are numbered "code." plus two digits. Codes under
                            // "code.G" belong to assemblies and are not counted. Example: code
                            // "A500" with "A500.01" and "A500.02" existing gives "A500.03".
                            var newCode = code + ".";
                            var newGroupCode = newCode + "G";
                            // This count runs on the shared DbContext, which sees only rows
                            // already in the database, not BOMs saved earlier in this run through
                            // other contexts.
                            var numberOfComponentBoms = DbContext.Boms.Where(x => x.Code.StartsWith(newCode) && !x.Code.StartsWith(newGroupCode)).Count() + 1;

                            // The {1:00} format pads to at least two digits, so 7 becomes "07" and
                            // 100 stays "100".
                            bomModel.Entity.Code = String.Format("{0}{1:00}", newCode, numberOfComponentBoms);
                            bomModel.ProductExternalCode = bomModel.Entity.Code;
                        }
                        if (relatedEntity is MultiBomAssembly)
                        {
                            // Assemblies are numbered "code.G" plus two digits.
                            var newCode = code + ".G";
                            // The count only sets the starting number; gaps in the numbering can
                            // make it collide with an existing code, which the loop below handles.
                            int numberOfGroupBoms = dbContext.Boms.Where(x => x.Code.StartsWith(newCode)).Count() + 1;

                            bomModel.Entity.Code = String.Format("{0}{1:00}", newCode, numberOfGroupBoms); 

                            // Steps forward until the code is unused. Example: "A500.G01" and
                            // "A500.G03" exist; the count gives 3, "A500.G03" is taken, so the
                            // code becomes "A500.G04".
                            while(dbContext.Boms.Any(x => x.Code == bomModel.Entity.Code))
                            {
                                bomModel.Entity.Code = String.Format("{0}{1:00}", newCode, ++numberOfGroupBoms);
                            }

                            bomModel.ProductExternalCode = bomModel.Entity.Code;
                        }

                        // Saved in this method's context; the out values and the note copies below
                        // are based on the saved BOM.
                        var savedBom = bomModel.Save(dbContext);

                        // The sheet product is the first non-deleted component with no routing;
                        // FirstOrDefault gives null when there is none.
                        currentSheetProductId = bomModel.Entity.BomComponents.Where(x => !x.BomRoutingId.HasValue).Where(x => !x.IsDeleted).Select(x => x.ProductId).FirstOrDefault();
                        oldBomProductId = currentBomInfos.ProductId;

                        // Notes and attachments are copied only when the save succeeded and the
                        // customized-code check is true, for the BOM, each non-deleted component
                        // and each component's routing.
                        if (savedBom != null && CustomizedCode.IsLandebex())
                        {
                            this._duplicateNotesAndAttachments(dbContext, savedBom.Id, oldBomId, "Bom");

                            foreach (var bomComponent in savedBom.BomComponents.Where(x => !x.IsDeleted))
                            {
                                this._duplicateNotesAndAttachments(dbContext, bomComponent.Id, bomComponent.OldId, "BomComponent");
                                if (bomComponent.BomRouting != null)
                                {
                                    this._duplicateNotesAndAttachments(dbContext, bomComponent.BomRouting.Id, bomComponent.BomRouting.OldId, "BomRouting");
                                }
                            }

                            // The copies queued by _duplicateNotesAndAttachments are written only
                            // by this SaveChanges.
                            dbContext.SaveChanges();
                        }

                        return savedBom;
                    }

                }
            }
        }

        /// <summary>
        /// Queues copies of the notes and attachments of one record for another record of the same
        /// entity type. The caller must call SaveChanges afterwards.
        /// </summary>
        private void _duplicateNotesAndAttachments(ErpDatabaseContainer dbContext, int newTableRecordId, int oldtableRecordId, string entityName)
        {
            // Matches on record id and entity name together, because TableRecordId alone is shared
            // by records of different tables. Deleted notes are not copied.
            var notes = dbContext.Notes.Where(x => x.TableRecordId == oldtableRecordId).Where(x => x.NoteUsage.EntityName == entityName).Where(x => !x.IsDeleted).AsNoTracking().ToList();
            // AsNoTracking makes these detached instances, so changing TableRecordId does not
            // alter the originals.
            notes.ForEach(x => x.TableRecordId = newTableRecordId);
            // AddRange marks the detached copies as Added, so the next SaveChanges inserts them
            // for the new record and the source notes stay where they were.
            dbContext.Notes.AddRange(notes);

            var attachments = dbContext.Attachments.Where(x => x.TableRecordId == oldtableRecordId).Where(x => x.AttachmentType.EntityName == entityName).Where(x => !x.IsDeleted).AsNoTracking().ToList();
            attachments.ForEach(x => x.TableRecordId = newTableRecordId);
            dbContext.Attachments.AddRange(attachments);
        }

        #region IDisposable Support
        /// <summary>
        /// Guards against disposing the child view models twice when Dispose is called more than
        /// once.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Releases the underlying BOM model and every child view model, setting the fields to null
        /// and resetting the cached counts so a later read finds nothing stale.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first and on every call, before the disposedValue guard.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The BomModel is disposed, but the reference stays on Model.
                    if (this.Model.BomModel != null)
                    {
                        this.Model.BomModel.Dispose();
                    }
                    if (_multiBomComponentsInnerEditableListViewModel != null)
                    {
                        _multiBomComponentsInnerEditableListViewModel.Dispose();
                        _multiBomComponentsInnerEditableListViewModel = null;
                    }
                    if (_accessoryMultiBomComponentsInnerEditableListViewModel != null)
                    {
                        _accessoryMultiBomComponentsInnerEditableListViewModel.Dispose();
                        _accessoryMultiBomComponentsInnerEditableListViewModel = null;
                    }
                    if (_multiBomAssembliesInnerEditableListViewModel != null)
                    {
                        _multiBomAssembliesInnerEditableListViewModel.Dispose();
                        _multiBomAssembliesInnerEditableListViewModel = null;
                    }
                    if (_bomViewModelFieldsManagement != null)
                    {
                        _bomViewModelFieldsManagement.Dispose();
                        _bomViewModelFieldsManagement = null;
                    }
                    if (_bomComponentsInnerViewModel != null)
                    {
                        _bomComponentsInnerViewModel.Dispose();
                        _bomComponentsInnerViewModel = null;
                    }
                    if (_productCategoriesSearchListViewModel != null)
                    {
                        _productCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                    if (_palletTypesSearchListViewModel != null)
                    {
                        _palletTypesSearchListViewModel.Dispose();
                        _palletTypesSearchListViewModel = null;
                    }
                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }
                    if (_purchaseSuppliersSearchListViewModel != null)
                    {
                        _purchaseSuppliersSearchListViewModel.Dispose();
                        _purchaseSuppliersSearchListViewModel = null;
                    }
                    if (_requestQualitiesSearchListViewModel != null)
                    {
                        _requestQualitiesSearchListViewModel.Dispose();
                        _requestQualitiesSearchListViewModel = null;
                    }
                    if (_productionQualitiesSearchListViewModel != null)
                    {
                        _productionQualitiesSearchListViewModel.Dispose();
                        _productionQualitiesSearchListViewModel = null;
                    }
                    if (_notesViewModelDataContext != null)
                    {
                        _notesViewModelDataContext.Dispose();
                        _notesViewModelDataContext = null;
                        // The count is reset together with its data context, so a later read
                        // starts from null instead of a cached value.
                        _notesCount = null;
                    }
                    if (_attachmentsViewModelDataContext != null)
                    {
                        _attachmentsViewModelDataContext.Dispose();
                        _attachmentsViewModelDataContext = null;
                        _attachmentsCount = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
