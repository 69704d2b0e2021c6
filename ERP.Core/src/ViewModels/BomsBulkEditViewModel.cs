/*
 * Finds bills of materials through many optional filters and applies the same edits to every
 * selected one in a single save. LoadBoms builds one query from the filter properties, narrows it
 * by the session's user type, and fills Models with BomModel wrappers whose entities stay detached
 * once their context is disposed. The user ticks rows, or uses SelectAll, and fills the New/Edit
 * properties. Save then attaches each selected entity to a fresh context, writes only the values
 * that were given, calls SaveChanges once and reloads. CanSave guards that save and also rebuilds
 * the alarm-stock editor for the selected products' group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.ProductDepositAlarmStocks;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class BomsBulkEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the three packing factors and their product. Each factor setter
        /// recomputes the pallet quantity, so these must stay behind their properties.
        /// </summary>
        private int? _newQuantityPerBundle;
        private int? _newBundlesPerLayer;
        private int? _newLayersPerPallet;
        private int? _newQuantityPerPallet;

        /// <summary>
        /// Created lazily with product group 0, then replaced by CanSave. Every instance shares
        /// _productDepositAlarmStocks, so rows edited in one instance survive the rebuild.
        /// </summary>
        private ProductDepositAlarmStocksInnerEditableListViewModel _productDepositAlarmStocksInnerEditableListViewModel;
        private DelegateCommand _loadBomsCommand;
        private DelegateCommand _saveCommand;

        private DelegateCommand _addMaterialToSearchCommand;
        private DelegateCommand _removeMaterialToSearchCommand;

        /// <summary>
        /// Each pair is a material replacement row: Item1 is the product looked for, Item2 the
        /// product that replaces it. LoadBoms filters only on the Item1 products, while Save uses
        /// both.
        /// </summary>
        private ObservableCollection<Tuple<ProductSelectionViewModel, ProductSelectionViewModel>>
            _productSelectionListViewModel;

        /// <summary>
        /// Holds the edited per-deposit alarm rows that Save applies to every selected BOM's
        /// product. Save never clears it, so the rows stay until the user removes them.
        /// </summary>
        private ObservableCollection<ProductDepositAlarmStock>
            _productDepositAlarmStocks = new ObservableCollection<ProductDepositAlarmStock>();

        /// <summary>
        /// Backing field for SelectAll; its setter pushes the value to every loaded model.
        /// </summary>
        private bool _selectAll;

        /// <summary>
        /// Filter criteria read by LoadBoms. A null value adds no condition for that field, and
        /// each non-null value narrows the result further.
        /// </summary>
        public int? CustomerId { get; set; }
        public int? StatusId { get; set; }
        public int? PalletTypeId { get; set; }
        public int? ProductionQualityId { get; set; }
        public int? RequestQualityId { get; set; }
        public int? QuantityPerBundle { get; set; }
        public int? QuantityPerPallet { get; set; }
        public int? FluteDefinitionId { get; set; }

        public int? CertificationId { get; set; }

        public int? DeclarationId { get; set; }
        public int? PurchaseSupplierId { get; set; }
        public int? PurchaseSupplierPFId { get; set; }
        public int? MachineId { get; set; }


        /// <summary>
        /// Each get runs a fresh query on DbContext over non-deleted rows and builds a new
        /// dictionary, so a bound combo sees rows added since the last read.
        /// </summary>
        public Dictionary<int, string> StatusComboItems => DbContext.BomStatus
            .Where(x => !x.IsDeleted)
            .ToDictionary(x => x.Id, x => x.Description);

        /// <summary>
        /// The display text joins the code and the flute with " - ".
        /// </summary>
        public Dictionary<int, string> FluteDefinitionsComboItems => DbContext.FluteDefinitions
            .Where(x => !x.IsDeleted)
            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);

        public Dictionary<int, string> CertificationsComboItems => DbContext.Certifications
            .Where(x => !x.IsDeleted)
            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);

        public Dictionary<int, string> DeclarationsComboItems => DbContext.Declarations
            .Where(x => !x.IsDeleted)
            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
        public Dictionary<int, string> MachinesComboItems => DbContext.Machines
            .Where(x => !x.IsDeleted)
            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);

        /// <summary>
        /// Edit values that Save writes to each selected BOM. Null leaves the field untouched; for
        /// certification, declaration, packing and pallet dimensions, zero leaves it untouched as
        /// well.
        /// </summary>
        public int? NewPalletTypeId { get; set; }

        public int? NewCustomerId { get; set; }

        public int? NewStatusId { get; set; }

        public int? ProductionQualityEditId { get; set; }

        public int? RequestQualityEditId { get; set; }

        public int? EditPurchaseSupplierId { get; set; }

        public int? EditPurchaseSupplierPFId { get; set; }

        public int? CertificationEditId { get; set; }

        public int? DeclarationEditId { get; set; }

        /// <summary>
        /// Pallet dimensions for the last routing. CanSave requires all three once any one of them
        /// is non-zero.
        /// </summary>
        public int? NewPalletOverallWidth { get; set; }

        public int? NewPalletOverallLength { get; set; }

        public int? NewPalletOverallHeight { get; set; }

        /// <summary>
        /// Setting any of the three factors recomputes NewQuantityPerPallet as their product.
        /// Lifted nullable multiplication gives null while any factor is null; for example, 10 per
        /// bundle, 4 bundles per layer and 5 layers give 200.
        /// </summary>
        public int? NewQuantityPerBundle
        {
            get => _newQuantityPerBundle;
            set
            {
                _newQuantityPerBundle = value;
                // This runs before the factor's own change notification, so the pallet quantity is
                // already updated when listeners hear about the factor.
                NewQuantityPerPallet = NewQuantityPerBundle * NewBundlesPerLayer * NewLayersPerPallet;
                NotifyPropertyChanged(nameof(NewQuantityPerBundle));
            }
        }

        public int? NewBundlesPerLayer
        {
            get => _newBundlesPerLayer;
            set
            {
                _newBundlesPerLayer = value;
                NewQuantityPerPallet = NewQuantityPerBundle * NewBundlesPerLayer * NewLayersPerPallet;
                NotifyPropertyChanged(nameof(NewBundlesPerLayer));
            }
        }

        public int? NewLayersPerPallet
        {
            get => _newLayersPerPallet;
            set
            {
                _newLayersPerPallet = value;
                NewQuantityPerPallet = NewQuantityPerBundle * NewBundlesPerLayer * NewLayersPerPallet;
                NotifyPropertyChanged(nameof(NewLayersPerPallet));
            }
        }

        /// <summary>
        /// Can be set directly, but the next change to any factor overwrites it with the computed
        /// product.
        /// </summary>
        public int? NewQuantityPerPallet
        {
            get => _newQuantityPerPallet;
            set
            {
                _newQuantityPerPallet = value;
                NotifyPropertyChanged(nameof(NewQuantityPerPallet));
            }
        }

        /// <summary>
        /// These three are written to the BOM's product rather than its routing; null leaves each
        /// unchanged.
        /// </summary>
        public int? NewMinimumProductionOrderQuantity { get; set; }

        public int? NewAlarmStock { get; set; }

        public int? NewMinimumStock { get; set; }


        /// <summary>
        /// The getter creates the editor on first use with product group 0; CanSave later swaps it
        /// for one built with the selected products' group.
        /// </summary>
        public ProductDepositAlarmStocksInnerEditableListViewModel ProductDepositAlarmStocksInnerEditableListViewModel
        {
            get
            {
                if (_productDepositAlarmStocksInnerEditableListViewModel == null)
                    _productDepositAlarmStocksInnerEditableListViewModel =
                        new ProductDepositAlarmStocksInnerEditableListViewModel(_productDepositAlarmStocks, DbContext, 0);

                return _productDepositAlarmStocksInnerEditableListViewModel;
            }
            set
            {
                _productDepositAlarmStocksInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductDepositAlarmStocksInnerEditableListViewModel));
            }
        }

        /// <summary>
        /// Replaced wholesale by LoadBoms rather than edited in place, so code holding the old
        /// collection will not see reloaded rows.
        /// </summary>
        public ObservableCollection<BomModel> Models { get; set; } = new ObservableCollection<BomModel>();

        /// <summary>
        /// Lazily creates an empty collection, so LoadBoms and Save can call Any on it without a
        /// null check.
        /// </summary>
        public ObservableCollection<Tuple<ProductSelectionViewModel, ProductSelectionViewModel>>
            ProductSelectionListViewModel
        {
            get
            {
                if (_productSelectionListViewModel == null)
                    _productSelectionListViewModel =
                        new ObservableCollection<Tuple<ProductSelectionViewModel, ProductSelectionViewModel>>();
                return _productSelectionListViewModel;
            }
            set
            {
                _productSelectionListViewModel = value;
                NotifyPropertyChanged(nameof(ProductSelectionListViewModel));
            }
        }

        /// <summary>
        /// Commands are created on first access and cached in their fields. LoadBoms can always
        /// run, while Save is enabled only when CanSave returns true.
        /// </summary>
        public DelegateCommand LoadBomsCommand => _loadBomsCommand ?? (_loadBomsCommand = new DelegateCommand(
            param => { LoadBoms(); },
            param => CanLoadBoms()));

        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(
            param => { Save(); },
            param => CanSave()));

        /// <summary>
        /// Adds an empty replacement row.
        /// </summary>
        public DelegateCommand AddMaterialToSearchCommand => _addMaterialToSearchCommand ??
                                                             (_addMaterialToSearchCommand = new DelegateCommand(
                                                                 param => { AddMaterialToSearch(); }));

        public DelegateCommand RemoveMaterialToSearchCommand => _removeMaterialToSearchCommand ??
                                                                (_removeMaterialToSearchCommand = new DelegateCommand(
                                                                    param => { RemoveMaterialToSearch(param); }));

        /// <summary>
        /// Removes the pair whose Item1 matches the given instance under ==. If no pair matches,
        /// FirstOrDefault yields null and Remove leaves the list as it was.
        /// </summary>
        private void RemoveMaterialToSearch(object param)
        {
            var product = (ProductSelectionViewModel)param;
            ProductSelectionListViewModel.Remove(ProductSelectionListViewModel.FirstOrDefault(d => d.Item1 == product));
            NotifyPropertyChanged(nameof(ProductSelectionListViewModel));
        }

        /// <summary>
        /// A new pair is added only when no existing row still lacks a product group (0 or null).
        /// This keeps at most one blank row in the list at a time.
        /// </summary>
        private void AddMaterialToSearch()
        {
            if (!ProductSelectionListViewModel.Any(i => i.Item1.ProductGroupId == 0 || i.Item1.ProductGroupId == null))
            {
                ProductSelectionListViewModel.Add(new Tuple<ProductSelectionViewModel, ProductSelectionViewModel>(
                    new ProductSelectionViewModel(),
                    new ProductSelectionViewModel()));
                NotifyPropertyChanged(nameof(ProductSelectionListViewModel));
            }
        }


        /// <summary>
        /// Filter and edit fields use separate search-list instances, so picking a value in one
        /// does not move the other.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel { get; set; } =
            new CustomersDynaSearchListViewModel();

        public CustomersDynaSearchListViewModel CustomersEditDynaSearchListViewModel { get; set; } =
            new CustomersDynaSearchListViewModel();

        public QualitiesDynaSearchListViewModel
            ProductionQualitiesDynaSearchListViewModel { get; set; } = new QualitiesDynaSearchListViewModel();

        public QualitiesDynaSearchListViewModel
            ProductionQualitiesEditDynaSearchListViewModel { get; set; } = new QualitiesDynaSearchListViewModel();

        public QualitiesDynaSearchListViewModel
            RequestQualitiesDynaSearchListViewModel { get; set; } = new QualitiesDynaSearchListViewModel();

        public QualitiesDynaSearchListViewModel
            RequestQualitiesEditDynaSearchListViewModel { get; set; } = new QualitiesDynaSearchListViewModel();

        public SuppliersDynaSearchListViewModel PurchaseSuppliersDynaSearchListViewModel { get; set; } =
            new SuppliersDynaSearchListViewModel();

        public SuppliersDynaSearchListViewModel PurchaseSuppliersEditDynaSearchListViewModel { get; set; } =
            new SuppliersDynaSearchListViewModel();


        /// <summary>
        /// The FinishedGood pair goes with PurchaseSupplierPFId and EditPurchaseSupplierPFId, which
        /// map to BomDetail.SupplierId rather than Bom.PurchaseSupplierId.
        /// </summary>
        public SuppliersDynaSearchListViewModel PurchaseSuppliersDynaSearchListViewModelFinishedGood { get; set; } =
            new SuppliersDynaSearchListViewModel();

        public SuppliersDynaSearchListViewModel PurchaseSuppliersEditDynaSearchListViewModelFinishedGood { get; set; } =
            new SuppliersDynaSearchListViewModel();

        public PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel { get; set; } =
            new PalletTypesDynaSearchListViewModel();

        public PalletTypesDynaSearchListViewModel PalletTypesEditDynaSearchListViewModel { get; set; } =
            new PalletTypesDynaSearchListViewModel();


        public BomsBulkEditViewModel() : base(true)
        {
        }

        public bool CanLoadBoms()
        {
            return true;
        }

        /// <summary>
        /// async void, so callers cannot await it; Save calls it after its own work to refresh the
        /// list. The query runs on a worker thread behind an indeterminate progress dialog.
        /// </summary>
        public async void LoadBoms()
        {
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            await Task.Run(() =>
            {
                try
                {
                    // A short-lived context separate from DbContext. The loaded entities are
                    // detached once it is disposed, which is why Save attaches them again.
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        // Each filter below composes onto the same IQueryable, so every non-null
                        // criterion is ANDed and nothing runs until Load.
                        var boms = context.Boms.Where(x => !x.IsDeleted);

                        if (StatusId != null) boms = boms.Where(x => x.BomDetail.BomStatusId == StatusId.Value);

                        if (CustomerId != null)
                            boms = boms.Where(x => x.CustomerId == CustomerId.Value);
                        if (PurchaseSupplierId != null)
                            boms = boms.Where(x => x.PurchaseSupplierId == PurchaseSupplierId.Value);
                        if (PurchaseSupplierPFId != null)
                            boms = boms.Where(x => x.BomDetail.SupplierId == PurchaseSupplierPFId.Value);

                        // The pallet type filter compares against the BOM's last routing: among
                        // live components with a routing, the live routing with the highest
                        // Sequence.
                        if (PalletTypeId != null)
                            boms = boms.Where(x => x.BomComponents
                                .Where(d => !d.IsDeleted && d.BomRoutingId != null)
                                .Select(d => d.BomRouting)
                                .Where(d => !d.IsDeleted)
                                .OrderByDescending(d => d.Sequence)
                                .FirstOrDefault()
                                .PalletTypeId == PalletTypeId.Value);

                        if (ProductionQualityId != null)
                            boms = boms.Where(x => x.BomDetail.ProductionQualityId == ProductionQualityId.Value);

                        if (RequestQualityId != null)
                            boms = boms.Where(x => x.BomDetail.RequestQualityId == RequestQualityId.Value);

                        if (CertificationId != null)
                        {
                            boms = boms.Where(x => x.BomDetail.CertificationId == CertificationId.Value);
                        }

                        if (DeclarationId != null)
                        {
                            boms = boms.Where(x => x.BomDetail.DeclarationId == DeclarationId.Value);
                        }

                        // A BOM matches if any live component's routing has a live material whose
                        // product is one of the Item1 products in the list. The ids are copied
                        // into a list first so the query can use them in Contains.
                        if (ProductSelectionListViewModel.Any())
                        {
                            var templist = ProductSelectionListViewModel
                                .Select(d => d.Item1.ProductId)
                                .ToList();
                            boms = boms.Where(x =>
                                x.BomComponents.Any(y =>
                                    !y.IsDeleted && y.BomRoutingId != null &&
                                    y.BomRouting.BomRoutingMaterials.Any(z =>
                                        !z.IsDeleted && templist.Contains(z.ProductId))));
                        }

                        if (FluteDefinitionId != null)
                            boms = boms.Where(x => x.BomDetail.ProductionQuality.FluteId == FluteDefinitionId.Value);

                        // These two take the routing with the highest Sequence among live
                        // components with a routing, without the check on the routing's own
                        // IsDeleted that the pallet type filter applies.
                        if (QuantityPerBundle != null)
                            boms = boms.Where(x =>
                                x.BomComponents
                                    .Where(y => !y.IsDeleted && y.BomRoutingId != null)
                                    .Select(y => y.BomRouting)
                                    .OrderByDescending(y => y.Sequence)
                                    .FirstOrDefault()
                                    .QuantityPerBundle == QuantityPerBundle.Value);

                        if (QuantityPerPallet != null)
                            boms = boms.Where(x =>
                                x.BomComponents.Where(y => !y.IsDeleted && y.BomRoutingId != null)
                                    .Select(y => y.BomRouting)
                                    .OrderByDescending(y => y.Sequence).FirstOrDefault()
                                    .QuantityPerPallet == QuantityPerPallet.Value);

                        // Unlike the quantity filters, the machine filter matches any live
                        // component's routing, not just the last one.
                        if (MachineId != null)
                        {
                            boms = boms.Where(x => x.BomComponents.Any(y =>
                                !y.IsDeleted && y.BomRoutingId != null &&
                                y.BomRouting.MachineId == MachineId.Value));
                        }


                        // Limits rows to what the session's user type may see. No user type yields
                        // no rows; a sales agent sees customers where it is first or second agent;
                        // a commercial sees customers where it is any of the three commercials; a
                        // customer sees only its own BOMs. Any other user type gets no extra
                        // condition.
                        switch (SessionHandler.GetUserType())
                        {
                            case null:
                                boms = boms.Where(x => false);
                                break;
                            case SalesAgent salesAgent:
                                boms = boms.Where(x =>
                                    x.Customer.SalesAgentId == salesAgent.Id ||
                                    x.Customer.SalesAgent2Id == salesAgent.Id);
                                break;
                            case Commercial commercial:
                                boms = boms.Where(x =>
                                    x.Customer.CommercialId == commercial.Id ||
                                    x.Customer.Commercial2Id == commercial.Id ||
                                    x.Customer.Commercial3Id == commercial.Id);
                                break;
                            case Customer customer:
                                boms = boms.Where(x => x.CustomerId == customer.Id);
                                break;
                        }

                        // Runs the filtered query into the context; the Include chain below then
                        // builds a second query, which ToList runs.
                        boms.Load();

                        // These paths load what BomModel and Save read after the context closes,
                        // such as the product's alarm stocks and the component routings used to
                        // find the last routing.
                        boms = boms.Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.BomStatus))
                            .Include(nameof(Bom.Customer))
                            .Include(nameof(Bom.Product))
                            .Include(nameof(Bom.Product) + "." + nameof(Product.ProductGroup))
                            .Include(nameof(Bom.Product) + "." + nameof(Product.ProductDepositAlarmStocks))
                            .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting))
                            .Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.ProductionQuality))
                            .Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.Certification))
                            .Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.Declaration))
                            .Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.RequestQuality));

                        // Models is assigned and notified from the worker thread. If anything
                        // above throws, the exception is swallowed and the previous Models stays.
                        Models = new ObservableCollection<BomModel>(boms.ToList().Select(x => new BomModel(x))
                            .ToList());
                        NotifyPropertyChanged(nameof(Models));
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            });
            // The dialog closes whether the load worked or not, and clearing SelectAll then
            // unticks every model just loaded.
            await loader.CloseAsync();

            SelectAll = false;
        }

        /// <summary>
        /// Returns false with no selection. Otherwise it picks the group with the highest
        /// DecimalsNumber among the selected products' groups and rebuilds the alarm-stock editor
        /// for it.
        /// </summary>
        public bool CanSave()
        {
            if (!Models.Any(x => x.IsSelected))
                return false;

            var productGroupId = Models.Where(q => q.IsSelected).Select(d => d.Product.ProductGroup).Distinct()
                .OrderByDescending(d => d.DecimalsNumber).FirstOrDefault().Id;

            // Replacing the editor raises a property change on each call, so the bound editor is
            // rebuilt whenever this check runs.
            ProductDepositAlarmStocksInnerEditableListViewModel =
                new ProductDepositAlarmStocksInnerEditableListViewModel(_productDepositAlarmStocks, DbContext,
                    productGroupId);
            var quantityPerPallet = true;
            var palletDimensions = true;

            // Packing is all-or-nothing: if any factor is non-zero, all three must be. For
            // example, 10 per bundle with no bundles per layer blocks saving, while all three
            // empty is accepted.
            if (!NewQuantityPerBundle.IsNullOrZero() || !NewBundlesPerLayer.IsNullOrZero() ||
                !NewLayersPerPallet.IsNullOrZero())
                quantityPerPallet = !NewQuantityPerBundle.IsNullOrZero() && !NewBundlesPerLayer.IsNullOrZero() &&
                                    !NewLayersPerPallet.IsNullOrZero();

            // Pallet dimensions follow the same all-or-nothing rule.
            if (!NewPalletOverallWidth.IsNullOrZero() || !NewPalletOverallLength.IsNullOrZero() ||
                !NewPalletOverallHeight.IsNullOrZero())
                palletDimensions = !NewPalletOverallWidth.IsNullOrZero() && !NewPalletOverallLength.IsNullOrZero() &&
                                   !NewPalletOverallHeight.IsNullOrZero();

            return quantityPerPallet && palletDimensions;
        }

        /// <summary>
        /// async void: Save runs on a worker thread, closes the dialog, then calls LoadBoms. A
        /// failure anywhere is swallowed, and the reload then shows what the database actually
        /// holds.
        /// </summary>
        public async void Save()
        {
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            await Task.Run(() =>
            {
                try
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        foreach (var model in Models.Where(x => x.IsSelected))
                        {
                            // Attach adds the detached entity graph as Unchanged, so only
                            // properties changed below become updates at SaveChanges.
                            context.Boms.Attach(model.Entity);

                            if (NewPalletTypeId != null)
                            {
                                // Uses the routings already loaded by LoadBoms' Include to find
                                // the last live routing. A BOM without one gets no pallet type
                                // change.
                                var lastRouting = model.Entity.BomComponents
                                    .Where(x => !x.IsDeleted && x.BomRouting != null)
                                    .Select(x => x.BomRouting)
                                    .Where(x => !x.IsDeleted)
                                    .OrderByDescending(x => x.Sequence)
                                    .FirstOrDefault();
                                if (lastRouting != null)
                                    lastRouting.PalletTypeId = NewPalletTypeId.Value;
                            }


                            // Changes apply only when the customer actually differs. The old id
                            // and product id are captured first because the lookup needs the
                            // previous customer.
                            if (NewCustomerId != null)
                                if (model.Entity.CustomerId != NewCustomerId.Value)
                                {
                                    var oldId = model.Entity.CustomerId;
                                    var productId = model.Entity.ProductId;
                                    model.Entity.CustomerId = NewCustomerId.Value;

                                    // Loaded without tracking, so Add below inserts it as a new
                                    // entity for the new customer, and the row tied to the old
                                    // customer is left as is.
                                    var customerReference = context.ProductCustomerReferences.AsNoTracking()
                                        .Where(x => !x.IsDeleted)
                                        .Where(x => x.ProductId == productId && x.CustomerId == oldId)
                                        .FirstOrDefault();

                                    if (customerReference != null)
                                    {
                                        customerReference.CustomerId = NewCustomerId.Value;
                                        context.ProductCustomerReferences.Add(customerReference);
                                    }
                                }


                            // The status change goes through ChangeStatus with the session user,
                            // or 0 when no session exists.
                            if (NewStatusId != null)
                                model.Entity.BomDetail.ChangeStatus(NewStatusId.Value,
                                    SessionHandler.CurrentSession?.UserId ?? 0);

                            // Bom.PurchaseSupplierId and BomDetail.SupplierId are separate fields,
                            // each with its own edit property.
                            if (EditPurchaseSupplierId != null)
                                model.Entity.PurchaseSupplierId = EditPurchaseSupplierId.Value;

                            if (EditPurchaseSupplierPFId != null)
                                model.Entity.BomDetail.SupplierId = EditPurchaseSupplierPFId.Value;

                            if (ProductionQualityEditId != null)
                                model.Entity.BomDetail.ProductionQualityId = ProductionQualityEditId.Value;

                            if (RequestQualityEditId != null)
                                model.Entity.BomDetail.RequestQualityId = RequestQualityEditId.Value;

                            // This block runs when the edit certification is set; it is written to
                            // the BOM detail and to every product of its live components.
                            // Components with no product (0) are skipped.
                            if (!CertificationEditId.IsNullOrZero())
                            {
                                model.Entity.BomDetail.CertificationId = CertificationEditId;
                                List<int> tlist = model.Entity.BomComponents.Where(x => !x.IsDeleted)
                                    .Select(x => x.ProductId.GetValueOrDefault()).ToList();

                                foreach (int productId in tlist.Where(x => x != 0))
                                {
                                    // Products are loaded through this context, so they are
                                    // tracked and their new certification is saved with everything
                                    // else. A product used by several components is simply set
                                    // more than once.
                                    var prod = context.Products.Where(x => x.Id == productId).FirstOrDefault();
                                    if (prod != null)
                                    {
                                        prod.CertificationId = CertificationEditId;
                                    }
                                }
                            }


                            // Declaration follows the same rule as certification: the edit
                            // declaration is written to the BOM and to its component products.
                            if (!DeclarationEditId.IsNullOrZero())
                            {
                                model.Entity.BomDetail.DeclarationId = DeclarationEditId;
                                List<int> tlist = model.Entity.BomComponents.Where(x => !x.IsDeleted)
                                    .Select(x => x.ProductId.GetValueOrDefault()).ToList();

                                foreach (int productId in tlist.Where(x => x != 0))
                                {
                                    var prod = context.Products.Where(x => x.Id == productId).FirstOrDefault();
                                    if (prod != null)
                                    {
                                        prod.DeclarationId = DeclarationEditId;
                                    }
                                }
                            }

                            // For each pair with a replacement chosen, every live routing material
                            // of this BOM's live components that uses the Item1 product is
                            // switched to the Item2 product. Pairs without a replacement are
                            // skipped.
                            if (ProductSelectionListViewModel.Any())
                            {
                                foreach (var item in ProductSelectionListViewModel)
                                {
                                    if (item.Item2.ProductId != null)
                                    {
                                        // Queried through the context so the returned materials
                                        // are tracked and the new product id is saved.
                                        var result = context.BomComponents
                                            .Where(x => !x.IsDeleted && x.BomRoutingId != null)
                                            .Where(x => x.BomId == model.Entity.Id)
                                            .SelectMany(d => d.BomRouting.BomRoutingMaterials)
                                            .Where(x => !x.IsDeleted && x.ProductId == item.Item1.ProductId);


                                        foreach (var bomrmodel in result)
                                        {
                                            bomrmodel.ProductId = item.Item2.ProductId.Value;
                                        }
                                    }
                                }
                            }


                            // For each edited alarm row, the live record of this BOM's product for
                            // the same deposit is updated, or a new one is added for this BOM's
                            // product.
                            if (_productDepositAlarmStocks.Any())
                            {
                                foreach (var alarm in _productDepositAlarmStocks)
                                    if (!model.Entity.Product.ProductDepositAlarmStocks.Any(d =>
                                            d.DepositId == alarm.DepositId &&
                                            !d.IsDeleted))
                                        model.Entity.Product.ProductDepositAlarmStocks.Add(
                                            new ProductDepositAlarmStock
                                            {
                                                MinimumStock = alarm.MinimumStock,
                                                AlarmStock = alarm.AlarmStock,
                                                DepositId = alarm.DepositId,
                                                ProductId = model.Entity.ProductId
                                            });
                                    else
                                    {
                                        // The matching live record is found twice, once for each
                                        // field; the Any check above ensures it exists.
                                        model.Entity.Product.ProductDepositAlarmStocks.FirstOrDefault(d =>
                                                d.DepositId == alarm.DepositId &&
                                                !d.IsDeleted)
                                            .AlarmStock = alarm.AlarmStock;
                                        model.Entity.Product.ProductDepositAlarmStocks.FirstOrDefault(d =>
                                                d.DepositId == alarm.DepositId &&
                                                !d.IsDeleted)
                                            .MinimumStock = alarm.MinimumStock;
                                    }
                            }


                            // Product-level values: null leaves each as it is, while zero is
                            // written.
                            if (NewAlarmStock != null)
                                model.Entity.Product.AlarmStock = NewAlarmStock;

                            if (NewMinimumStock != null)
                                model.Entity.Product.MinimumStock = NewMinimumStock;

                            if (NewMinimumProductionOrderQuantity != null)
                                model.Entity.Product.MinimumProductionOrderQuantity =
                                    NewMinimumProductionOrderQuantity.Value;

                            // The last routing is read again from the context, so the packing
                            // fields below are tracked. This lookup does not check the routing's
                            // own IsDeleted.
                            var bomRouting = context.BomComponents
                                .Include(nameof(BomComponent.BomRouting))
                                .Where(x => !x.IsDeleted && x.BomId == model.Entity.Id && x.BomRoutingId != null)
                                .Select(x => x.BomRouting)
                                .OrderByDescending(x => x.Sequence)
                                .FirstOrDefault();

                            // continue only skips this BOM's routing updates; everything above has
                            // already been applied to it.
                            if (bomRouting == null) continue;

                            // Each routing field is written only when its value is non-null and
                            // non-zero. With the example 10, 4 and 5, all three factors plus a
                            // pallet quantity of 200 are written.
                            if (!NewQuantityPerBundle.IsNullOrZero())
                                bomRouting.QuantityPerBundle = NewQuantityPerBundle;

                            if (!NewBundlesPerLayer.IsNullOrZero())
                                bomRouting.BundlesPerLayer = NewBundlesPerLayer;

                            if (!NewLayersPerPallet.IsNullOrZero())
                                bomRouting.LayersPerPallet = NewLayersPerPallet;

                            if (!NewQuantityPerPallet.IsNullOrZero())
                                bomRouting.QuantityPerPallet = NewQuantityPerPallet;

                            if (!NewPalletOverallWidth.IsNullOrZero())
                                bomRouting.PalletOverallWidth = NewPalletOverallWidth;

                            if (!NewPalletOverallLength.IsNullOrZero())
                                bomRouting.PalletOverallLength = NewPalletOverallLength;

                            if (!NewPalletOverallHeight.IsNullOrZero())
                                bomRouting.PalletOverallHeight = NewPalletOverallHeight;
                        }

                        // One SaveChanges covers every selected BOM. Product descriptions are
                        // refreshed for the selected BOM ids only when something was saved and a
                        // production quality edit was given.
                        if (context.SaveChanges() > 0)
                            if (!ProductionQualityEditId.IsNullOrZero())
                                QualityModel.UpdateBomComponentsProductDescriptions(
                                    ProductionQualityEditId.Value,
                                    context,
                                    Models.Where(x => x.IsSelected).Select(x => x.Entity.Id)
                                        .ToList());
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            });
            await loader.CloseAsync();
            // Reloads with the current filters so the list shows the saved values and the
            // selection is cleared.
            LoadBoms();
        }

        /// <summary>
        /// Setting it, including from LoadBoms, overwrites every model's IsSelected with the same
        /// value.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                _setIsSelectedToAll();
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        private void _setIsSelectedToAll()
        {
            foreach (var i in Models) i.IsSelected = SelectAll;
        }


        /// <summary>
        /// Raises CanExecuteChanged for both commands on each validation tick, so bound controls
        /// query CanSave again and pick up selection or field changes.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            LoadBomsCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Empty override: culture changes cause no action in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            PropertyChangedEventArgs args)
        {
        }
    }
}
