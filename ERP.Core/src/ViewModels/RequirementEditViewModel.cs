/*
 * Edits one requirement in a window. The constructor loads the requirement with its product,
 * order, units and supplier into a RequirementModel. The bound properties write edits to that
 * model and re-announce the linked quantity, price and unit properties. After the window is set,
 * after a supplier change and after the transfer dialog, _loadCans works out on a background
 * thread the cached flags behind the quality change, transfer, stock sheet and similar requirement
 * commands, then refreshes those commands on the Dispatcher. The command actions open child
 * dialogs and then act through RequirementModel: replacing the requirement with a child for a new
 * product, splitting it, queuing or creating purchase orders and quotes, and creating reservations
 * or production order rows. Most actions use the window's DbContext, while several checks open
 * their own short-lived ErpDatabaseContainer.
 */
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data.Entity;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System;
    using System.Windows;
    using ERP.Core.Helpers;
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.ViewModels.Requirements;
    using ERP.Core.ViewModels.RequirementsViews;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;
    using ERP.Domain.Helpers;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.Components;
    using ERP.Domain.Components;
    using ERP.Domain.Components.NotificationAlert;
    using ERP.Domain.Utilities;
    using MahApps.Metro.Controls.Dialogs;

    /// <summary>
    /// Edit view model over a Requirement entity wrapped in a RequirementModel. Model, DbContext,
    /// Window and SourceEditableListViewModel are used here but not declared in this class.
    /// CancelAsync, SaveAsync, DeleteCommandAction and the window lifecycle hooks are overridden
    /// below.
    /// </summary>
    public class RequirementEditViewModel : BaseEditViewModel<RequirementModel, Requirement>
    {
        #region Private Fields

        #region Search Lists ViewModels

        /// <summary>
        /// The supplier search list view model
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// The product search list view model
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// The supplier plant search list view model
        /// </summary>
        private SuppliersPlantsSearchListViewModel _supplierPlantsSearchListViewModel;

        #endregion

        #region ComboBoxItems

        /// <summary>
        /// The measure unit combo items
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;

        /// <summary>
        /// Cache for BomRoutingMachineSubcontractorWorks. It is built on the first read for
        /// subcontractor work requirements and is never reset in this class, so a later change of
        /// product or sequence does not rebuild it.
        /// </summary>
        private Dictionary<SubcontractorWork, string> _bomRoutingMachineSubcontractorWorks;

        /// <summary>
        /// Backing list for SimilarRequirementItems. _loadCanViewSimilarRequirements appends to it,
        /// and CanViewSimilarRequirements tests whether it holds anything.
        /// </summary>
        private List<Requirements.SimilarRequirementItem> _similarRequirementItems;

        #endregion

        #region Properties Fields

        /// <summary>
        /// Backing fields for TransferResults and StockCorrugatedSheetsResults. The background
        /// loaders set the counts through the properties so the view is notified, then read these
        /// fields straight back to decide their command flags.
        /// </summary>
        public int _transferResults;
        public int _stockCorrugatedSheetsResults;

        #endregion

        #region Command Fields

        /// <summary>
        /// Each command is created on the first read of its property and then kept. This means
        /// RaiseCanExecuteChanged always reaches the same instance the view bound to.
        /// </summary>
        private DelegateCommand _priceSelectionCommand;
        private DelegateCommand _changeQualityRequirementCommand;
        private DelegateCommand _changeCorrugatedSheetRequirementCommand;
        private DelegateCommand _useStockCorrugatedSheetsCommand;
        private DelegateCommand _splitRequirementCommand;
        private DelegateCommand _viewSimilarRequirementsCommand;
        private DelegateCommand _openTransferCommand;
        private DelegateCommand _openPurchaseOrderCommand;

        /// <summary>
        /// These commands do not read a cached flag for CanExecute. Instead they ask
        /// RequirementModel on every CanExecute query: CanCreatePurchaseOrder for the two purchase
        /// order commands and IsUnavailable for reservations.
        /// </summary>
        private DelegateCommand _queuePurchaseOrdersCommand;
        private DelegateCommand _createPurchaseOrdersCommand;
        private DelegateCommand _createReservationsCommand;

        /// <summary>
        /// The quote commands ask RequirementModel.CanCreatePurchaseQuote each time. The production
        /// order row command queries the shared DbContext directly.
        /// </summary>
        private DelegateCommand _queuePurchaseQuotesCommand;
        private DelegateCommand _createPurchaseQuotesCommand;
        private DelegateCommand _createProductionOrderRowCommand;

        #endregion Command Fields

        #endregion Private Fields

        #region Public Properties

        #region View ViewModel Bindings

        #region Child Search List ViewModels

        /// <summary>
        /// Built on the first read with the requirement's current supplier passed in, or 0 when
        /// there is none. The setter replaces the instance without sending any notification, so a
        /// binding keeps the old list until something re-reads the property.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.SupplierId.GetValueOrDefault(), Window);
                }

                return _suppliersSearchListViewModel;
            }

            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Built on the first read with the requirement's product passed in. The product filter is
        /// added only at that moment, so a list assigned through the setter does not carry it.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    // Both treatment ids come from app settings. The filter below therefore
                    // changes with configuration rather than with fixed values.
                    int productionOrderTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:ProductionOrder");
                    int stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                    // Material types excluded from production order treatment products. Stock
                    // treatment products are offered whatever their type.
                    List<int> productTypes = new List<int>
                    {
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets,
                        ERP.Domain.ComboBoxItems.ProductGroupProductTypes.PairedSemifinished,
                    };

                    // Products are offered if they are production order treatment items outside
                    // the listed sheet, carton and semifinished types, or any stock treatment
                    // product.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        (x.ProductGroup.TreatmentId == productionOrderTreatmentId && !productTypes.Contains(x.ProductGroup.Material.ProductTypeId)) || x.ProductGroup.TreatmentId == stockTreatmentId);
                }

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Read-only property with no setter. It is built once from the window's DbContext and then
        /// returned on every later read.
        /// </summary>
        public SuppliersPlantsSearchListViewModel SupplierPlantsSearchListViewModel
        {
            get
            {
                if (_supplierPlantsSearchListViewModel == null)
                {
                    // Preselects the first supplier plant linked to the requirement's plant, or
                    // none if there is no link.
                    var supplierPlant = DbContext.SuppliersPlants.FirstOrDefault(x => x.PlantId == Model.Entity.PlantId);

                    if (supplierPlant != null)
                    {
                        _supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(supplierPlant.Id, Window);
                    }
                    else
                    {
                        _supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(Window);
                    }
                }

                return _supplierPlantsSearchListViewModel;
            }
        }

        #endregion Child Search List ViewModels

        /// <summary>
        /// Builds the unit list once per product from its main and alternative units, using a
        /// separate short-lived context. Setting ProductId clears this cache so that the next read
        /// loads the new product's units.
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _measureUnitComboItems = new Dictionary<int, string>();

                        // First needs a product row for the requirement's product id. The two
                        // Include calls load both unit navigations in the same query, so their
                        // Code values can be read after the context is disposed.
                        var relatedProduct = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Include(x => x.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit).First();

                        _measureUnitComboItems.Add(relatedProduct.MainMeasureUnitId, relatedProduct.MainMeasureUnit.Code);

                        // The alternative unit may equal the main unit, and adding it twice would
                        // throw.
                        if (!_measureUnitComboItems.ContainsKey(relatedProduct.AlternativeMeasureUnitId))
                        {
                            _measureUnitComboItems.Add(relatedProduct.AlternativeMeasureUnitId, relatedProduct.AlternativeMeasureUnit.Code);
                        }
                    }
                }

                // This check runs on every read, not only when the list is built. An invoice unit
                // that is not one of the product's units is therefore still offered, and the combo
                // can show the current selection. Example: product units 1 and 2 with invoice unit
                // 5 give keys 1, 2 and 5.
                if (!_measureUnitComboItems.ContainsKey(Model.Entity.InvoiceMeasureUnitId))
                {
                    _measureUnitComboItems.Add(Model.Entity.InvoiceMeasureUnitId, Model.InvoiceMeasureUnit.Code);
                }

                return _measureUnitComboItems;
            }
        }

        /// <summary>
        /// Subcontractor works that can be chosen for this requirement. They are keyed by the
        /// SubcontractorWork entity and valued by its description, and SubcontractorWorkId looks up
        /// the chosen work here.
        /// </summary>
        public Dictionary<SubcontractorWork, string> BomRoutingMachineSubcontractorWorks
        {
            get
            {
                // Stays null for requirements that are not subcontractor work, so callers must be
                // prepared for a null dictionary.
                if (_bomRoutingMachineSubcontractorWorks == null && Model.Entity.IsSubcontractorWork)
                {
                    // The machine comes from this requirement's production routing at the same
                    // sequence. A null or zero result falls back to the product's BOM routing at
                    // that sequence.
                    var machineId = DbContext.ProductionOrderRowRoutings.Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.Sequence == Model.Entity.Sequence && !x.IsDeleted)
                        .Select(x => x.MachineId).FirstOrDefault();

                    // The cast lets the nullable IsNullOrZero extension test the id. When no
                    // routing row matches, FirstOrDefault yields 0 and the BOM fallback runs.
                    if (((int?)machineId).IsNullOrZero())
                    {
                        machineId = DbContext.BomComponents.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.Sequence == Model.Entity.Sequence)
                            .Select(x => x.BomRouting.MachineId).FirstOrDefault();
                    }

                    // The machine model is disposed as soon as the dictionary has been built. The
                    // Include of "SubcontractorWork" loads each work's Description and SupplierId
                    // before disposal.
                    using (var subcontractorWorkMachineModel = new SubcontractorWorkMachineModel())
                    {
                        // Machine works are limited to ones that are not deleted. The
                        // requirement's current work is always included even if deleted, so a
                        // selected value stays in the list.
                        _bomRoutingMachineSubcontractorWorks = subcontractorWorkMachineModel.GetEntities(x => (!x.IsDeleted && x.MachineId == machineId || x.SubcontractorWorkId == Model.Entity.SubcontractorWorkId), new List<string> { "SubcontractorWork" })
                            .Select(x => new
                            {
                                Key = x.SubcontractorWork,
                                Value = x.SubcontractorWork.Description,
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bomRoutingMachineSubcontractorWorks;
            }
        }

        public override bool CanUserSave
        {
            get
            {
                // This screen never offers the standard save.
                return false;
            }
        }

        #region Model Entity

        /// <summary>
        /// Setting the product clears the unit cache and may mark the requirement scored. It then
        /// refreshes the stock properties and the stock sheet and transfer commands. Those commands
        /// still read flags computed by the last _loadCans run, because nothing here computes them
        /// again.
        /// </summary>
        public int ProductId
        {
            get
            {
                return Model.ProductId;
            }

            set
            {
                Model.ProductId = value;
                // Cleared before the notification on the next line, so the view's re-read of
                // MeasureUnitComboItems reloads the units of the new product.
                _measureUnitComboItems = null;

                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(MeasureUnitComboItems));

                // Uses its own short-lived context, so nothing read for the scoring check is
                // tracked by the window's DbContext.
                using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstOrDefault may return null for a deleted product, and the next line
                    // dereferences it.
                    var relatedProduct = erpDatabaseContainer.Products.Where(x => !x.IsDeleted && x.Id == Model.ProductId).Include(x => x.ProductGroup.Material).Include(x => x.Boms).FirstOrDefault();

                    var foldingCartonMaterialType = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
                    var corrugatedSheetMaterialType = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;

                    // Only folding carton and corrugated sheet products can set IsScored. A BOM's
                    // corrugator scores take precedence over sheet detail scores. IsScored is only
                    // ever set to true here, never cleared.
                    if (relatedProduct.ProductGroup.Material.ProductTypeId == foldingCartonMaterialType || relatedProduct.ProductGroup.Material.ProductTypeId == corrugatedSheetMaterialType)
                    {
                        if (relatedProduct.Boms.FirstOrDefault(x => !x.IsDeleted) != null)
                        {
                            // Loads the first live BOM of the product again, without tracking.
                            // This is the BOM that BomModel sums the corrugator scores of.
                            var recentBom = erpDatabaseContainer.Boms.Where(x => x.ProductId == Model.ProductId && !x.IsDeleted).AsNoTracking().First();
                            var bomModel = new BomModel(recentBom);

                            // A positive corrugator score total sets IsScored. A total of zero or
                            // less leaves IsScored as it was.
                            if (bomModel.CorrugatorScoresTotalAsync > 0)
                            {
                                Model.Entity.IsScored = true;
                            }
                        }
                        else
                        {
                            // Used only when the product has no live BOM. Any live score type on
                            // the first live sheet detail marks the requirement scored.
                            var productSheetDetail = erpDatabaseContainer.ProductSheetDetails.Where(x => !x.IsDeleted && x.ProductId == Model.Entity.ProductId).Include(x => x.ProductSheetDetailScoreTypes).FirstOrDefault();

                            if (productSheetDetail != null)
                            {
                                if (productSheetDetail.ProductSheetDetailScoreTypes.Any(x => !x.IsDeleted))
                                {
                                    Model.Entity.IsScored = true;
                                }
                            }
                        }
                    }
                }

                // This only re-queries the cached flags. The new product is taken into account by
                // those flags only after the next _loadCans run.
                UseStockCorrugatedSheetsCommand.RaiseCanExecuteChanged();
                OpenTransferCommand.RaiseCanExecuteChanged();

                // Both stock figures depend on the product, so the view reads them again for the
                // new product.
                NotifyPropertyChanged(nameof(OrderProductStock));
                NotifyPropertyChanged(nameof(ProductStock));

            }
        }

        /// <summary>
        /// Choosing a work copies that work's supplier into SupplierId through its setter. That
        /// setter pushes notes, reruns _loadCans and re-announces the quantity group. Setting null
        /// or 0 only stores the value.
        /// </summary>
        public int? SubcontractorWorkId
        {
            get
            {
                return Model.Entity.SubcontractorWorkId;
            }

            set
            {
                Model.Entity.SubcontractorWorkId = value;

                if (!Model.Entity.SubcontractorWorkId.IsNullOrZero())
                {
                    // First() assumes the chosen work is in BomRoutingMachineSubcontractorWorks.
                    // When the list is null or the key is missing, an exception is thrown.
                    var subcontractorWork = BomRoutingMachineSubcontractorWorks.Where(x => x.Key.Id == Model.Entity.SubcontractorWorkId).Select(x => x.Key).First();

                    // Goes through the SupplierId property rather than Model, so that the setter's
                    // side effects run. The search list is then moved to the same supplier.
                    SupplierId = subcontractorWork.SupplierId;
                    SuppliersSearchListViewModel.SetSelectedModel(SupplierId.GetValueOrDefault());
                }
            }
        }

        /// <summary>
        /// Every supplier change stores the id and pushes the requirement's inherited notes as
        /// alerts tagged "Requirement". It then restarts the background availability checks and
        /// re-announces the quantity, price and unit group.
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return Model.SupplierId;
            }

            set
            {
                // Written to Model before anything else, because the lookup, the notes and
                // _loadCans below all read the new value from Model.
                Model.SupplierId = value;

                using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var relatedSupplier = erpDatabaseContainer.Suppliers.Where(x => !x.IsDeleted && x.Id == Model.SupplierId).FirstOrDefault();

                    using (var supplierModel = new SupplierModel(relatedSupplier))
                    {
                        NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), "Requirement");
                    }
                }

                // Changing the supplier reruns every background availability check.
                _loadCans();

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(SupplierId));
                NotifyProperties();
            }
        }

        /// <summary>
        /// The unit, quantity and value per unit properties below all follow one pattern. Each
        /// writes to Model, announces itself, and then calls NotifyProperties so the whole group is
        /// read again. The property itself is therefore announced twice.
        /// </summary>
        public int InvoiceMeasureUnitId
        {
            get
            {
                return Model.InvoiceMeasureUnitId;
            }

            set
            {
                Model.InvoiceMeasureUnitId = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                NotifyProperties();
            }
        }

        public decimal InvoiceQuantity
        {
            get
            {
                return Model.InvoiceQuantity;
            }

            set
            {
                Model.InvoiceQuantity = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(InvoiceQuantity));
                NotifyProperties();
            }
        }

        public decimal? InvoiceValuePerUnit
        {
            get
            {
                return Model.InvoiceValuePerUnit;
            }

            set
            {
                Model.InvoiceValuePerUnit = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                NotifyProperties();
            }
        }

        public int AlternativeMeasureUnitId
        {
            get
            {
                return Model.AlternativeMeasureUnitId;
            }

            set
            {
                Model.AlternativeMeasureUnitId = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyProperties();
            }
        }

        public decimal AlternativeQuantity
        {
            get
            {
                return Model.AlternativeQuantity;
            }

            set
            {
                Model.AlternativeQuantity = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyProperties();
            }
        }

        public decimal? AlternativeValuePerUnit
        {
            get
            {
                return Model.AlternativeValuePerUnit;
            }

            set
            {
                Model.AlternativeValuePerUnit = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
                NotifyProperties();
            }
        }

        /// <summary>
        /// Main unit, quantity and value per unit, in the same pattern as the invoice and
        /// alternative groups. Any of them may cause the model to recalculate the other groups.
        /// </summary>
        public int MainMeasureUnitId
        {
            get
            {
                return Model.MainMeasureUnitId;
            }

            set
            {
                Model.MainMeasureUnitId = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyProperties();
            }
        }

        public decimal MainQuantity
        {
            get
            {
                return Model.MainQuantity;
            }

            set
            {
                Model.MainQuantity = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyProperties();
            }
        }

        public decimal? ValuePerUnit
        {
            get
            {
                return Model.ValuePerUnit;
            }

            set
            {
                Model.ValuePerUnit = value;

                // On manual value changes so that this VM is notified
                NotifyPropertyChanged(nameof(ValuePerUnit));
                NotifyProperties();
            }
        }

        /// <summary>
        /// Every quantity, price and unit property is re-announced because the model's setters may
        /// recalculate the related ones.
        /// </summary>
        private void NotifyProperties()
        {
            // The unit list is announced first. Reading it adds an invoice unit that is missing,
            // so the unit ids announced after it can find their entry in the combo.
            NotifyPropertyChanged(nameof(MeasureUnitComboItems));

            NotifyPropertyChanged(nameof(MainMeasureUnitId));
            NotifyPropertyChanged(nameof(MainQuantity));
            NotifyPropertyChanged(nameof(ValuePerUnit));

            NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            NotifyPropertyChanged(nameof(AlternativeQuantity));
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));

            NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            NotifyPropertyChanged(nameof(InvoiceQuantity));
            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
        }
        #endregion Model Entity
        /// <summary>
        /// Stock of the product as seen from this requirement's production order row.
        /// </summary>
        public decimal OrderProductStock
        {
            get
            {
                var returnValue = 0m;

                // Stock is tied to the production order row. Without a row, it shows 0.
                if (Model.Entity.ProductionOrderRowId.HasValue)
                {
                    // Passes the production order row id. ProductStock calls the same model method
                    // without an id.
                    returnValue = Model.GetProductCurrentStock(Model.Entity.ProductionOrderRowId);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Computed through the model on every read, with no row id. It is announced again when
        /// ProductId changes.
        /// </summary>
        public decimal ProductStock
        {
            get
            {
                return Model.GetProductCurrentStock();
            }
        }

        /// <summary>
        /// Uses the current ProductId and queries the window's DbContext on each read. The command
        /// checks use OriginalProductTypeId instead.
        /// </summary>
        public bool IsCorrugatedSheet
        {
            get
            {
                var productTypeId = DbContext.Products.Where(x => x.Id == ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();

                return productTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
            }
        }

        /// <summary>
        /// The getter never returns null, because it creates an empty list on first use. The setter
        /// replaces the whole list and notifies the view. Additions made through Add send no
        /// notification until _loadCanViewSimilarRequirements raises one.
        /// </summary>
        public List<Requirements.SimilarRequirementItem> SimilarRequirementItems
        {
            get
            {
                if (_similarRequirementItems == null)
                {
                    _similarRequirementItems = new List<Requirements.SimilarRequirementItem>();
                }

                return _similarRequirementItems;
            }
            set
            {
                _similarRequirementItems = value;

                NotifyPropertyChanged(nameof(SimilarRequirementItems));
            }
        }

        /// <summary>
        /// Set in the constructor from the stored requirement through
        /// RequirementModel.GetRequirementListType.
        /// </summary>
        public RequirementListTypeEnum RequirementListTypeEnum { get; set; }

        /// <summary>
        /// True only for the Carton list type.
        /// </summary>
        public bool IsCartonRequirement => RequirementListTypeEnum == RequirementListTypeEnum.Carton;

        /// <summary>
        /// True only when the requirement is stored in an available status and its product is not a
        /// corrugated sheet that already has sheet details. Each read opens a new context, so
        /// callers on the validation tick hit the database every time.
        /// </summary>
        public bool CanUseStockCorrugatedSheetsOrChangeQuality
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var corrugatedSheetProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                    // The string Include and the lambda Include load the material and the sheet
                    // details in the same query, so the type check and the Any below need no
                    // further round trip.
                    var requirementProduct = dbContext.Products.Include("ProductGroup.Material").Include(x => x.ProductSheetDetails)
                        .FirstOrDefault(x => x.Id == Model.Entity.ProductId);

                    // Products of other types, and corrugated sheets without sheet details, both
                    // make this false.
                    var isProductCorrugatedSheetWithSheetDetails = requirementProduct.ProductGroup.Material.ProductTypeId == corrugatedSheetProductTypeId && requirementProduct.ProductSheetDetails.Any(x => !x.IsDeleted);

                    // Read without tracking from a fresh context. This reflects the stored status,
                    // not unsaved status edits made in this window.
                    var recentRequirement = dbContext.Requirements.AsNoTracking().FirstOrDefault(x => !x.IsDeleted && x.Id == Model.Entity.Id && RequirementModel.AvailableStatus.Contains(x.StatusId));

                    return recentRequirement != null && !isProductCorrugatedSheetWithSheetDetails;
                }
            }
        }

        /// <summary>
        /// Count of transfers found by _loadCanOpenTransfer. It is set from the background thread
        /// that _loadCans starts.
        /// </summary>
        public int TransferResults { get => _transferResults; set { _transferResults = value; NotifyPropertyChanged(nameof(TransferResults)); } }

        /// <summary>
        /// Count of stock products found by whichever stock sheet loader ran last. It is also set
        /// from the background thread.
        /// </summary>
        public int StockCorrugatedSheetsResults { get => _stockCorrugatedSheetsResults; set { _stockCorrugatedSheetsResults= value; NotifyPropertyChanged(nameof(StockCorrugatedSheetsResults)); } }

        #endregion View ViewModel Bindings

        #region Command Properties

        /// <summary>
        /// No CanExecute delegate is passed, so this class puts no condition on opening price
        /// selection.
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(
                        (object param) => { OpenPriceSelection(param); });
                }

                return _priceSelectionCommand;
            }
        }

        public DelegateCommand ChangeQualityRequirementCommand
        {
            get
            {
                if (_changeQualityRequirementCommand == null)
                {
                    // The parameter is cast to RequirementModel. A parameter of any other type
                    // arrives as null, which ChangeQualityRequirement ignores and
                    // CanChangeQualityRequirement never reads.
                    _changeQualityRequirementCommand = new DelegateCommand(
                        (object param) => { ChangeQualityRequirement(param as RequirementModel); },
                        (object param) => { return CanChangeQualityRequirement(param as RequirementModel); });
                }

                return _changeQualityRequirementCommand;
            }
        }

        public DelegateCommand ChangeCorrugatedSheetRequirementCommand
        {
            get
            {
                if (_changeCorrugatedSheetRequirementCommand == null)
                {
                    // Shares its CanExecute with the quality change command, so the two are
                    // enabled and disabled together.
                    _changeCorrugatedSheetRequirementCommand = new DelegateCommand(
                        (object param) => { ChangeCorrugatedSheetRequirement(param as RequirementModel); },
                        (object param) => { return CanChangeCorrugatedSheetRequirement(param as RequirementModel); });
                }

                return _changeCorrugatedSheetRequirementCommand;
            }
        }

        public DelegateCommand UseStockCorrugatedSheetsCommand
        {
            get
            {
                if (_useStockCorrugatedSheetsCommand == null)
                {
                    // The parameter is ignored. The action runs UseStockCorrugatedSheets, and
                    // CanExecute returns the flag set by the stock sheet loaders.
                    _useStockCorrugatedSheetsCommand = new DelegateCommand(
                        (object param) => { UseStockCorrugatedSheets(); },
                        (object param) => { return CanUseStockCorrugatedSheets(); });
                }

                return _useStockCorrugatedSheetsCommand;
            }
        }

        public DelegateCommand SplitRequirementCommand
        {
            get
            {
                if (_splitRequirementCommand == null)
                {
                    // The lambda starts SplitRequirement without awaiting it, so the command
                    // returns when the first await inside it is reached.
                    _splitRequirementCommand = new DelegateCommand(
                        (object param) => { SplitRequirement(); },
                        (object param) => { return CanSplitRequirement(); });
                }

                return _splitRequirementCommand;
            }
        }

        public DelegateCommand ViewSimilarRequirementsCommand
        {
            get
            {
                if (_viewSimilarRequirementsCommand == null)
                {
                    _viewSimilarRequirementsCommand = new DelegateCommand(
                        (object param) => { ViewSimilarRequirements(); },
                        (object param) => { return CanViewSimilarRequirements(); });
                }

                return _viewSimilarRequirementsCommand;
            }
        }

        public DelegateCommand OpenTransferCommand
        {
            get
            {
                if (_openTransferCommand == null)
                {
                    _openTransferCommand = new DelegateCommand(
                        (object param) => { OpenTransfer(); },
                        (object param) => { return CanOpenTransfer(); });
                }

                return _openTransferCommand;
            }
        }

        /// <summary>
        /// Created without a CanExecute delegate. OpenPurchaseOrder expects a live purchase order
        /// row for this requirement.
        /// </summary>
        public DelegateCommand OpenPurchaseOrderCommand
        {
            get
            {
                if (_openPurchaseOrderCommand == null)
                {
                    _openPurchaseOrderCommand = new DelegateCommand(
                        (object param) => { OpenPurchaseOrder(); });
                }

                return _openPurchaseOrderCommand;
            }
        }


        public DelegateCommand QueuePurchaseOrdersCommand
        {
            get
            {
                if (_queuePurchaseOrdersCommand == null)
                {
                    _queuePurchaseOrdersCommand = new DelegateCommand(
                        (object param) => { QueuePurchaseOrders(); },
                        (object param) => { return CanQueuePurchaseOrders(); });
                }

                return _queuePurchaseOrdersCommand;
            }
        }

        public DelegateCommand CreatePurchaseOrdersCommand
        {
            get
            {
                if (_createPurchaseOrdersCommand == null)
                {
                    _createPurchaseOrdersCommand = new DelegateCommand(
                        (object param) => { CreatePurchaseOrders(); },
                        (object param) => { return CanCreatePurchaseOrders(); });
                }

                return _createPurchaseOrdersCommand;
            }
        }

        public DelegateCommand CreateReservationsCommand
        {
            get
            {
                if (_createReservationsCommand == null)
                {
                    _createReservationsCommand = new DelegateCommand(
                        (object param) => { CreateReservations(); },
                        (object param) => { return CanCreateReservations(); });
                }

                return _createReservationsCommand;
            }
        }

        public DelegateCommand QueuePurchaseQuotesCommand
        {
            get
            {
                if (_queuePurchaseQuotesCommand == null)
                {
                    _queuePurchaseQuotesCommand = new DelegateCommand(
                        (object param) => { QueuePurchaseQuotes(); },
                        (object param) => { return CanQueuePurchaseQuotes(); });
                }

                return _queuePurchaseQuotesCommand;
            }
        }

        public DelegateCommand CreatePurchaseQuotesCommand
        {
            get
            {
                if (_createPurchaseQuotesCommand == null)
                {
                    _createPurchaseQuotesCommand = new DelegateCommand(
                        (object param) => { CreatePurchaseQuotes(); },
                        (object param) => { return CanCreatePurchaseQuotes(); });
                }

                return _createPurchaseQuotesCommand;
            }
        }

        public DelegateCommand CreateProductionOrderRowCommand
        {
            get
            {
                if (_createProductionOrderRowCommand == null)
                {
                    _createProductionOrderRowCommand = new DelegateCommand(
                        (object param) => { CreateProductionOrderRows(); },
                        (object param) => { return CanCreateProductionOrderRows(); });
                }

                return _createProductionOrderRowCommand;
            }
        }

        #endregion Command Properties

        /// <summary>
        /// Product type captured in the constructor. The quality, corrugated sheet and similar
        /// requirement commands compare against it rather than against the current product.
        /// </summary>
        public int OriginalProductTypeId { get; set; }

        #endregion Public Properties

        /// <summary>
        /// The base constructor receives the source list and the id, and this constructor then
        /// replaces Model with one loaded with the navigation paths listed below.
        /// </summary>
        public RequirementEditViewModel(IEditableListViewModel<RequirementModel, Requirement> editableListViewModel, int requirementId)
            : base(editableListViewModel, requirementId)
        {
            // These paths are read later without further loading. For example, CreateReservations
            // reads the order's document number, the constructor and _promptCorrugatedSheetChanges
            // read the product group, and the combo reads InvoiceMeasureUnit.Code.
            var includeProperties = new List<string>
            {
                "ProductionOrderRow.Product.ProductGroup.Material",
                "ProductionOrderRow.Order.Customer",
                "Product.ProductGroup.Material",
                "Product.Certification",
                "Product.ProductSheetDetails",
                "MainMeasureUnit",
                "InvoiceMeasureUnit",
                "StatusIdComboBoxItem",
                "Supplier",
                "Plant",
                "Series",
            };

            // The model is loaded through the window's DbContext, so edits, saves and reloads in
            // this class all act on entities tracked by that context.
            Model = new RequirementModel(requirementId, DbContext, includeProperties);

            // Captured once at load so later product changes do not alter which commands are
            // offered.
            OriginalProductTypeId = Model.Entity.Product.ProductGroup.Material.ProductTypeId;

            RequirementListTypeEnum = RequirementModel.GetRequirementListType(Model.Entity.Id);

            // The window actions control gets this view model as its DataContext, so its buttons
            // bind to the commands declared here.
            WindowActions = new UserControls.Requirements.RequirementEditWindowActions { DataContext = this };

            InitializeViewModel();
        }

        /// <summary>
        /// _loadCans marshals its command refresh through Window.Dispatcher. It is therefore
        /// started here, once a window exists, and not in the constructor.
        /// </summary>
        public override void OnWindowSet()
        {
            base.OnWindowSet();

            _loadCans();
        }

        /// <summary>
        /// Only this entity's entry is reloaded. Other entities tracked by DbContext keep any
        /// changes they have.
        /// </summary>
        public override async Task CancelAsync()
        {
            // Discards unsaved edits by reloading the entity from the database.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        /// <summary>
        /// Standard save is hidden by CanUserSave, but SplitRequirement calls this method to
        /// persist pending edits. A null result from Model.Save counts as failure. Both outcomes
        /// are reported through the window's snackbar on its Dispatcher.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        /// <summary>
        /// A null answer means the requirement has no children and the base deletion runs. True
        /// deletes and closes the window, and false does nothing.
        /// </summary>
        public override async void DeleteCommandAction()
        {
            // RequirementModel asks about child requirements and returns a three-way answer, which
            // decides the path taken below.
            var result = await RequirementModel.ConfirmChildDeletion(Model.Entity.Id, Window);

            if (!result.HasValue)
            {
                base.DeleteCommandAction();
            }
            else
            {
                if (result.Value)
                {
                    // Deletes through Delete() and closes the window directly, instead of going
                    // through the base action.
                    Delete();

                    Window.Close();
                }
            }
        }

        /// <summary>
        /// Runs off the UI thread after a 200 ms delay. All CanExecute flags are computed in the
        /// background and only the RaiseCanExecuteChanged calls are marshalled back to the
        /// Dispatcher.
        /// </summary>
        private void _loadCans()
        {
            Task.Run(async () =>
            {
                // Each call to _loadCans starts its own run after the delay. Calls close together,
                // such as a supplier change right after load, can therefore run their checks side
                // by side.
                await Task.Delay(200);

                _loadCanChangeQualityRequirement();
                _loadCanOpenTransfer();

                // When CustomizedCode.IsLandebex() is true, the Dyna stock sheet loader is used.
                // Otherwise the plain loader is used. Both write the same count and flag.
                if (CustomizedCode.IsLandebex())
                {
                    // This call is not awaited, so its flag can still be unset when the commands
                    // are refreshed below. A later validation tick refreshes it again.
                    _loadBETACanUseStockCorrugatedSheets();
                }
                else
                {
                    _loadCanUseStockCorrugatedSheets();
                }

                // Items are appended to the existing list. Every reload adds the main requirement
                // and its matches again without clearing earlier ones.
                _loadCanViewSimilarRequirements();

                // Only the notifications run on the UI thread, because bound controls react to
                // CanExecuteChanged. SplitRequirementCommand is left out here, and
                // OnValidationTickElapsed refreshes it instead.
                Window.Dispatcher.Invoke(() =>
                {
                    ChangeQualityRequirementCommand.RaiseCanExecuteChanged();
                    ChangeCorrugatedSheetRequirementCommand.RaiseCanExecuteChanged();
                    OpenTransferCommand.RaiseCanExecuteChanged();
                    ViewSimilarRequirementsCommand.RaiseCanExecuteChanged();
                    UseStockCorrugatedSheetsCommand.RaiseCanExecuteChanged();
                    CreateReservationsCommand.RaiseCanExecuteChanged();
                    CreatePurchaseOrdersCommand.RaiseCanExecuteChanged();
                    QueuePurchaseOrdersCommand.RaiseCanExecuteChanged();
                    CreateProductionOrderRowCommand.RaiseCanExecuteChanged();
                });
            });
        }

        /// <summary>
        /// Opens the price selection dialog on the live Model, so prices chosen there land directly
        /// on this requirement. The callback then brings the supplier list and the price bindings
        /// up to date.
        /// </summary>
        public void OpenPriceSelection(object param)
        {
            // 0 when the requirement has no supplier, and 0 as well when no carton quality is
            // found for the product.
            var supplierId = Model.Entity.SupplierId.GetValueOrDefault();
            var cartonQuality = RequirementHelper.GetCartonQuality(Model.Entity.ProductId, DbContext).GetValueOrDefault();

            var requirementPriceSelection = new UserControls.Requirements.RequirementPriceSelection { DataContext = new ERP.Core.ViewModels.Requirements.RequirementPriceSelectionViewModel(Model, supplierId, cartonQuality, true) };

            var requirementPriceSelectionWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(requirementPriceSelection) { SizeToContent = System.Windows.SizeToContent.WidthAndHeight };

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(requirementPriceSelectionWindow, Window, "Orders.PriceSelection.Title.Label", () =>
            {
                // The search list is resynced only when it has no selection or its selection
                // differs from the model's supplier, for instance after the model's supplier was
                // changed.
                if (SuppliersSearchListViewModel.SelectedModel == null || SuppliersSearchListViewModel.SelectedModel.Entity.Id != Model.Entity.SupplierId)
                {
                    SuppliersSearchListViewModel.SetSelectedModel(Model.SupplierId.GetValueOrDefault());
                }

                // QualitySupplier is raised on the model itself. The three price properties are
                // raised on this view model, so the view reads their new values from Model.
                Model.NotifyPropertyChanged("QualitySupplier");
                NotifyPropertyChanged("ValuePerUnit");
                NotifyPropertyChanged("AlternativeValuePerUnit");
                NotifyPropertyChanged("InvoiceValuePerUnit");
            });
        }

        /// <summary>
        /// Opens the purchase order of the first live purchase order row linked to this
        /// requirement, maximized, as a dialog over this window.
        /// </summary>
        public void OpenPurchaseOrder()
        {
            // Only the first matching row is used, even when several live rows point to this
            // requirement.
            var purchaseOrderRow = DbContext.PurchaseOrderRows.FirstOrDefault(x => x.RequirementId == Model.Entity.Id && !x.IsDeleted);

            var purchaseOrder = new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrderRow.PurchaseOrderId);
            var purchaseOrderViewWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.ViewWindow(purchaseOrder) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(purchaseOrderViewWindow, Window, "PurchaseOrders.PurchaseOrderView.Title.Label");
        }

        /// <summary>
        /// A requirement without a production order row can never change quality. Otherwise a live
        /// BOM must use the product as a component with no routing, and the requirement must still
        /// be in an available status.
        /// </summary>
        private void _loadCanChangeQualityRequirement()
        {
            // Only for items that have production, can the user change/increase a quality.
            if (Model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                _canChangeQualityRequirement = false;
                return;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Uses a separate short-lived context because it runs on the background thread
                // started by _loadCans.
                _canChangeQualityRequirement = dbContext.Boms.Any(x => (x.BomComponents.Any(y => y.ProductId == Model.ProductId && !y.IsDeleted && y.BomRouting == null)) && !x.IsDeleted) && CanUseStockCorrugatedSheetsOrChangeQuality;
            }
        }

        /// <summary>
        /// Cached flag written by the background loader. CanChangeQualityRequirement reads it, and
        /// so does CanChangeCorrugatedSheetRequirement through that method.
        /// </summary>
        private bool _canChangeQualityRequirement { get; set; }

        public bool CanChangeQualityRequirement(RequirementModel param)
        {
            // Folding carton requirements are excluded by their product type at load time, even if
            // the product has changed since.
            return _canChangeQualityRequirement && OriginalProductTypeId != ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
        }

        /// <summary>
        /// Flow: the user picks a production quality, a product is built for it from the original
        /// product's rounded dimensions, and a child requirement for that product replaces this
        /// one.
        /// </summary>
        public async void ChangeQualityRequirement(RequirementModel param)
        {
            if (param == null)
            {
                return;
            }

            var qualitiesSearchListViewModel = new QualitiesSearchListViewModel(0, Window);
            // Only production qualities whose Type is not 2 are offered.
            qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
            qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (int)x.Type != 2);

            var selectedQualityId = await qualitiesSearchListViewModel.SelectItem();

            // A null or zero selection ends the command and changes nothing.
            if (((int?)selectedQualityId).IsNullOrZero())
            {
                return;
            }

            using (var productModel = new ProductModel())
            {
                var product = productModel.GetEntity(param.ProductId);

                if (product == null)
                {
                    return;
                }

                // Missing dimensions become 0, and the rest are rounded to whole numbers.
                // decimal.Round rounds halves to even by default, so 1234.5 gives 1234 and 1235.5
                // gives 1236.
                var productDimension1 = decimal.ToInt32(decimal.Round(product.Dimension1.HasValue ? product.Dimension1.Value : 0));
                var productDimension2 = decimal.ToInt32(decimal.Round(product.Dimension2.HasValue ? product.Dimension2.Value : 0));

                // A null or zero product id means nothing was built, and the requirement stays as
                // it is.
                var generatedProductId = await ProductSheetDetailsHelper.QuickBuildForQualityChange(Window, param.ProductId, param.Entity.ProductionOrderRowId.GetValueOrDefault(), selectedQualityId, productDimension1, productDimension2, param.Entity.SupplierId);

                if (!generatedProductId.IsNullOrZero())
                {
                    // The child starts as a duplicate of param's entity and keeps its production
                    // order row. It then gets the new product.
                    var childModel = new RequirementModel(param.Duplicate(DbContext));

                    childModel.Entity.FatherRequirementId = param.Entity.Id;
                    // ProductId and SupplierId go through the model setters rather than the
                    // entity. Setting SupplierId to null and back forces the setter's side effects
                    // to rerun for the new product.
                    childModel.ProductId = generatedProductId.Value;
                    var supplierId = childModel.SupplierId;
                    childModel.SupplierId = null;
                    childModel.SupplierId = supplierId;

                    // The child is saved before the parent is rejected, so a failed child save
                    // never leaves the parent rejected without a replacement.
                    childModel.Save(DbContext);

                    // The original requirement is kept but marked rejected. The duplicate points
                    // back to it through FatherRequirementId.
                    param.Entity.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");
                    
                    param.Save(DbContext);

                    // The child's edit window is given the same source list, so the list stays
                    // linked to the requirement being edited.
                    var requirementEdit = new UserControls.Requirements.RequirementEdit(SourceEditableListViewModel as RequirementsEditableListViewModel, childModel.Entity.Id);
                    var requirementEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                        requirementEdit);

                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(requirementEditWindow, "Requirements.RequirementEdit.Title.Label");

                    // The current window is closed because its requirement is now rejected and
                    // editing continues in the child's window.
                    Window.Close();
                }
            }
        }

        public bool CanChangeCorrugatedSheetRequirement(RequirementModel param) => CanChangeQualityRequirement(param);

        /// <summary>
        /// Same replacement sequence as ChangeQualityRequirement. Here the quality, sheet width and
        /// sheet length come from the corrugated sheet change dialog, not from the quality list and
        /// the product's dimensions.
        /// </summary>
        public async void ChangeCorrugatedSheetRequirement(RequirementModel param)
        {
            if (param == null)
            {
                return;
            }

            var changedQuality = await _promptCorrugatedSheetChanges();

            if (changedQuality == null)
            {
                return;
            }

            // A null or zero product id leaves the requirement untouched. Otherwise the child
            // replaces the parent exactly as in the quality change.
            var generatedProductId = await ProductSheetDetailsHelper.QuickBuildForQualityChange(Window, param.ProductId, param.Entity.ProductionOrderRowId.GetValueOrDefault(), changedQuality.QualityId, changedQuality.SheetWidth, changedQuality.SheetLength, supplierId: param.Entity.SupplierId);

            if (!generatedProductId.IsNullOrZero())
            {
                var childModel = new RequirementModel(param.Duplicate(DbContext));
                childModel.Entity.FatherRequirementId = param.Entity.Id;
                childModel.ProductId = generatedProductId.Value;
                var supplierId = childModel.SupplierId;
                childModel.SupplierId = null;
                childModel.SupplierId = supplierId;

                childModel.Save(DbContext);

                param.Entity.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");

                param.Save(DbContext);

                var requirementEdit = new UserControls.Requirements.RequirementEdit(SourceEditableListViewModel as RequirementsEditableListViewModel, childModel.Entity.Id);
                var requirementEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                    requirementEdit);

                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(requirementEditWindow, "Requirements.RequirementEdit.Title.Label");

                Window.Close();
            }
        }

        /// <summary>
        /// Opens the corrugated sheet change dialog and waits asynchronously until it closes. It
        /// returns the saved change, or null.
        /// </summary>
        private async Task<ChangedCorrugatedSheet> _promptCorrugatedSheetChanges()
        {
            ChangedCorrugatedSheet changedCorrugatedSheet = null;
            // The semaphore starts at zero and is released only from the window's Closed handler,
            // so the await below completes only after the dialog has closed, whether or not it was
            // saved.
            var signal = new SemaphoreSlim(0, 1);

            // The dialog is created on the application Dispatcher, which owns WPF windows,
            // whatever thread the caller resumed on.
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Tells the dialog whether the requirement's product has the stock treatment
                // configured in app settings.
                var isStockRequirement = Model.Entity.Product.ProductGroup.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                var requirementCorrugatedSheetChanges = new UserControls.Requirements.RequirementCorrugatedSheetChanges(Model.Entity.Id, isStockRequirement);

                var requirementCorrugatedSheetChangesWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(requirementCorrugatedSheetChanges);
                // The dialog is given a fixed size of 400 by 400.
                requirementCorrugatedSheetChangesWindow.SetStaticDimensions(400, 400);

                requirementCorrugatedSheetChangesWindow.Closed += (o, e) =>
                {
                    // A null result, meaning the dialog closed without saving, makes the caller
                    // abort.
                    if ((requirementCorrugatedSheetChanges.DataContext as ERP.Core.ViewModels.Requirements.RequirementCorrugatedSheetChangesViewModel).HasSaved)
                    {
                        changedCorrugatedSheet = (requirementCorrugatedSheetChanges.DataContext as ERP.Core.ViewModels.Requirements.RequirementCorrugatedSheetChangesViewModel).ChangedCorrugatedSheet;
                    }

                    signal.Release();
                };

                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(requirementCorrugatedSheetChangesWindow, Window, string.Empty);
            });

            await signal.WaitAsync();

            return changedCorrugatedSheet;
        }

        /// <summary>
        /// Needs a stored requirement with a nonzero id, an available status and a positive main
        /// quantity. It reads Model, so unsaved status or quantity edits count here, unlike the
        /// checks that reread the database.
        /// </summary>
        private bool CanSplitRequirement()
        {
            return !((int?)Model.Entity.Id).IsNullOrZero() && RequirementModel.AvailableStatus.Contains(Model.Entity.StatusId) && Model.Entity.MainQuantity > 0;
        }

        public async Task SplitRequirement()
        {
            // Pending edits are saved first because Split works from the stored requirement. A
            // failed save aborts the split.
            if (DbContext.ChangeTracker.HasChanges() && !await SaveAsync())
            {
                return;
            }

            // The split dialog works from the requirement id. This is why pending edits had to be
            // saved just above.
            var requirementSplit = new UserControls.Requirements.RequirementSplit(Model.Entity.Id);
            var requirementSplitWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(requirementSplit);
            requirementSplitWindow.SetStaticDimensions(400, 250);

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(requirementSplitWindow, Window, "Requirements.RequirementEdit.Split.Label", () =>
            {
                var requirementSplitViewModel = requirementSplit.DataContext as RequirementSplitViewModel;

                // When the split dialog closed without saving, nothing is split.
                if (!requirementSplitViewModel.HasSaved)
                {
                    return;
                }

                try
                {
                    // The first returned id is opened in a new window, and this window closes
                    // because its requirement has been split.
                    var sourceRequirementIds = RequirementModel.Split(Model.Entity.Id, requirementSplitViewModel.FirstQuantity, DbContext);

                    // Refreshes the source list without awaiting the result. The null-conditional
                    // call skips this when the window was opened without a list.
                    SourceEditableListViewModel?.FilterAsync();

                    // Opens the first id returned by Split. Any other returned requirements are
                    // not opened here.
                    var requirementEditWindow = RequirementsViewListViewModel.GetEditWindow(sourceRequirementIds.First(), SourceEditableListViewModel as RequirementsEditableListViewModel);

                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(requirementEditWindow, "Requirements.RequirementEdit.Title.Label");

                    Window.Close();
                }
                catch (Exception)
                {
                    // Any failure in the split, the list refresh or the window opening ends in the
                    // generic save error snackbar, and this window stays open because Close was
                    // not reached.
                    Window.Dispatcher.Invoke(() =>
                    {
                        Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                    });
                }
            });
        }

        /// <summary>
        /// Plain stock sheet loader. It counts the stock products found for this model, then sets
        /// the shared flag.
        /// </summary>
        private void _loadCanUseStockCorrugatedSheets()
        {
            using (var stockCorrugatedSheets = new StockCorrugatedSheetsViewModel(Model, DbContext))
            {
                    // Set through the property so the view is notified. The flag below then reads
                    // the backing field.
                    StockCorrugatedSheetsResults = stockCorrugatedSheets.StockProductIds.Count;

                    // Enabled only when at least one stock product was found and the requirement
                    // passes the shared status and product check.
                    _canUseStockCorrugatedSheets = _stockCorrugatedSheetsResults > 0 && CanUseStockCorrugatedSheetsOrChangeQuality;
            }
        }

        /// <summary>
        /// Dyna variant. It awaits Load before counting StockProducts, so its count and flag exist
        /// only once loading has finished.
        /// </summary>
        private async Task _loadBETACanUseStockCorrugatedSheets()
        {
            using (var stockCorrugatedSheets = new DynaStockCorrugatedSheetsViewModel(Model, DbContext))
            {
                await stockCorrugatedSheets.Load();

                StockCorrugatedSheetsResults = stockCorrugatedSheets.StockProducts.Count;

                _canUseStockCorrugatedSheets = _stockCorrugatedSheetsResults > 0 && CanUseStockCorrugatedSheetsOrChangeQuality;
            }
        }

        /// <summary>
        /// Cached flag written by whichever stock sheet loader ran last and read by
        /// CanUseStockCorrugatedSheets.
        /// </summary>
        private bool _canUseStockCorrugatedSheets { get; set; }

        private bool CanUseStockCorrugatedSheets()
        {
            return _canUseStockCorrugatedSheets;
        }

        /// <summary>
        /// Both branches open a stock sheet picker. After a saved pick they may print the order
        /// status, open any new requirement, then save and close this window. They differ in picker
        /// type and in how the new requirement window is built.
        /// </summary>
        public async Task UseStockCorrugatedSheets()
        {
            if (CustomizedCode.IsLandebex())
            {
                var stockCorrugatedSheetsViewModel = new DynaStockCorrugatedSheetsViewModel(Model, DbContext, true);

                var stockCorrugatedSheetsChild = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.StockCorrugatedSheets.DynaStockCorrugatedSheets() { DataContext = stockCorrugatedSheetsViewModel });
                stockCorrugatedSheetsChild.SizeToContent = System.Windows.SizeToContent.Manual;
                stockCorrugatedSheetsChild.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(stockCorrugatedSheetsChild, Window, Properties.Resources.Requirements_RequirementEdit_UseStockCorrugatedSheets_Label ?? "", async () =>
                {
                    if (stockCorrugatedSheetsViewModel.HasSaved)
                    {
                        // When ShouldPrintOrderStatusWithInbound is set, the order status PDF for
                        // this requirement is exported and started.
                        var queryPrintOrderStatus = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPrintOrderStatusWithInbound");

                        if (queryPrintOrderStatus)
                        {
                            // The export's progress reporter is not connected to this dialog, so
                            // the dialog is set to indeterminate.
                            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                            loader.SetIndeterminate();

                            var labels = new List<string>();

                            labels.AddRange(await ExportProductionOrderRows(new List<int> { Model.Entity.Id }));

                            await loader.CloseAsync();

                            // The exported files are handed to StartAll only after the progress
                            // dialog has closed.
                            labels.StartAll();
                        }

                        // A new requirement created from stock sheets opens in its own window
                        // before this one saves and closes.
                        if (!stockCorrugatedSheetsViewModel.NewRequirementId.IsNullOrZero())
                        {
                            // IsBetaRequirements chooses NewRequirementEdit over RequirementEdit
                            // for the new requirement's window.
                            if (ERP.Core.Components.CustomizedCode.IsBetaRequirements)
                            {
                                var requirementEditWindowA = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                                    new UserControls.Requirements.NewRequirementEdit(SourceEditableListViewModel as RequirementsEditableListViewModel, stockCorrugatedSheetsViewModel.NewRequirementId.Value), false);

                                UserControls.ApplicationFunctionalities.WindowsManager
                                    .OpenWindow(requirementEditWindowA, "Requirements.RequirementEdit.Title.Label");

                                //New Requirement window
                            }
                            else
                            {
                                var requirementEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                                new UserControls.Requirements.RequirementEdit(SourceEditableListViewModel as RequirementsEditableListViewModel, stockCorrugatedSheetsViewModel.NewRequirementId.Value));

                                UserControls.ApplicationFunctionalities.WindowsManager
                                    .OpenWindow(requirementEditWindow, "Requirements.RequirementEdit.Title.Label");
                            }
                        }

                        // Saves and closes this window after any new requirement window has been
                        // opened. It is called without awaiting.
                        SaveAndCloseAsyncCommandAction();
                    }
                });
            }
            else {
                // The non-Dyna picker follows the same sequence, but the new requirement always
                // opens in RequirementEdit.
                var stockCorrugatedSheetsViewModel = new StockCorrugatedSheetsViewModel(Model, DbContext);
                var stockCorrugatedSheetsChild = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.StockCorrugatedSheets.StockCorrugatedSheets() { DataContext = stockCorrugatedSheetsViewModel });
                stockCorrugatedSheetsChild.SizeToContent = System.Windows.SizeToContent.Manual;
                stockCorrugatedSheetsChild.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(stockCorrugatedSheetsChild, Window, Properties.Resources.Requirements_RequirementEdit_UseStockCorrugatedSheets_Label ?? "", async () =>
                {
                    if (stockCorrugatedSheetsViewModel.HasSaved)
                    {
                        var queryPrintOrderStatus = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPrintOrderStatusWithInbound");

                        if (queryPrintOrderStatus)
                        {
                            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                            loader.SetIndeterminate();

                            var labels = new List<string>();

                            labels.AddRange(await ExportProductionOrderRows(new List<int> { Model.Entity.Id }));

                            await loader.CloseAsync();

                            labels.StartAll();
                        }

                        if (!stockCorrugatedSheetsViewModel.NewRequirementId.IsNullOrZero())
                        {
                            var requirementEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                                new UserControls.Requirements.RequirementEdit(SourceEditableListViewModel as RequirementsEditableListViewModel, stockCorrugatedSheetsViewModel.NewRequirementId.Value));

                            UserControls.ApplicationFunctionalities.WindowsManager
                                .OpenWindow(requirementEditWindow, "Requirements.RequirementEdit.Title.Label");
                        }

                        SaveAndCloseAsyncCommandAction();
                    }
                });
            }
        }


        /// <summary>
        /// Sets the transfer flag. The requirement must be stored in an available status, its
        /// product must be a corrugated sheet, the transfer settings must be present, and at least
        /// one transfer must be found.
        /// </summary>
        private void _loadCanOpenTransfer()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Rereads the stored row, so unsaved status changes in this window are not
                // considered.
                var requirement = dbContext.Requirements.Where(x => !x.IsDeleted && x.Id == Model.Entity.Id && RequirementModel.AvailableStatus.Contains(x.StatusId)).FirstOrDefault();

                if (requirement == null)
                {
                    _canCanOpenTransfer = false;
                    return;
                }

                var requirementProduct = dbContext.Products.Include("ProductGroup.Material").First(x => x.Id == Model.Entity.ProductId);

                // Transfers need a corrugated sheet product and a configured transfer transaction
                // type, machine and deposit. Any of these missing or zero disables the command.
                if (requirementProduct.ProductGroup.Material.ProductTypeId != ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet
                    || ((int?)CorrugatedSheetHelpers.TransferTransactionTypeId).IsNullOrZero()
                    || ((int?)CorrugatedSheetHelpers.TransferMachineId).IsNullOrZero()
                    || ((int?)CorrugatedSheetHelpers.TransferDepositId).IsNullOrZero())
                {
                    _canCanOpenTransfer = false;
                    return;
                }

                // The production order row id falls back to 0 when the requirement has no row.
                using (var corrugatedSheetOrderTransfers = new CorrugatedSheetOrderTransfersViewModel(
                    Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Model.Entity.ProductId, false))
                {
                    // TransferResults holds the number of transfer query results, which the view
                    // shows next to the command.
                    TransferResults = corrugatedSheetOrderTransfers.GetQueryResults().Count;

                    // Reads the backing field just set through the TransferResults property.
                    _canCanOpenTransfer = _transferResults > 0;
                }
            }
        }

        /// <summary>
        /// Cached transfer flag. _loadCanOpenTransfer writes it and CanOpenTransfer returns it.
        /// </summary>
        private bool _canCanOpenTransfer { get; set; }

        public bool CanOpenTransfer()
        {
            return _canCanOpenTransfer;
        }

        /// <summary>
        /// After the transfer dialog, _loadCans runs again, so the transfer count and every cached
        /// flag reflect the transfers just made.
        /// </summary>
        public void OpenTransfer()
        {
            var corrugatedSheetOrderTransfersWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.OrderTransfers.CorrugatedSheetOrderTransfers(
                Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Model.Entity.ProductId)) { SizeToContent = System.Windows.SizeToContent.Manual };

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(
                corrugatedSheetOrderTransfersWindow, Window, App.Resources.GetByKey("Views.MainWindow.Menu.Items.CorrugatedSheetTransfer.Text", ""), () =>
            {
                _loadCans();
            });
        }

        /// <summary>
        /// Static helper. It builds one order status PDF for the distinct production order rows of
        /// the given requirements, using its own context. It returns at most one entry, and returns
        /// an empty list when no row loads or the exporter returns an empty string.
        /// </summary>
        public static async Task<List<string>> ExportProductionOrderRows(List<int> checkedModelsIds)
        {
            var toBePrinted = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Ids with no matching requirement are dropped without error.
                var requirements = dbContext.Requirements.Where(x => checkedModelsIds.Contains(x.Id))
                    .Include(x => x.ProductionOrderRow.Order).Include(x => x.Product).ToList();

                // Every requirement passed in must have a production order row, otherwise Value
                // throws. Rows are deduplicated before loading.
                var productionOrderRowIds = requirements.Select(x => x.ProductionOrderRowId.Value).ToList();
                var productionOrderRows = new List<ProductionOrderRowModel>();
                foreach (var productionOrderRowId in productionOrderRowIds.Distinct().ToList())
                {
                    // Each row is loaded with its order, quality, product material, customer city
                    // and province, and sales order rows with products and deliveries, so the
                    // template can read them without lazy loading.
                    var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Include(x => x.Order).Include(x => x.Quality).Include(x => x.Product.ProductGroup.Material).Include(x => x.Order.SalesOrderRows.Select(y => y.Product.ProductGroup.Material)).Include(x => x.Order.Customer.City.Province).Include(x => x.Order.SalesOrderRows.Select(y => y.Deliveries)).FirstOrDefault();
                    if (productionOrderRow != null)
                    {
                        productionOrderRows.Add(new ProductionOrderRowModel(productionOrderRow));
                    }
                }

                // When no row is found, no exporter runs and the list stays empty.
                if (productionOrderRows.Any())
                {
                    var pdfExporter = new ERP.Domain.Components.Exporter.FormatExporter.PdfExporter<ProductionOrderRow> { DataSource = productionOrderRows };

                    // Uses the template whose type is named "OrderStatus". If none exists, a model
                    // is still built from null.
                    var pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");

                    // The exporter receives the template model together with the row models
                    // gathered above.
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                    var printOrderStatusPdf = await ERP.Domain.Components.Exporter.Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);

                    if (!string.IsNullOrEmpty(printOrderStatusPdf))
                    {
                        toBePrinted.Add(printOrderStatusPdf);
                    }
                }
            }

            return toBePrinted;
        }

        /// <summary>
        /// Needs the requirement not to be unavailable according to RequirementModel, and to have a
        /// production order row.
        /// </summary>
        private bool CanCreateReservations()
        {
            return !RequirementModel.IsUnavailable(Model.Entity.Id) && !Model.Entity.ProductionOrderRowId.IsNullOrZero();
        }

        /// <summary>
        /// Creates stock reservations for this requirement. When available stock is below the main
        /// quantity, the user must confirm first. Afterwards it may print the order status.
        /// </summary>
        private async void CreateReservations()
        {
            var hasStock = false;
            var shouldCreateReservations = true;
            var confirmationMessage = new StringBuilder();

            // Product stock figures are read through the window's DbContext.
            var productModel = new ProductModel(Model.Entity.ProductId, DbContext);

            // Below-availability shortfall builds a detailed warning and sets hasStock, which asks
            // for confirmation. With enough stock, reservations are created without any prompt.
            if (productModel.StockAvailability < Model.Entity.MainQuantity)
            {
                // The row number is zero-based, so it is shown plus one with two digits, for
                // example row 0 shows as ".01".
                confirmationMessage.AppendLine(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label") + string.Format(": {0}.{1:00}", Model.Entity.ProductionOrderRow.Order.DocumentNumber, Model.Entity.ProductionOrderRow.RowNumber + 1));
                confirmationMessage.AppendLine(App.Resources.GetByKey("Entities.Product.Properties.Product.Label") + ": " + Model.Entity.Product.Code);
                confirmationMessage.AppendLine(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label") + ": " + decimal.ToInt32(Model.Entity.MainQuantity));
                confirmationMessage.AppendLine(App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label") + ": " + decimal.ToInt32(productModel.StockAdministrativeStock));
                confirmationMessage.AppendLine(App.Resources.GetByKey("Entities.ProductStocks.Properties.AvailableStock.Label") + ": " + decimal.ToInt32(productModel.StockAvailability));
                confirmationMessage.AppendLine(string.Empty);
                confirmationMessage.AppendLine(string.Empty);

                // This flag alone decides whether the confirmation dialog appears.
                hasStock = true;
            }

            // The closing message line is appended in every case, but it is shown only when the
            // dialog appears.
            confirmationMessage.AppendLine(Properties.Resources.Dialogs_ConfirmCreationReservationsFromRequirementsWithNoStockDialog_Message_Text);
            if (hasStock)
            {
                var metroDialogSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text };

                var result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_Warning_Label, confirmationMessage.ToString(), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                // Any answer other than Affirmative, including a dismissed dialog, cancels the
                // reservations.
                if (result != MessageDialogResult.Affirmative)
                {

                    shouldCreateReservations = false;
                }
            }

            if (shouldCreateReservations)
            {
                // Reservations are created for this one requirement, through the shared context.
                RequirementModel.CreateReservations(new List<int> { Model.Entity.Id }, DbContext);

                var queryPrintOrderStatus = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPrintOrderStatusWithInbound");
                if (queryPrintOrderStatus)
                {
                    var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                    loader.SetIndeterminate();

                    var labels = new List<string>();

                    labels.AddRange(await ExportProductionOrderRows(new List<int> { Model.Entity.Id }));

                    await loader.CloseAsync();

                    labels.StartAll();
                }

                // A fixed, non-localized snackbar message reports the result.
                MainWindow.Snackbar.MessageQueue.Enqueue("Impegni di Magazzino Creati");
            }
        }

        /// <summary>
        /// Assigns cost centers to each live row of a purchase order, using the product's live cost
        /// center links. The rows are tracked by the shared DbContext, so assignments become
        /// pending changes of that context.
        /// </summary>
        private void _manageCostCenters(int purchaseOrderId)
        {
            var purchaseOrderRows = DbContext.PurchaseOrderRows
                .Include("Product")
                .Include("PurchaseOrder.Supplier")
                .Include("ProductionOrderRow.Order")
                .Where(x => x.PurchaseOrderId == purchaseOrderId && !x.IsDeleted).ToList();

            foreach (var purchaseOrderRow in purchaseOrderRows)
            {
                var uniqueCostCenters = DbContext.ProductCostCenters.Where(x => !x.IsDeleted && x.ProductId == purchaseOrderRow.ProductId).Select(x => x.CostCenter).ToList();

                // A single cost center is assigned directly without a save here. With several, the
                // user picks one and changes are saved after each dialog.
                if (uniqueCostCenters.Any())
                {
                    if (uniqueCostCenters.Count == 1)
                    {
                        purchaseOrderRow.CostCenterId = uniqueCostCenters.FirstOrDefault().Id;
                    }
                    else
                    {
                        // The order label is the document number, a dot, and the row number plus
                        // one padded to two digits. Example: document 45, row 2 gives "45.03".
                        // Rows without a production order row get an empty label.
                        var costCenterModel = new CostCentersSelectorItem
                        {
                            CostCenters = uniqueCostCenters,
                            Product = purchaseOrderRow.Product,
                            Order = purchaseOrderRow.ProductionOrderRowId != null ? purchaseOrderRow.ProductionOrderRow.Order.DocumentNumber + "." + (purchaseOrderRow.ProductionOrderRow.RowNumber + 1).ToString("00") : string.Empty,
                            Supplier = purchaseOrderRow.PurchaseOrder.Supplier
                        };

                        // The selector's callback writes the chosen id to the tracked row.
                        var costCenterSelector = new UserControls.CostCenters.CostCentersSelector(costCenterModel, id => {
                            purchaseOrderRow.CostCenterId = id;
                        });

                        var costCentersWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(costCenterSelector);

                        UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(costCentersWindow, Window, "CostCenters.SelectCostCenter.Title.Label");

                        // Saving here also persists any single-center assignments made earlier in
                        // the loop, because they are pending in the same context.
                        DbContext.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Same condition as CanCreatePurchaseOrders. Queuing and creating are enabled together.
        /// </summary>
        private bool CanQueuePurchaseOrders()
        {
            return RequirementModel.CanCreatePurchaseOrder(Model.Entity.Id);
        }

        /// <summary>
        /// Adds this requirement to an existing purchase order that the user picks. The order then
        /// goes through the minimum checks and opens for editing.
        /// </summary>
        private async void QueuePurchaseOrders()
        {
            var purchaseOrdersSearchList = new PurchaseOrdersSearchListViewModel(Window);
            // Only orders of the requirement's supplier and series are offered.
            purchaseOrdersSearchList.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.SupplierId);
            purchaseOrdersSearchList.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SeriesId == Model.Entity.SeriesId);

            var modelId = await purchaseOrdersSearchList.SelectItem();

            var purchaseOrderId = modelId;

            if (((int?)purchaseOrderId).IsNullOrZero())
            {
                return;
            }

            // First needs the chosen order to exist. Its reason is loaded for the subcontractor
            // work check below.
            var purchaseOrder = DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).Include(x => x.PurchaseOrderReason).First();

            // The user is warned when the chosen order's reason disagrees with whether this
            // requirement is subcontractor work, in either direction. Answering No leaves the
            // requirement unqueued.
            var showContinueConfirmationPromptA = purchaseOrder.PurchaseOrderReason.IsSubcontractorWork && Model.Entity.SubcontractorWorkId.IsNullOrZero();

            var showContinueConfirmationPromptB = !purchaseOrder.PurchaseOrderReason.IsSubcontractorWork && !Model.Entity.SubcontractorWorkId.IsNullOrZero();

            if (showContinueConfirmationPromptA || showContinueConfirmationPromptB)
            {
                var metroDialogSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text };

                var result = await DialogManager
                    .ShowMessageAsync(Window, Properties.Resources.Entities_Requirements_PurchaseOrderReasonWarning_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    RequirementModel.CreateOrQueuePurchaseOrders(new List<int> { Model.Entity.Id }, DbContext, purchaseOrder.Id);

                    _manageCostCenters(purchaseOrder.Id);

                    await _checkAndSetMinimumPrice(purchaseOrder.Id);

                    await _checkSupplierMinimums(purchaseOrder.Id);

                    var purchaseOrderEdit = new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrder.Id);
                    var purchaseOrderEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                        purchaseOrderEdit)
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(purchaseOrderEditWindow, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
                // Returns whether the answer was Yes or No, so the path below runs only when no
                // warning was needed.
                return;
            }

            // Unlike the confirmed path above, this path does not run cost center assignment.
            RequirementModel.CreateOrQueuePurchaseOrders(new List<int> { Model.Entity.Id }, DbContext, purchaseOrder.Id);

            await _checkAndSetMinimumPrice(purchaseOrder.Id);

            await _checkSupplierMinimums(purchaseOrder.Id);

            var purchaseOrderEditNoprompt = new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrder.Id);
            var purchaseOrderEditWindowNoprompt = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                purchaseOrderEditNoprompt)
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(purchaseOrderEditWindowNoprompt, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
        }

        private bool CanCreatePurchaseOrders()
        {
            return RequirementModel.CanCreatePurchaseOrder(Model.Entity.Id);
        }

        /// <summary>
        /// Creates purchase orders for this requirement alone. Each created order then goes through
        /// cost centers, minimum price, supplier minimums and an optional e-mail send, and opens in
        /// its own maximized edit window.
        /// </summary>
        private async void CreatePurchaseOrders()
        {
            // An empty result is reported by the failure snackbar at the end.
            var createdPurchaseOrdersIds = RequirementModel.CreateOrQueuePurchaseOrders(new List<int> { Model.Entity.Id }, DbContext);
            if (createdPurchaseOrdersIds.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Ordini a Fornitore Creati");
                foreach (var purchaseOrderId in createdPurchaseOrdersIds)
                {
                    _manageCostCenters(purchaseOrderId);

                    await _checkAndSetMinimumPrice(purchaseOrderId);

                    await _checkSupplierMinimums(purchaseOrderId);

                    // Read once per created order. When Webord is disabled, the e-mail step is
                    // skipped.
                    var webordEnabled = AppSettings.GetValue<bool>("Webord.IsWebordEnabled");

                    if (webordEnabled)
                    {

                        try
                        {
                            // The order is read from the shared context. The supplier is read from
                            // a separate no-tracking context, which is also used for the address
                            // query.
                            var order = DbContext.PurchaseOrders.FirstOrDefault(x => x.Id == purchaseOrderId);

                            if (order != null)
                            {
                                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    var supplier = dbContext.Suppliers.Where(x => x.Id == order.SupplierId).Include("AddressBooks.AddressBookDetails").AsNoTracking().FirstOrDefault();

                                    // The prompt appears only for suppliers with at least one
                                    // address of the Webord type.
                                    if (supplier.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == Core.Models.AddressBookModel.SupplierWebordTypeId))
                                    {
                                        var metroDialogSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text };

                                        // The question is asked once for each order whose supplier
                                        // qualifies. Only Affirmative sends.
                                        var result = await DialogManager.ShowMessageAsync(Window, "SEND IT THROUGH EMAIL?", string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                                        if (result == MessageDialogResult.Affirmative)
                                        {
                                            // Email sending errors, including a missing supplier,
                                            // are swallowed by the empty catch so the order window
                                            // still opens.
                                            if (global::DynaConnect.Output.DynaOrdOutput.SendEmail(
                                                order.Id,
                                                EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == order.SupplierId, AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, dbContext),
                                                ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString))
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label", ""));
                                            }
                                            else
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label", ""));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The order opens in a maximized edit window whether or not an e-mail was
                    // sent.
                    var purchaseOrderEdit = new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrderId);
                    var purchaseOrderEditWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                        purchaseOrderEdit)
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(purchaseOrderEditWindow, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
            }
            else
            {
                // A fixed, non-localized snackbar message is shown when no order was created.
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Ordini a Fornitore");
            }
        }

        /// <summary>
        /// Groups the order's live corrugated sheet and folding carton rows, then looks up the
        /// supplier's catalog for each group's summed main quantity. When the catalog sets a
        /// minimum and the user agrees, the group's last row is adjusted to reach it.
        /// </summary>
        private async Task _checkSupplierMinimums(int purchaseOrderId)
        {
            using (var purchaseOrderModel = new PurchaseOrderModel(purchaseOrderId, DbContext, new List<string>
            {
                "PurchaseOrderRows.Product.ProductGroup.Material",
                "PurchaseOrderRows.PurchaseOrder",
                "PurchaseOrderRows.MainMeasureUnit",
                "PurchaseOrderRows.AlternativeMeasureUnit",
            }))
            {
                // Rows that differ in quality, descriptions, certification, declaration, plant or
                // delivery date fall into separate groups, and each group is checked against the
                // minimum on its own.
                var purchaseOrderModelRows = purchaseOrderModel.Entity.PurchaseOrderRows.Where(x =>
                        !x.IsDeleted
                        && (x.Product.ProductGroup.Material.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton))
                    .Select(x => new PurchaseOrderRowModel(x))
                    .GroupBy(x => new { x.Quality.Id, x.Entity.Description1, x.Entity.Description2, x.Entity.CertificationId, x.Entity.DeclarationId, x.Entity.PlantId, x.Entity.DeliveryDate })
                    .ToList();

                // The first Yes or No answer is reused for every later group, so the user is asked
                // at most once per purchase order.
                bool? combineQuantities = null;

                foreach (var groupItem in purchaseOrderModelRows)
                {
                    // The representative row is the group's last one, and its dimensions and
                    // measure unit drive the catalog lookup for the whole group's summed quantity.
                    var purchaseOrderModelRow = groupItem.Last();

                    // Dimension1 times Dimension2 divided by 1,000,000 gives an area. Example:
                    // 1000 by 2000 gives 2. A zero or missing area falls back to 1 in the catalog
                    // lookup.
                    var width = purchaseOrderModelRow.Entity.Dimension1 * purchaseOrderModelRow.Entity.Dimension2;
                    width /= 1000000;

                    // The catalog receives the group's summed main quantity, and the
                    // representative row's main unit and Dimension1, along with the area computed
                    // above.
                    var qualityCatalogResult = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(
                        DbContext,
                        purchaseOrderModelRow.Quality.Id,
                        purchaseOrderModel.Entity.SupplierId,
                        groupItem.Sum(x => x.Entity.MainQuantity),
                        purchaseOrderModelRow.Entity.MainMeasureUnitId,
                        purchaseOrderModelRow.Entity.Dimension1,
                        width > 0 ? width : 1);

                    if (qualityCatalogResult != null && qualityCatalogResult.HasMinimum)
                    {
                        if (!combineQuantities.HasValue)
                        {
                            var metroDialogSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text };

                            var result = await DialogManager.ShowMessageAsync(Window, string.Format(
                                "{0} ({1:N4} {2})",
                                Properties.Resources.QualityCatalogMinimumQuantities_QuantityUnderMinimumPerFlute_Label, qualityCatalogResult.MinimumQuantity, qualityCatalogResult.MeasureUnitCode),
                                Properties.Resources.QualityCatalogMinimumQuantities_UsingMinimumQuantity_Label,
                                MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                            // A No answer, or a dismissed dialog, is stored as false. This
                            // suppresses both the later prompts and all adjustments for this
                            // order.
                            combineQuantities = result == MessageDialogResult.Affirmative;
                        }

                        if (combineQuantities.HasValue && combineQuantities.Value)
                        {
                            purchaseOrderModelRow.InvoiceMeasureUnitId = qualityCatalogResult.MeasureUnitId;
                            // The last row of the group absorbs the minimum. Example: minimum 500
                            // with other rows invoicing 120 and 80 sets this row to 300. If the
                            // others already exceed the minimum, the result is negative.
                            purchaseOrderModelRow.InvoiceQuantity = (qualityCatalogResult.MinimumQuantity.GetValueOrDefault(0) - groupItem.Where(x => x.Entity.Id != purchaseOrderModelRow.Entity.Id).Select(x => x.Entity.InvoiceQuantity).DefaultIfEmpty(0).Sum());
                            // The unit price becomes the catalog's minimum price, or 0 when it has
                            // none.
                            purchaseOrderModelRow.InvoiceValuePerUnit = qualityCatalogResult.MinimumPrice.GetValueOrDefault(0);

                            // Each adjusted row is saved right away through the shared context.
                            purchaseOrderModelRow.Save(DbContext);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same condition as CanQueuePurchaseQuotes.
        /// </summary>
        private bool CanCreatePurchaseQuotes()
        {
            return RequirementModel.CanCreatePurchaseQuote(Model.Entity.Id);
        }

        /// <summary>
        /// Creates purchase quotes for this requirement. Each created quote opens in turn in its
        /// own add dialog window, and its model is disposed when the using block ends.
        /// </summary>
        private async void CreatePurchaseQuotes()
        {
            var createdPurchaseQuotes = RequirementModel.CreateOrQueuePurchaseQuotes(new List<int> { Model.Entity.Id }, DbContext);
            if (createdPurchaseQuotes.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("offerte a Fornitore Create");
                foreach (var purchaseQuote in createdPurchaseQuotes)
                {
                    // Each result of CreateOrQueuePurchaseQuotes is wrapped in a
                    // PurchaseQuoteModel and passed to the add dialog.
                    using (var purchaseQuoteModel = new PurchaseQuoteModel(purchaseQuote))
                    {
                        UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(
                            new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.PurchaseQuotes.PurchaseQuoteAdd(null, purchaseQuoteModel))
                            {
                                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                SizeToContent = SizeToContent.Manual
                            }, Window, "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
                    }
                }
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione delle offerte a Fornitore");
            }
        }

        private bool CanQueuePurchaseQuotes()
        {
            return RequirementModel.CanCreatePurchaseQuote(Model.Entity.Id);
        }

        /// <summary>
        /// Adds this requirement to an existing purchase quote that the user picks. Unlike purchase
        /// orders, there is no series filter and no minimum check.
        /// </summary>
        private async void QueuePurchaseQuotes()
        {
            var purchaseOrdersSearchList = new PurchaseQuotesSearchListViewModel(Window);
            // Only quotes of the requirement's supplier are offered.
            purchaseOrdersSearchList.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.SupplierId);

            var modelId = await purchaseOrdersSearchList.SelectItem();

            var purchaseQuoteId = modelId;

            if (((int?)purchaseQuoteId).IsNullOrZero())
            {
                return;
            }

            // Queued through the shared context before the quote opens for editing.
            RequirementModel.CreateOrQueuePurchaseQuotes(new List<int> { Model.Entity.Id }, DbContext, purchaseQuoteId);

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(
                new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.PurchaseQuotes.PurchaseQuoteEdit(null, purchaseQuoteId))
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    SizeToContent = SizeToContent.Manual
                }, Window, "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
        }

        /// <summary>
        /// Builds the comparison list. The requirement's own BOM comes first and is marked main.
        /// Then come other live, available corrugated sheet requirements whose product's BOM passes
        /// _checkItems. Nothing is added when the product is not a live component of any BOM.
        /// </summary>
        private void _loadCanViewSimilarRequirements()
        {
            var corrugatedSheetId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;

            // Takes the first BOM that uses the product as a live component, with its production
            // quality and score types.
            var requirementBom =
                DbContext.BomComponents.Where(x => !x.IsDeleted && x.ProductId == Model.Entity.ProductId)
                    .Select(x => x.Bom)
                    .Include(x => x.BomDetail.ProductionQuality)
                    .Include(x => x.BomScoreTypes).FirstOrDefault();

            if (requirementBom != null)
            {
                // Scores are the live values of each orientation, ordered by Sequence and joined
                // with " - ". For example, 120, 300 and 120 become "120 - 300 - 120". Dimensions
                // read as width x length, such as "1200x800".
                SimilarRequirementItems.Add(new Requirements.SimilarRequirementItem
                {
                    HasSameDimensions = true,
                    Requirement = Model.Entity,
                    VerticalScores = string.Join(" - ", requirementBom.BomScoreTypes.Where(x => x.BomId == requirementBom.Id && BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value.ToString())),
                    HorizontalScores = string.Join(" - ", requirementBom.BomScoreTypes.Where(x => x.BomId == requirementBom.Id && BomScoreTypeModel.DefaultHorizontalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value.ToString())),
                    ProductionQualityString = requirementBom.BomDetail.ProductionQuality.Description,
                    Dimensions = $"{requirementBom.BomDetail.SheetWidth}x{requirementBom.BomDetail.SheetLength}",
                    IsMainRequirement = true
                });

                var status = RequirementModel.AvailableStatus;

                // Candidates are all other live requirements in an available status whose product
                // is a corrugated sheet. Their BOMs are then queried one candidate at a time.
                var requirements = DbContext.Requirements.Where(x => !x.IsDeleted && x.Id != Model.Entity.Id && status.Contains(x.StatusId) && x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheetId).Include(x => x.Product).Include(x => x.ProductionOrderRow.Order.Customer).Include(x => x.MainMeasureUnit).ToList();

                foreach (var requirement in requirements)
                {
                    // Each candidate's BOM is chosen the same way as the requirement's own: the
                    // first BOM that uses its product as a live component.
                    var bomToCheck =
                        DbContext.BomComponents.Where(x => !x.IsDeleted && x.ProductId == requirement.ProductId)
                            .Select(x => x.Bom)
                            .Include(x => x.BomDetail.ProductionQuality)
                            .Include(x => x.BomScoreTypes).FirstOrDefault();

                    if (bomToCheck != null && _checkItems(requirementBom, bomToCheck))
                    {
                        // HasSameDimensions is true only when both width and length match.
                        // Candidates within the tolerance but of a different size show false.
                        SimilarRequirementItems.Add(new Requirements.SimilarRequirementItem
                        {
                            HasSameDimensions = requirementBom.BomDetail.SheetWidth == bomToCheck.BomDetail.SheetWidth && requirementBom.BomDetail.SheetLength == bomToCheck.BomDetail.SheetLength,
                            Requirement = requirement,
                            VerticalScores = string.Join(" - ", bomToCheck.BomScoreTypes.Where(x => x.BomId == bomToCheck.Id && BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value.ToString())),
                            HorizontalScores = string.Join(" - ", bomToCheck.BomScoreTypes.Where(x => x.BomId == bomToCheck.Id && BomScoreTypeModel.DefaultHorizontalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value.ToString())),
                            ProductionQualityString = bomToCheck.BomDetail.ProductionQuality.Description,
                            Dimensions = $"{bomToCheck.BomDetail.SheetWidth}x{bomToCheck.BomDetail.SheetLength}"
                        });
                    }
                }

                NotifyPropertyChanged(nameof(SimilarRequirementItems));
            }
        }

        public bool CanViewSimilarRequirements()
        {
            // Available only when the requirement was originally a corrugated sheet and at least
            // one comparison item was loaded.
            return OriginalProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet && SimilarRequirementItems.Any();
        }

        /// <summary>
        /// Opens the similar requirements view on the loaded list, maximized.
        /// </summary>
        public async Task ViewSimilarRequirements()
        {
            var windowChild = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.Requirements.SimilarRequirements(this.SimilarRequirementItems))
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(windowChild, Properties.Resources.RequirementEdit_ViewSimilarRequirements_Text);
        }

        /// <returns>True if criteria have been met</returns>
        private bool _checkItems(Bom requirementBom, Bom bomToCheck)
        {
            // Different production qualities are never similar, whatever the sizes.
            if (bomToCheck.BomDetail.ProductionQualityId != requirementBom.BomDetail.ProductionQualityId) return false;

            // Tolerance is a tenth of the candidate's own sheet sizes, not the reference's.
            // Example: candidate width 1200 gives 120, so reference widths 1080..1320 pass. The
            // division happens before the cast, so an integer width is truncated (1205 gives 120).
            var widthTolerance = (decimal)(bomToCheck.BomDetail.SheetWidth / 10);
            var lengthTolerance = (decimal)(bomToCheck.BomDetail.SheetLength / 10);

            // Sheets that differ in size are compared only on the tolerance window and scores are
            // ignored. Sheets of identical size must instead carry every reference score.
            if (bomToCheck.BomDetail.SheetLength != requirementBom.BomDetail.SheetLength || bomToCheck.BomDetail.SheetWidth != requirementBom.BomDetail.SheetWidth)
            {
                // Example with reference length 1000. A candidate of 1080 gets a tolerance of 108
                // and passes, since 1080 is not above 1108. A candidate of 1120 gets 112 and
                // fails, since 1120 is above 1112. Width is checked the same way, and both must
                // pass.
                if ((bomToCheck.BomDetail.SheetLength > requirementBom.BomDetail.SheetLength + lengthTolerance) || (bomToCheck.BomDetail.SheetLength < requirementBom.BomDetail.SheetLength - lengthTolerance)) return false;
                if ((bomToCheck.BomDetail.SheetWidth > requirementBom.BomDetail.SheetWidth + widthTolerance) || (bomToCheck.BomDetail.SheetWidth < requirementBom.BomDetail.SheetWidth - widthTolerance)) return false;
            }
            else
            {
                // The values are ordered by Sequence, but only membership is tested below.
                var refCoordinatesVertical = requirementBom.BomScoreTypes.Where(x => x.BomId == requirementBom.Id && BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value).ToList();
                var refCoordinatesHorizontal = requirementBom.BomScoreTypes.Where(x => x.BomId == requirementBom.Id && BomScoreTypeModel.DefaultHorizontalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value).ToList();

                var remainingCoordinatesVertical = bomToCheck.BomScoreTypes.Where(x => x.BomId == bomToCheck.Id && BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value).ToList();
                var remainingCoordinatesHorizontal = bomToCheck.BomScoreTypes.Where(x => x.BomId == bomToCheck.Id && BomScoreTypeModel.DefaultHorizontalScoreTypeId == x.OrientationId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.Value).ToList();

                // Only containment is checked: the candidate may have extra scores, and order and
                // duplicates are not compared.
                if (!refCoordinatesVertical.All(x => remainingCoordinatesVertical.Contains(x)) ||
                    !refCoordinatesHorizontal.All(x => remainingCoordinatesHorizontal.Contains(x)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Asks about merging and recalculating prices only when the order model reports that it
        /// can. Yes applies CheckAndSetMinimumPrice on the shared context.
        /// </summary>
        private async Task _checkAndSetMinimumPrice(int purchaseOrderId)
        {
            using (var purchaseOrderModel = new PurchaseOrderModel(purchaseOrderId, DbContext))
            {
                var canCheckAndSetMinimumPrice = await purchaseOrderModel.CanCheckAndSetMinimumPrice(DbContext);

                if (canCheckAndSetMinimumPrice)
                {
                    var metroDialogSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text };

                    var result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.PurchaseOrder_ShouldMergeAndRecalculatePrice_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                    if (result == MessageDialogResult.Affirmative)
                    {
                        purchaseOrderModel.CheckAndSetMinimumPrice(DbContext, false);
                    }
                }
            }
        }

        private bool CanCreateProductionOrderRows()
        {
            // Only manual requirements in an available status with no live production order row
            // that references them can create one.
            return Model.Entity.Type == RequirementTypeEnum.Manual && RequirementModel.AvailableStatus.Contains(Model.Entity.StatusId) && !DbContext.ProductionOrderRows.Any(x => !x.IsDeleted && x.RequirementId == Model.Entity.Id);
        }

        /// <summary>
        /// Creates production order rows from a manual requirement and opens each resulting order
        /// in a maximized add window. A closing handler marks the requirement accepted once an
        /// order has been saved.
        /// </summary>
        public async Task CreateProductionOrderRows()
        {
            // The selector is told whether the requirement already has a production order row. A
            // null choice cancels.
            var selectedCreateProductionOrderType = await UserControls.ApplicationFunctionalities.DialogsManager.PromptCreateProductionOrderTypeSelector(Window, Model.Entity.ProductionOrderRowId.HasValue);

            if (!selectedCreateProductionOrderType.HasValue)
            {
                return;
            }

            // Item1 holds the orders to open, and Item2 holds message text.
            var results = ERP.Core.Models.RequirementModel.CreateProductionOrderRows(DbContext, Model.Entity.Id, selectedCreateProductionOrderType.Value);

            // Any non-blank text is shown as an error alert, and no order window opens.
            if (!string.IsNullOrWhiteSpace(results.Item2))
            {
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, results.Item2, Notification.Wpf.NotificationType.Error, "");
            }
            else
            {
                foreach (var order in results.Item1)
                {
                    var casesOrderAddWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.CasesOrders.CasesOrderAdd(null, order), false)
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };

                    // Each window gets _onOrderWindowClosing, which controls how it closes.
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(casesOrderAddWindow, "Orders.OrderAdd.Title.Label", _onOrderWindowClosing);
                }

                // Refreshed because creation may have added a live production order row that
                // references this requirement, which disables the command.
                CreateProductionOrderRowCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Closing handler for the order windows. Only AddWindows whose DataContext is a
        /// CasesOrderAddViewModel are handled here, and any other sender closes normally.
        /// </summary>
        private async void _onOrderWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!(sender is ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow window) ||
                !(window.DataContext is ERP.Core.ViewModels.CasesOrderAddViewModel casesOrderAdd))
            {
                return;
            }

            // Closing is cancelled first so the order view model can be read and disposed. The
            // handler is detached before the real Close so that this call is not intercepted
            // again.
            e.Cancel = true;

            // Waits 100 ms after cancelling the close, before the order model is read.
            await Task.Delay(100);

            // The requirement becomes accepted only if the order was actually saved. A still-new
            // model leaves the status untouched.
            if (casesOrderAdd.Model != null && !casesOrderAdd.Model.Entity.IsNew)
            {
                // The status change is recorded with the current session's user id.
                RequirementModel.SetRequirementState(Model.Entity.Id, AppSettings
                    .GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"),
                    SessionHandler.CurrentSession.UserId);
            }

            // The order view model is disposed before the window really closes.
            casesOrderAdd.Dispose();
            window.Closing -= _onOrderWindowClosing;
            window.Close();

        }

        /// <summary>
        /// Periodic refresh. It re-queries the cached command flags and re-announces
        /// CanUseStockCorrugatedSheetsOrChangeQuality. The cached flags themselves are recomputed
        /// only by _loadCans.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ChangeQualityRequirementCommand.RaiseCanExecuteChanged();
            ChangeCorrugatedSheetRequirementCommand.RaiseCanExecuteChanged();
            OpenTransferCommand.RaiseCanExecuteChanged();
            UseStockCorrugatedSheetsCommand.RaiseCanExecuteChanged();
            // Split is refreshed here because its CanExecute reads Model directly and _loadCans
            // does not refresh it.
            SplitRequirementCommand.RaiseCanExecuteChanged();

            NotifyPropertyChanged(nameof(CanUseStockCorrugatedSheetsOrChangeQuality));
            // Re-announcing InvoiceMeasureUnitId makes the view read the invoice unit again on
            // every tick.
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            return base.OnValidationTickElapsed();
        }

        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            // Inherited notes are shown 3 seconds after load, on the UI thread.
            Task.Run(async () =>
            {
                await Task.Delay(3000);

                Window.Dispatcher.Invoke(() =>
                {
                    // The alerts are tagged with Model.EntityName, whereas the SupplierId setter
                    // uses the literal "Requirement".
                    NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName);
                });
            });
        }
    }
}
