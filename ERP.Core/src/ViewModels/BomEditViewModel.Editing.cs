/*
 * Handles the editing side of the BOM edit view model: construction, save, cancel, delete checks,
 * periodic validation refresh, prototype-based quality filters, and importing palletizing
 * defaults. SaveAsync wraps _save. _save records the old sheet size, saves through the shared
 * DbContext, and regenerates raw requirements when the size changed. It then resets the cliché,
 * colour and paint lists of every routing. CanDelete and ImportDestinationOrCustomerPalletType
 * read through short-lived contexts of their own. OnValidationTickElapsed re-raises command
 * availability and warning notifications on each tick. CheckForPrototype adds filter expressions
 * to both quality search lists and exposes the linked prototype.
 */
using ERP.Core.Components;
using ERP.Core.Converters;
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.Estimates;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using SAPBusinessObjects.WPF.Viewer;
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Database.Bom>
    {
        /// <summary>
        /// True only when prototype palletization exists, the selected routing is the last machine
        /// and a prototype is loaded, and then only if a prototype value differs from the routing.
        /// Nullable prototype fields are compared only when they hold a value, and an empty schema
        /// is ignored. The strapped and wrapped flags are always compared. For example, prototype
        /// QuantityPerPallet 500 against routing 480 gives true, and a null prototype
        /// QuantityPerPallet never triggers the warning.
        /// </summary>
        public bool ShouldShowWarningForPrototypePallettization
        {
            get
            {
                if (HasPrototypePallettization && SelectedBomRoutingEditViewModel != null && SelectedBomRoutingEditViewModel.IsLastMachine && Prototype != null)
                    return (Prototype.PalletTypeId.HasValue && Prototype.PalletTypeId != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId) ||
                           (Prototype.PalletOverallWidth.HasValue && Prototype.PalletOverallWidth != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletOverallWidth) ||
                           (Prototype.PalletOverallLength.HasValue && Prototype.PalletOverallLength != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletOverallLength) ||
                           (Prototype.PalletOverallHeight.HasValue && Prototype.PalletOverallHeight != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletOverallHeight) ||
                           Prototype.IsPalletStrapped != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.IsPalletStrapped ||
                           (Prototype.StrappingTypeId.HasValue && Prototype.StrappingTypeId != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.StrappingTypeId) ||
                           Prototype.IsPalletWrapped != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.IsPalletWrapped ||
                           (Prototype.WrappingTypeId.HasValue && Prototype.WrappingTypeId != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.WrappingTypeId) ||
                           (Prototype.QuantityPerBundle.HasValue && Prototype.QuantityPerBundle != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.QuantityPerBundle) ||
                           (Prototype.QuantityPerPallet.HasValue && Prototype.QuantityPerPallet != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.QuantityPerPallet) ||
                           (Prototype.BundlesPerLayer.HasValue && Prototype.BundlesPerLayer != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.BundlesPerLayer) ||
                           (Prototype.LayersPerPallet.HasValue && Prototype.LayersPerPallet != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.LayersPerPallet) ||
                           (Prototype.PalletSchema != null && Prototype.PalletSchema != string.Empty && Prototype.PalletSchema != SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting.PalletSchema);
                // Any missing precondition, such as no selected routing or a routing that is not
                // the last machine, means no warning.
                return false;
            }
        }

        private bool _customersDestinationsSearchIsEnabled = true;

        /// <summary>
        /// Loads the BOM by id with its default edit includes on the view model's DbContext. Model
        /// is assigned before InitializeViewModel runs, and export is switched off.
        /// </summary>
        public BomEditViewModel(IEditableListViewModel<BomModel, Database.Bom> editableListViewModel, int bomId) : base(editableListViewModel, bomId)
        {
            Model = new BomModel(bomId, DbContext, BomModel.DefaultEditIncludes);
            IsExportEnabled = false;
            InitializeViewModel();
        }

        /// <summary>
        /// Uses an already built model instead of loading one by id, then applies the same export
        /// setting and initialization as the id-based constructor.
        /// </summary>
        public BomEditViewModel(BomModel model)
        {
            Model = model;
            IsExportEnabled = false;
            InitializeViewModel();
        }

        /// <summary>
        /// The parameterless path only marks the instance as command-created. It neither calls
        /// InitializeViewModel nor changes IsExportEnabled.
        /// </summary>
        public BomEditViewModel() : base(new BomModel())
        {
            IsFromCmd = true;
        }

        /// <summary>
        /// Nothing is awaited, so the dialog closes synchronously on the UI thread through the
        /// dispatcher and the returned task is already complete.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        /// <summary>
        /// Returns the result of _save unchanged. Success refreshes the source list, when one is
        /// attached, and shows the saved message. Failure only shows the error snackbar.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var retorno = await _save();

            if (retorno)
            {
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                return true;
            }
            else
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                return false;
            }
        }

        private async Task<bool> _save()
        {
            // The old sheet size is read untracked and before Model.Save, because after the save
            // the context would return the new values and the comparison below could never detect
            // a change. If the BOM has no detail row yet, FirstOrDefault returns null and no size
            // comparison is made.
            var oldBomDetail = DbContext.BomDetails.AsNoTracking().FirstOrDefault(x => x.BomId == Model.Entity.Id);
            // Sizes default to 0 when there is no detail row. The regeneration check below also
            // requires oldBomDetail, so these zeros are never compared.
            int oldWidth = oldBomDetail?.SheetWidth ?? 0;
            int oldLength = oldBomDetail?.SheetLength ?? 0;

            // A null result from Model.Save means the save failed, and the method returns false
            // without regenerating or resetting anything.
            if (Model.Save(DbContext) != null)
            {
                // Consideramos que esto es un código a modificar para todos los clientes, para que al pulsar el guardar, se regeneren las necesidades con los nuevos valores de sizing
                if (!CustomizedCode.IsLandebex() && oldBomDetail != null && (oldWidth != Model.Entity.BomDetail.SheetWidth || oldLength != Model.Entity.BomDetail.SheetLength))
                {
                    // The regeneration runs on the thread pool behind an indeterminate progress
                    // dialog, which is closed once it completes. Example: an old width of 1200
                    // saved as 1250 triggers it, while unchanged width and length skip it.
                    var loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, Resources.ComboBoxes_AlarmStocksReportFilter_CreateRequirements_Label);
                    loader.SetIndeterminate();
                    await Task.Run(() =>
                    {
                        BomModel.RegenerateRawRequirements(DbContext, Model);
                    });
                    await loader.CloseAsync();
                }

                // The foreach casts each element of BomComponents to BomRoutingEditViewModel, so
                // any other element type throws InvalidCastException. Clichés are reset for every
                // routing. Whether colours and paints are reset as one combined list or as two
                // separate lists depends on the routing's MachinePrintingId.
                foreach (BomRoutingEditViewModel viewModelAux in BomComponentsInnerViewModel.BomComponents)
                {
                    // case "2" bom material setting
                    if (viewModelAux.BomRoutingMaterialsInnerViewModel.MachinePrintingId == 2)
                    {
                        viewModelAux.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsClichesInnerEditableListViewModel.ResetCliches();
                        viewModelAux.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.ResetColorsAndPaints();
                    }
                    else
                    {
                        // update colours inks and varnishes
                        viewModelAux.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsClichesInnerEditableListViewModel.ResetCliches();
                        viewModelAux.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.ResetColors();
                        viewModelAux.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.ResetPaints();
                    }
                }

                // Reached only after a successful save, whether or not requirements were
                // regenerated.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reads through fresh contexts, not DbContext, so the checks see stored data rather than
        /// unsaved edits held by the view model. The BOM is blocked if it appears in a non-deleted
        /// multi-BOM component, if its product owns a non-deleted multi-BOM, or if it is the linked
        /// BOM of a non-deleted linked production.
        /// </summary>
        public override bool CanDelete()
        {
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                bool hasMultiProductIdentificators = databaseContext.MultiBomComponents.Where(x => x.BomId == Model.Entity.Id && !x.IsDeleted).Any();
                bool isComponentMultiProduct = databaseContext.MultiBoms.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted).Any();
                bool isComponentLinkedProduction = databaseContext.LinkedProductions.Where(x => x.LinkedBomId == Model.Entity.Id && !x.IsDeleted).Any();

                if (hasMultiProductIdentificators || isComponentMultiProduct || isComponentLinkedProduction)
                {
                    return false;
                }
            }

            // Product ids come from the in-memory entity's non-deleted components. Example: a BOM
            // for product 10 with components 11 and 12 is blocked by any live production, sales or
            // quote row for 10, 11 or 12.
            var bomComponentsProductIds = Model.Entity.BomComponents
                .Where(bomcomponent => bomcomponent.IsDeleted == false).Select(bomComponent=>bomComponent.ProductId).ToList();
            
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                bool existProductionElements = databaseContext.ProductionOrderRows
                    .Any(productionOrderRow=>productionOrderRow.IsDeleted == false && 
                                             (productionOrderRow.ProductId == Model.Entity.ProductId || 
                                              bomComponentsProductIds.Any(id=>id == productionOrderRow.ProductId)));
                
                bool existSalesElements = databaseContext.SalesOrderRows
                    .Any(salesOrderRows=>salesOrderRows.IsDeleted == false && 
                                         (salesOrderRows.ProductId == Model.Entity.ProductId || 
                                          bomComponentsProductIds.Any(id=>id == salesOrderRows.ProductId)));
                
                // Estimates are matched only on the BOM's own product, not on component products.
                bool existEstimates = databaseContext.Estimates.Any(estimate=>estimate.IsDeleted == false &&
                                                                              estimate.Bom.ProductId == Model.Entity.ProductId);
                
                bool existQuotes = databaseContext.QuoteRows.Any(quoteRow=>quoteRow.IsDeleted == false &&
                                                                           (quoteRow.ProductId == Model.Entity.ProductId || 
                                                                            bomComponentsProductIds.Any(id=>id == quoteRow.ProductId)));
                
                // Deletion is allowed only when none of the four reference checks finds a row.
                return existProductionElements == false && existSalesElements == false && existEstimates == false && existQuotes == false;
            }
        }

        public override void Delete()
        {
            // Deletes through the shared DbContext, then refreshes the source list when one is
            // attached.
            Model.Delete(DbContext);
            if (SourceEditableListViewModel != null)
                SourceEditableListViewModel.Filter();
        }

        /// <summary>
        /// Runs on each validation tick. Raising CanExecuteChanged on every listed command makes
        /// bound controls re-query their enabled state, because these commands do not notify on
        /// their own here.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ComparePricesCommand.RaiseCanExecuteChanged();
            ImportLastDeletedMachinePalletizingDataCommand.RaiseCanExecuteChanged();
            ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
            ConvertFromEstimateBomCommand.RaiseCanExecuteChanged();
            CalculatePalletDimensionsCommand.RaiseCanExecuteChanged();
            CalculateFefcoBoxDimensionsCommand.RaiseCanExecuteChanged();
            CreateOrderCommand.RaiseCanExecuteChanged();
            ImportDestinationOrCustomerPalletTypeCommand.RaiseCanExecuteChanged();
            OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            PopulatePalletInformationsFromCutterCommand.RaiseCanExecuteChanged();
            PopulateObjectInBoxInformationsFromCutterCommmand.RaiseCanExecuteChanged();

            // A missing cutter product is passed as 0.
            BomViewModelFieldsManagement.EvaluateFieldsFromCutter(this.CutterProductId ?? 0);

            //run the warning on every controller to check if anything has changed
            NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));

            // Raised by name because the property lives on the model, so bindings to the alert
            // re-read it on each tick.
            Model.NotifyPropertyChanged("ShowLastBomRoutingPalletizationAlert");

            // Runs before the base tick, so the base validation sees any values this check
            // changes.
            _checkMissingBctCalcValues();

            return base.OnValidationTickElapsed();
        }

        private bool CanOpenEstimatesBuilder(BomModel bomModel)
        {
            // A null model cannot open estimates. Otherwise the BOM status decides, read through
            // Entity.BomDetail.
            return bomModel != null && BomStatusModel.CanOpenEstimate(bomModel.Entity.BomDetail.BomStatusId);
        }

        private void OpenEstimatesBuilder(BomModel bomModel)
        {
            // Both branches open a maximized window titled with the estimate label and the BOM
            // code. SizeToContent is set to Manual so the window is not resized to fit its content
            // and stays maximized.
            if (CustomizedCode.IsBeta)
            {
                WindowsManager.OpenWindow(new Child(new EstimateHub(bomModel.Entity))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized
                }, Resources.Entities_Estimate_Properties_Title_Label + " " + bomModel.Entity.Code);
            }
            else
            {
            var estimatesBuilderWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    };

                WindowsManager.OpenWindow(estimatesBuilderWindow,
                    Resources.Entities_Estimate_Properties_Title_Label + " " + bomModel.Entity.Code);
            }
        }

        #region UI MANAGEMENT

        /// <summary>
        /// Each set raises the notification, even when the value has not changed.
        /// </summary>
        public bool IsCalculateFefcoBoxDimensionsTooltipVisible
        {
            get => _isCalculateFefcoBoxDimensionsTooltipVisible;
            set
            {
                _isCalculateFefcoBoxDimensionsTooltipVisible = value;
                NotifyPropertyChanged(nameof(IsCalculateFefcoBoxDimensionsTooltipVisible));
            }
        }

        public string CalculateFefcoBoxDimensionsTooltip
        {
            get => _calculateFefcoBoxDimensionsTooltip;
            set
            {
                _calculateFefcoBoxDimensionsTooltip = value;
                NotifyPropertyChanged(nameof(CalculateFefcoBoxDimensionsTooltip));
            }
        }

        #region palletization

        /// <summary>
        /// Compares machine ids, not instances. A routing that uses the same machine as the last
        /// one also counts. Example: routings on machines 3, 5 and 3 give true when the first is
        /// selected.
        /// </summary>
        public bool IsLastBomRoutingSelected => SelectedBomRoutingEditViewModel != null &&
                                                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.MachineId ==
                                                BomComponentsInnerViewModel.BomComponents.LastOrDefault()?.Model
                                                    ?.Entity?.BomRouting?.MachineId;

        /// <summary>
        /// Does nothing unless OriginalBomId is non-zero and a prototype exists for that original
        /// BOM. Filters are added only when the prototype has no quality. LinkedPrototype is set in
        /// either case.
        /// </summary>
        public void CheckForPrototype()
        {
            if (!Model.Entity.OriginalBomId.IsNullOrZero())
            {
                var linkedPrototype = DbContext.Prototypes.Where(x => x.BomId == Model.Entity.OriginalBomId).FirstOrDefault();

                if (linkedPrototype != null)
                {
                    if (linkedPrototype.QualityId.IsNullOrZero())
                    {
                        if (!linkedPrototype.FluteDefinitionId.IsNullOrZero())
                        {
                            // Each expression starts with !FilterFromPrototype and reads that
                            // property whenever the query runs. Switching it off later lets every
                            // row through without removing the expression.
                            Expression<Func<Database.DynaSearchs.QualityDynaSearchItem, bool>> filterFlute = x => !FilterFromPrototype || x.FluteId == linkedPrototype.FluteDefinitionId;
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterFlute);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterFlute);
                            // The as casts yield null if a FilterViewModel is of another type, and
                            // the assignment would then throw. Setting FluteId mirrors the flute
                            // filter in the visible filter panel.
                            if (FilterFromPrototype)
                            {
                                (RequestQualitiesSearchListViewModel.FilterViewModel as QualitiesDynaSearchFilterViewModel).FluteId = linkedPrototype.FluteDefinitionId;
                                (ProductionQualitiesSearchListViewModel.FilterViewModel as QualitiesDynaSearchFilterViewModel).FluteId = linkedPrototype.FluteDefinitionId;
                            }
                        }

                        if (!linkedPrototype.LastInnerlinerId.IsNullOrZero())
                        {
                            // Matches qualities where any of the three innerliners equals the
                            // prototype's last innerliner. A quality with no innerliners at all is
                            // matched on its outerliner instead. Example: with LastInnerlinerId 7,
                            // a quality with no innerliners and outerliner 7 passes.
                            Expression<Func<Database.DynaSearchs.QualityDynaSearchItem, bool>> filterInnerliner = x => !FilterFromPrototype ||
                                                                                                                 x.Innerliner3Id != null && x.Innerliner3Id == linkedPrototype.LastInnerlinerId ||
                                                                                                                 x.Innerliner2Id != null && x.Innerliner2Id == linkedPrototype.LastInnerlinerId ||
                                                                                                                 x.Innerliner1Id != null && x.Innerliner1Id == linkedPrototype.LastInnerlinerId ||
                                                                                                                 x.Innerliner1Id == null && x.Innerliner2Id == null && x.Innerliner3Id == null && x.OuterlinerId != null && x.OuterlinerId == linkedPrototype.LastInnerlinerId;
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterInnerliner);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterInnerliner);
                        }

                        if (!linkedPrototype.OuterlinerId.IsNullOrZero())
                        {
                            Expression<Func<Database.DynaSearchs.QualityDynaSearchItem, bool>> filterOutlinerId = x => !FilterFromPrototype || x.OuterlinerId == linkedPrototype.OuterlinerId;
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterOutlinerId);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterOutlinerId);
                        }

                        // Unlike the other filters, this one is added whenever the prototype has
                        // no quality, because IsWaterproof is compared without a value check.
                        Expression<Func<Database.DynaSearchs.QualityDynaSearchItem, bool>> filterIsWaterproof = x => !FilterFromPrototype || x.IsWaterproof == linkedPrototype.IsWaterproof;
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterIsWaterproof);
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(filterIsWaterproof);
                    }

                    LinkedPrototype = linkedPrototype;
                    NotifyPropertyChanged(nameof(LinkedPrototype));
                }
            }
        }

        /// <summary>
        /// A non-zero destination takes precedence over the customer. Only non-deleted rows are
        /// read. The same row is queried again for each value, so several round trips are made per
        /// import.
        /// </summary>
        public void ImportDestinationOrCustomerPalletType()
        {
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!Model.DestinationId.IsNullOrZero())
                {
                    var destinationPalletTypeId = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.PalletTypeId;

                    if (!destinationPalletTypeId.IsNullOrZero())
                    {
                        //this important so we alert that a new pallet was selected
                        //first so that the controller don't revert to the previous one.
                        SelectedBomRoutingEditViewModel.Model.PalletTypeId = destinationPalletTypeId;
                        // Syncs the pallet type search list with the newly assigned id, passing 0
                        // when the id is null.
                        PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel?.Model?.PalletTypeId ??
                                                                        0);

                        // The height first comes from the pallet type's MaxHeight. It becomes null
                        // if that pallet type is deleted or missing.
                        var destinationMaxHeight = databaseContext.PalletTypes
                            .Where(x => !x.IsDeleted && x.Id == destinationPalletTypeId).FirstOrDefault()?.MaxHeight;

                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = destinationMaxHeight;
                    }

                    // A non-zero PalletMaxHeight on the destination overrides the pallet type
                    // height. Example: pallet type MaxHeight 1800 with destination 1600 gives
                    // 1600, and destination 0 keeps 1800.
                    var maxHeight = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.PalletMaxHeight;
                    if (!maxHeight.IsNullOrZero())
                    {
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = maxHeight;
                    }

                    var wrappedChecked = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.IsPalletWrapped;
                    var wrappingTypeId = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.WrappingTypeId;
                    // The type id is always copied, even when it is null, so an earlier routing
                    // value is overwritten. A null wrapped flag becomes false.
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = wrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletWrapped = wrappedChecked ?? false;

                    var strappedChecked = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.IsPalletStrapped;
                    var strappedTypeId = databaseContext.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId).FirstOrDefault()?.StrappingTypeId;
                    // Strapping follows the same rule as wrapping: the type id is copied as is,
                    // and a null flag becomes false.
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = strappedTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletStrapped = strappedChecked ?? false;
                }
                else
                {
                    // Customer fallback, used when no destination is set. It applies the same
                    // order as the destination branch: pallet type and its height, then the
                    // customer height override, then wrapping and strapping.
                    var customerPalletTypeId = databaseContext.Customers.Where(x => !x.IsDeleted &&
                                                                         x.Id == Model.Entity.CustomerId).FirstOrDefault()?.PalletTypeId;
                    if (!customerPalletTypeId.IsNullOrZero())
                    {
                        //this important so we alert that a new pallet was selected
                        //first so that the controller don't revert to the previous one.
                        SelectedBomRoutingEditViewModel.Model.PalletTypeId = customerPalletTypeId;
                        PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel?.Model?.PalletTypeId ??
                                                                        0);

                        var cusPalletMaxHeight = databaseContext.PalletTypes
                            .Where(x => !x.IsDeleted && x.Id == customerPalletTypeId).FirstOrDefault()?.MaxHeight;

                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = cusPalletMaxHeight;
                    }

                    // A non-zero customer PalletMaxHeight replaces the height taken from the
                    // pallet type.
                    var maxHeight = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault()?.PalletMaxHeight;
                    if (!maxHeight.IsNullOrZero())
                    {
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = maxHeight;
                    }

                    var wrappedChecked = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault()?.IsPalletWrapped;
                    var wrappingTypeId = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault()?.WrappingTypeId;
                    // As in the destination branch, a null customer wrapping type or flag clears
                    // the routing values instead of keeping them.
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = wrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletWrapped = wrappedChecked ?? false;

                    var strappedChecked = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault()?.IsPalletStrapped;
                    var strappedTypeId = databaseContext.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault()?.StrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = strappedTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletStrapped = strappedChecked ?? false;
                }
            }
        }

        #endregion

        #endregion
    }
}
