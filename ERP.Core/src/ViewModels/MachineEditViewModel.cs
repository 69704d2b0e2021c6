/*
 * Backs the edit form for a single machine. The constructor loads the machine and its child
 * collections through MachineModel on the shared DbContext. Child lists, product pickers and combo
 * item dictionaries are each built lazily on first access and then cached. The child lists and
 * pickers read or write Model.Entity, so they only work once the constructor has assigned Model.
 * The two pickers write the chosen product into ProductId or PrintingPlateProductId through setter
 * callbacks. Saving goes through Model.Save, cancelling reloads the entity, and deletion is
 * allowed only when no other table still references the machine.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.MachineAvailableFlutes;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Enums;
using FluentValidation;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Generic edit view model typed by the business model MachineModel and the persisted entity
    /// Machine; the base type supplies Model, DbContext, SourceEditableListViewModel and the dialog
    /// helpers used below.
    /// </summary>
    public class MachineEditViewModel : BaseEditViewModel<MachineModel, Machine>
    {
        /// <summary>
        /// The selected product group lives only in this view model, not in the entity; it drives
        /// the product picker and decides when the current product selection must be dropped.
        /// </summary>
        private int? _productGroupId;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Same role as _productGroupId, but for the printing plate picker.
        /// </summary>
        private int? _printingPlateProductGroupId;
        private ProductGroupsProductCategoriesViewModel _printingPlateProductGroupsProductCategoriesViewModel;

        private BagsMachineHeightsInnerEditableListViewModel _bagsMachineHeightsInnerEditableListViewModel;
        private ToolsMachines.MachineSectionsInnerEditableListViewModel _machineSectionsInnerEditableListViewModel;
        private ToolsMachines.MachineAdjustmentsInnerEditableListViewModel _machineAdjustmentsInnerEditableListViewModel;
        private ToolsMachines.MachineAdjustmentsInnerEditableListViewModel _setUpMachineAdjustmentsInnerEditableListViewModel;
        private MachineAvailableFlutesInnerEditableListViewModel _machineAvailableFlutesInnerEditableListViewModel;
        private ToolsMachines.MachineMaterialsInnerEditableListViewModel _inputMachineMaterialsInnerEditableListViewModel;
        private ToolsMachines.MachineMaterialsInnerEditableListViewModel _outputMachineMaterialsInnerEditableListViewModel;
        private ToolsMachines.MachineProcessingsInnerEditableListViewModel _machineProcessingsInnerEditableListViewModel;
        private LotMachineWastesInnerEditableListViewModel _lotMachineWastesInnerEditableListViewModel;

        private Dictionary<int, string> _machineGroupsComboItems;
        private Dictionary<int, string> _speedMeasureUnitsComboItems;
        private Dictionary<int, string> _machineCuttingModesComboItems;
        private Dictionary<int, string> _machinePrintingModesComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        /// <summary>
        /// Set once in the constructor: true when the machine has fewer than 300 non-deleted
        /// adjustments. Both adjustment lists read it when they are first created, which happens
        /// after the constructor.
        /// </summary>
        private bool _areAdjustmentsIncluded;

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                // Nothing is cleared when no product is selected or the group is set to null; a
                // null group keeps the current product.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue)
                {
                    // Example: the selected product belongs to group 5 and the user picks group 7.
                    // The product and category selections are cleared, ProductId becomes 0, and
                    // the product search reruns with the old product code as its filter text, so
                    // products with that code can be picked from the new group.
                    if (_productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                    {
                        string productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                        ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                        // This writes the entity directly instead of going through the ProductId
                        // setter, so the picker is not refreshed at this point.
                        Model.Entity.ProductId = 0;
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                    }
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        /// <summary>
        /// Lazily created picker wired through callbacks. The group setter goes through
        /// ProductGroupId so the clearing logic above runs. The group getter turns a null group
        /// into 0. The product setter turns a null product into 0 via GetValueOrDefault.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel => _productGroupsProductCategoriesViewModel
                ?? (_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                    value => { ProductGroupId = value; },
                    () => ProductGroupId ?? default(int),
                    null,
                    null,
                    value => { ProductId = value.GetValueOrDefault(); },
                    () => ProductId));
        /// <summary>
        /// Reads and writes the entity's ProductId directly; the setter notifies the picker rather
        /// than raising a change on this view model.
        /// </summary>
        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                Model.Entity.ProductId = value;
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }
        /// <summary>
        /// nameof yields the plain strings "ProductGroupId" and "ProductId", which are raised as
        /// change notifications on the picker so that its bindings re-read the values.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
        }

        /// <summary>
        /// Mirrors ProductGroupId for the printing plate picker; a group change clears the plate
        /// product, sets PrintingPlateProductId to 0 and refilters by the old product code.
        /// </summary>
        public int? PrintingPlateProductGroupId
        {
            get => _printingPlateProductGroupId;
            set
            {
                _printingPlateProductGroupId = value;

                if (PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _printingPlateProductGroupId.HasValue)
                {
                    if (_printingPlateProductGroupId != PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                    {
                        string productCode = PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                        PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                        PrintingPlateProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                        Model.Entity.PrintingPlateProductId = 0;
                        PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                        PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                    }
                }

                NotifyPropertyChanged(nameof(PrintingPlateProductGroupId));
            }
        }
        /// <summary>
        /// Created once. The filters and permission below are therefore added exactly once and are
        /// not stacked on repeated access.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel PrintingPlateProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_printingPlateProductGroupsProductCategoriesViewModel == null)
                {
                    _printingPlateProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { PrintingPlateProductGroupId = value; },
                        () => PrintingPlateProductGroupId ?? default(int),
                        null,
                        null,
                        value => { PrintingPlateProductId = value.GetValueOrDefault(); },
                        () => PrintingPlateProductId);

                    // The printing plate product type id comes from application settings. Both the
                    // group search and the product search are restricted to it, and adding new
                    // products from this picker is disabled.
                    int printingPlate = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:PrintingPlate");
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == printingPlate);
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == printingPlate);
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }
                return _printingPlateProductGroupsProductCategoriesViewModel;
            }
        }
        public int? PrintingPlateProductId
        {
            get => Model.Entity.PrintingPlateProductId;
            set
            {
                Model.Entity.PrintingPlateProductId = value;
                RefreshPrintingPlateProductGroupsProductCategoriesViewModel();
            }
        }
        /// <summary>
        /// Raises the same two names as the product picker refresh. The notification targets the
        /// picker's own members, not this class's PrintingPlate properties.
        /// </summary>
        public void RefreshPrintingPlateProductGroupsProductCategoriesViewModel()
        {
            PrintingPlateProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            PrintingPlateProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
        }

        /// <summary>
        /// Unlike the other child lists, this one also receives the machine id.
        /// </summary>
        public BagsMachineHeightsInnerEditableListViewModel BagsMachineHeightsInnerEditableListViewModel => _bagsMachineHeightsInnerEditableListViewModel
            ?? (_bagsMachineHeightsInnerEditableListViewModel = new BagsMachineHeightsInnerEditableListViewModel(Model.Entity.BagsMachineHeights, DbContext, Model.Entity.Id));
        public ToolsMachines.MachineSectionsInnerEditableListViewModel MachineSectionsInnerEditableListViewModel => _machineSectionsInnerEditableListViewModel
            ?? (_machineSectionsInnerEditableListViewModel = new ToolsMachines.MachineSectionsInnerEditableListViewModel(Model.Entity.MachineSections, DbContext));
        /// <summary>
        /// This list and SetUpMachineAdjustmentsInnerEditableListViewModel share the same
        /// MachineAdjustments collection and DbContext. They differ only by the boolean passed
        /// here: true for this list, false for the set-up list.
        /// </summary>
        public ToolsMachines.MachineAdjustmentsInnerEditableListViewModel MachineAdjustmentsInnerEditableListViewModel => _machineAdjustmentsInnerEditableListViewModel
            ?? (_machineAdjustmentsInnerEditableListViewModel = new ToolsMachines.MachineAdjustmentsInnerEditableListViewModel(Model.Entity, Model.Entity.MachineAdjustments, DbContext, true, _areAdjustmentsIncluded));
        public ToolsMachines.MachineAdjustmentsInnerEditableListViewModel SetUpMachineAdjustmentsInnerEditableListViewModel => _setUpMachineAdjustmentsInnerEditableListViewModel
            ?? (_setUpMachineAdjustmentsInnerEditableListViewModel = new ToolsMachines.MachineAdjustmentsInnerEditableListViewModel(Model.Entity, Model.Entity.MachineAdjustments, DbContext, false, _areAdjustmentsIncluded));
        public MachineAvailableFlutesInnerEditableListViewModel MachineAvailableFlutesInnerEditableListViewModel => _machineAvailableFlutesInnerEditableListViewModel
            ?? (_machineAvailableFlutesInnerEditableListViewModel = new ViewModels.MachineAvailableFlutes.MachineAvailableFlutesInnerEditableListViewModel(Model.Entity.AvailableFlutes, DbContext));
        /// <summary>
        /// The input and output material lists share the MachineMaterials collection; the input
        /// list passes true and the output list passes false.
        /// </summary>
        public ToolsMachines.MachineMaterialsInnerEditableListViewModel InputMachineMaterialsInnerEditableListViewModel => _inputMachineMaterialsInnerEditableListViewModel
            ?? (_inputMachineMaterialsInnerEditableListViewModel = new ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel(Model.Entity.MachineMaterials, DbContext, true));
        public ToolsMachines.MachineMaterialsInnerEditableListViewModel OutputMachineMaterialsInnerEditableListViewModel => _outputMachineMaterialsInnerEditableListViewModel
            ?? (_outputMachineMaterialsInnerEditableListViewModel = new ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel(Model.Entity.MachineMaterials, DbContext, false));
        public ToolsMachines.MachineProcessingsInnerEditableListViewModel MachineProcessingsInnerEditableListViewModel => _machineProcessingsInnerEditableListViewModel
            ?? (_machineProcessingsInnerEditableListViewModel = new ViewModels.ToolsMachines.MachineProcessingsInnerEditableListViewModel(Model.Entity.MachineProcessings, DbContext));
        public LotMachineWastesInnerEditableListViewModel LotMachineWastesInnerEditableListViewModel => _lotMachineWastesInnerEditableListViewModel
            ?? (_lotMachineWastesInnerEditableListViewModel = new ViewModels.LotMachineWastesInnerEditableListViewModel(Model.Entity.LotMachineWastes, DbContext));
        /// <summary>
        /// The query keeps non-deleted combo box items whose parent ComboBox description is
        /// "MachineGroups", including the ComboBox navigation. It maps each item Id to the text
        /// looked up by its resource key. ToDictionary materialises the results before the model is
        /// disposed, so the cached dictionary outlives the using block and is built only once per
        /// view model.
        /// </summary>
        public Dictionary<int, string> MachineGroupsComboItems
        {
            get
            {
                if (_machineGroupsComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _machineGroupsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineGroups", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineGroupsComboItems;
            }
        }
        /// <summary>
        /// Same pattern as MachineGroupsComboItems, filtered on "MachinesSpeedMeasureUnits".
        /// </summary>
        public Dictionary<int, string> SpeedMeasureUnitsComboItems
        {
            get
            {
                if (_speedMeasureUnitsComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _speedMeasureUnitsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachinesSpeedMeasureUnits", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _speedMeasureUnitsComboItems;
            }
        }
        /// <summary>
        /// Same pattern, filtered on "MachineCuttingModes".
        /// </summary>
        public Dictionary<int, string> MachineCuttingModesComboItems
        {
            get
            {
                if (_machineCuttingModesComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _machineCuttingModesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineCuttingModes", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineCuttingModesComboItems;
            }
        }
        public Dictionary<int, string> MachinePrintingModesComboItems
        {
            get
            {
                if (_machinePrintingModesComboItems == null)
                {
                    using (new ComboBoxItemModel())
                    {
                        // Built from the PrintingMode enum rather than the database. Each key is
                        // the member's integer value and each label is the member's name as
                        // declared, not a resource lookup.
                        _machinePrintingModesComboItems = EnumExtensions.GetAllItems<PrintingMode>()
                            .Select(x => new { Key = (int)x, Value = Enum.GetName(typeof(PrintingMode), x) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinePrintingModesComboItems;
            }
        }
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel model = new BusinessUnitModel())
                    {
                        // Every non-deleted business unit is listed with no navigation includes.
                        // The label joins code and description; for example, code "BU1" with
                        // description "Main" gives "BU1 - Main".
                        _businessUnitsComboItems = model.GetEntities(x => !x.IsDeleted, null)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _businessUnitsComboItems;
            }
        }
        /// <summary>
        /// Not cached; InstallationUtils is asked again on every read.
        /// </summary>
        public bool IsBagsFactory => InstallationUtils.IsBagsFactory();
        /// <summary>
        /// PrintingUnits and PaintingUnits keep each other non-null. Example: both are null and the
        /// user clears PrintingUnits. It is stored as 0, PaintingUnits is filled with 0, and both
        /// notifications fire.
        /// </summary>
        public int? PrintingUnits
        {
            get => Model.Entity.PrintingUnits;
            set
            {
                Model.Entity.PrintingUnits = value;
                if (!value.HasValue)
                    Model.Entity.PrintingUnits = 0;
                // Because null is coerced to 0 just above, this branch runs on every set; it only
                // acts when PaintingUnits is still empty.
                if (Model.Entity.PrintingUnits.HasValue)
                {
                    if (!Model.Entity.PaintingUnits.HasValue)
                    {
                        Model.Entity.PaintingUnits = 0;
                        NotifyPropertyChanged(nameof(PaintingUnits));
                    }
                }
                NotifyPropertyChanged(nameof(PrintingUnits));
            }
        }
        /// <summary>
        /// Mirror of PrintingUnits. Setting this fills an empty PrintingUnits with 0, and a null
        /// value is stored as 0.
        /// </summary>
        public int? PaintingUnits
        {
            get => Model.Entity.PaintingUnits;
            set
            {
                Model.Entity.PaintingUnits = value;
                if (!value.HasValue)
                    Model.Entity.PaintingUnits = 0;
                if (Model.Entity.PaintingUnits.HasValue)
                {
                    if (!Model.Entity.PrintingUnits.HasValue)
                    {
                        Model.Entity.PrintingUnits = 0;
                        NotifyPropertyChanged(nameof(PrintingUnits));
                    }
                }
                NotifyPropertyChanged(nameof(PaintingUnits));
            }
        }

        public MachineEditViewModel(IEditableListViewModel<MachineModel, Machine> editableListViewModel, int machineId)
            : base(editableListViewModel: editableListViewModel, entityId: machineId)
        {
            // Navigation paths to eager-load with the machine. The last entry resolves to the
            // string "MachineProcessings.MachineMeasure", which loads each processing's measure.
            List<string> includes = new List<string>()
            {
                nameof(Machine.Product),
                nameof(Machine.MachineSections),
                nameof(Machine.MachineMaterials),
                nameof(Machine.AvailableFlutes),
                nameof(Machine.MachineProcessings),
                nameof(Machine.LotMachineWastes),
                nameof(Machine.BagsMachineHeights),
                nameof(Machine.MachineMeasure),
                nameof(Machine.MachineProcessings) + "." + nameof(Machine.MachineMeasure)
            };

            // Example: 299 non-deleted adjustments puts them in the eager-load includes; 300 or
            // more skips the include and loads only the rows below.
            _areAdjustmentsIncluded = DbContext.MachineAdjustments.Where(x => x.MachineId == machineId && !x.IsDeleted).Count() < 300;
            if (!_areAdjustmentsIncluded)
            {
                // For large machines, only adjustments with no father id or no father row are
                // loaded into the same DbContext. This query does not filter on IsDeleted.
                DbContext.MachineAdjustments.Where(x => x.MachineId == machineId && (x.FatherMachineAdjustmentId == null || x.FatherMachineAdjustment == null)).Load();
            }
            else
            {
                includes.Add(nameof(Machine.MachineAdjustments));
            }

            // The model uses the view model's DbContext, so the adjustments loaded above and every
            // child list share one change tracker with the machine entity.
            Model = new MachineModel(machineId, DbContext, includes);

            // Runs only after Model is assigned, because the lazy properties it may touch read
            // Model.Entity.
            InitializeViewModel();
        }

        /// <summary>
        /// Nothing here is awaited, so the method completes synchronously. A null result from
        /// Model.Save is reported as a failed save. On success, the source list is refiltered when
        /// one exists.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // Ribbon support survives only for machines in the group whose id is configured as
            // Corrugator. Example: the setting is 12 and MachineGroupId is 12, so the flag is
            // kept; with MachineGroupId 7 it is forced to false.
            Model.Entity.AreRibbonsSupported = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator") == Model.MachineGroupId ? Model.Entity.AreRibbonsSupported : false;

            Machine machine = Model.Save(DbContext);
            if (machine != null)
            {
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Runs one existence query per table and stops at the first match. Soft-deleted rows never
        /// block deletion; any non-deleted row naming this machine does.
        /// </summary>
        public override bool CanDelete()
        {
            // Validation for deleting, checking if it occurs in other exclusive zones
            if (DbContext.BomRoutings.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;
            if (DbContext.ProductTransactions.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;
            if (DbContext.ProductionOrderRowRoutings.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;
            if (DbContext.ProductionOrderRowRoutingStatus.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;
            if (DbContext.ProductionOrderRowRoutingCombinationStatus.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;
            if (DbContext.MachineCatalogs.Any(x => x.MachineId == Model.Entity.Id && !x.IsDeleted)) return false;

            return true;
        }

        /// <summary>
        /// ReloadAsync acts only on the machine's own entry, restoring its stored values from the
        /// database. It runs after the dialog close has been dispatched.
        /// </summary>
        public override async System.Threading.Tasks.Task CancelAsync()
        {
            // We force the dialog to close in the UI thread so it is only executed once DialogHost.Open has finished in the UI thread.
            // Otherwise we would face a race condition.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            // Reload updated content from the datasource
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
