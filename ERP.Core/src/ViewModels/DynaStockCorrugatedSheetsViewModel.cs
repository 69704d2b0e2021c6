/*
 * Lets the user pick one stocked corrugated-sheet row to cover a sheet requirement, and turns that
 * pick into a reservation. Load first fills CorrugatedSheetInfos, deriving it from the requirement
 * unless SetCorrugatedSheetInfos already set it. It then fetches the matching stock rows into
 * StockProducts and gives each row a selection callback that keeps at most one row selected.
 * CanCreateReservations reads that selection and is re-checked on every validation tick. Without a
 * requirement the view model only hands back the chosen product and deposit. With one, it either
 * reserves on the requirement directly or first splits it into two child requirements.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel per i fogli di cartone ondulato in stock.
    /// </summary>
    public class DynaStockCorrugatedSheetsViewModel : BaseViewModel
    {
        private DelegateCommand _createReservationsCommand;
        /// <summary>
        /// Created lazily by the CancellationTokenSource property. Load cancels, disposes and
        /// clears it when a previous token is still recorded, so the next load starts from a fresh
        /// source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading = false;
        private ObservableCollection<GetStockRawMaterialDataResult> _stockProducts;

        public DelegateCommand CreateReservationsCommand
        {
            get
            {
                if (_createReservationsCommand == null)
                {
                    // Both delegates ignore the command parameter.
                    _createReservationsCommand = new DelegateCommand(
                        (object param) => CreateReservations(), (object param) => CanCreateReservations());
                }
                return _createReservationsCommand;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        public void SetCancellationTokenSource(CancellationTokenSource value)
        {
            _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// True only when the view was opened for an existing requirement. It is computed on each
        /// read and raises no change notification of its own.
        /// </summary>
        public bool CanManageQuantity => OldRequirementModel != null;
        public RequirementModel OldRequirementModel { get; set; } = null;
        /// <summary>
        /// HasSaved, NewRequirementId, SelectedProductId and SelectedDepositId are written only by
        /// CreateReservations just before the window closes, so the caller reads them afterwards to
        /// learn the outcome.
        /// </summary>
        public bool HasSaved { get; set; } = false;
        public int? NewRequirementId { get; set; } = null;
        public int? SelectedProductId { get; set; } = null;
        public int? SelectedDepositId { get; set; } = null;
        public ObservableCollection<GetStockRawMaterialDataResult> StockProducts
        {
            get
            {
                if (_stockProducts == null)
                {
                    _stockProducts = new ObservableCollection<GetStockRawMaterialDataResult>();
                }
                return _stockProducts;
            }
        }
        public CorrugatedSheetInfos CorrugatedSheetInfos { get; set; } = null;
        /// <summary>
        /// Holds the token of the load in progress and goes back to None once Load completes,
        /// whether or not rows were found. A value other than None when Load starts means an
        /// earlier run never reached that reset, as happens when it threw.
        /// </summary>
        public CancellationToken _currentCancellationToken = CancellationToken.None;

        public DynaStockCorrugatedSheetsViewModel() : base(true) { }

        /// <summary>
        /// With load false, the caller can call SetCorrugatedSheetInfos first and start Load
        /// itself. Load is called here without being awaited, so the constructor returns before any
        /// rows arrive.
        /// </summary>
        public DynaStockCorrugatedSheetsViewModel(RequirementModel requirementModel, ErpDatabaseContainer dbContext, bool load = true) : base(true)
        {
            OldRequirementModel = requirementModel;
            DbContext = dbContext;
            if (load)
            {
                Load();
            }
        }

        /// <summary>
        /// Infos set here before Load are used as they are, and Load then skips deriving them from
        /// the requirement.
        /// </summary>
        public void SetCorrugatedSheetInfos(int fluteDefinitionId, string scores, int? colorId, int? certificationId, int sheetWidth, int sheetLength, Quality quality, string colorName, string certificationDescription, decimal quantity, decimal originalQuantity)
        {
            CorrugatedSheetInfos = new CorrugatedSheetInfos()
            {
                FluteDefinitionId = fluteDefinitionId, Scores = scores, ColorId = colorId, CertificationId = certificationId,
                SheetWidth = sheetWidth, SheetLength = sheetLength, Quality = quality, ColorName = colorName, CertificationDescription = certificationDescription,
                Quantity = quantity, OriginalQuantity = originalQuantity
            };
            NotifyPropertyChanged("CorrugatedSheetInfos");
        }

        public async Task Load()
        {
            // A second call while a load is running is dropped, not queued.
            if (IsLoading)
            {
                return;
            }

            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Rows are cleared before the 200 ms pause so the list empties at once. The token is
            // taken only after the pause, from a source that may just have been recreated above.
            StockProducts.Clear(); 
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Infos are derived only while unset, so later reloads reuse the stored value.
                if (CorrugatedSheetInfos == null && OldRequirementModel != null)
                {
                    // Passo 1
                    CorrugatedSheetInfos = await _getCorugatedSheetInfosFromRequirement(_currentCancellationToken);
                }

                // Lo so, tecnicamente va gestito meglio a livello di interfaccia, ma questa casistica non dovrebbe mai accadere! È solo un check di sicurezza.
                if (CorrugatedSheetInfos == null)
                {
                    // Reset so the next Load does not treat this finished run as still pending.
                    _currentCancellationToken = CancellationToken.None;
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("Items");
                    });
                    return;
                }

                // Passo 2
                List<GetStockRawMaterialDataResult> availableProducts = await _getAvailableProducts(_currentCancellationToken);

                foreach (GetStockRawMaterialDataResult item in availableProducts)
                {
                    // The same setting chooses the positive-stock filter in _getAvailableProducts,
                    // so the value copied here is the one that was filtered on.
                    if (AppSettings.GetValue<bool>("DepositInformations.ShouldRequirementsWorkWithAvailableStock"))
                    {
                        item.ParsedStockAvailability = item.Available;
                    }
                    else
                    {
                        item.ParsedStockAvailability = item.ImmediateAvailable;
                    }
                    // Keeps the selection to a single row. Unticking a row zeroes its quantity.
                    // Ticking zeroes and unticks every row, then re-selects this one with the
                    // quantity already typed, or its full availability when that is zero. Example:
                    // availability 500 with nothing typed gives 500; a typed 200 keeps 200.
                    item.OnIsSelected = (selectedItem) =>
                    {
                        // Read before the loop, because the loop also resets this same row.
                        bool isSelected = selectedItem.IsSelected;
                        decimal selectedQuantity = selectedItem.SelectedQuantity;
                        if (!isSelected)
                        {
                            selectedItem.SetSelectedQuantity(decimal.Zero);
                            CreateReservationsCommand.RaiseCanExecuteChanged();
                            return;
                        }
                        foreach (GetStockRawMaterialDataResult stockProduct in StockProducts)
                        {
                            stockProduct.SetSelectedQuantity(decimal.Zero);
                            stockProduct.SetIsSelected(false);
                        }
                        selectedItem.SetIsSelected(true);
                        selectedItem.SetSelectedQuantity(selectedQuantity > decimal.Zero ? selectedQuantity : selectedItem.ParsedStockAvailability);
                        CreateReservationsCommand.RaiseCanExecuteChanged();
                    };

                    StockProducts.Add(item);
                }

                // Same reset as the early return above, but this path notifies StockProducts and
                // CorrugatedSheetInfos instead of Items.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("StockProducts");
                    NotifyPropertyChanged("CorrugatedSheetInfos");
                });
            }
            catch (Exception)
            {
                // Any failure, including cancellation of the product query, only stops the
                // spinner. Rows already added stay in StockProducts, and the recorded token is
                // left set for the next Load to cancel.
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
                return;
            }
        }

        /// <summary>
        /// Filters are applied in memory after fetching all stock rows. Flute always has to match;
        /// colour is ignored for the Landebex customisation, and certification is ignored there
        /// only when the requirement has none.
        /// </summary>
        private async Task<List<GetStockRawMaterialDataResult>> _getAvailableProducts(CancellationToken cancellationToken)
        {
            // Stock rows are read through a short-lived context of their own, not the injected
            // DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<GetStockRawMaterialDataResult> dataItems = await dbContext.GetStockRawMaterialDataAsync(0, null, null, null, date: null);

                dataItems = dataItems.Where(x => x.FluteDefinitionId == CorrugatedSheetInfos.FluteDefinitionId).ToList();

                if (!CustomizedCode.IsLandebex())
                {
                    dataItems = dataItems.Where(x => x.ColorId == CorrugatedSheetInfos.ColorId).ToList();
                }

                if (!CustomizedCode.IsLandebex() || !CorrugatedSheetInfos.CertificationId.IsNullOrZero())
                {
                    dataItems = dataItems.Where(x => x.CertificationId == CorrugatedSheetInfos.CertificationId).ToList();
                }

                // A stock sheet must be at least as large in both directions. For a 1200 × 800
                // requirement, a 1250 × 800 sheet passes but a 1150 × 900 sheet does not.
                dataItems = dataItems.Where(x => x.SheetLength >= CorrugatedSheetInfos.SheetLength && x.SheetWidth >= CorrugatedSheetInfos.SheetWidth).ToList();

                // A stocked sheet with no score description counts as a match for any scores; the
                // score filter is skipped entirely for the Dallavik customisation.
                if (!string.IsNullOrEmpty(CorrugatedSheetInfos.Scores) && !CustomizedCode.IsDallavik())
                {
                    dataItems = dataItems.Where(x => string.IsNullOrEmpty(x.ProductDescription2) || x.ProductDescription2 == CorrugatedSheetInfos.Scores).ToList();
                }

                // Only rows with positive stock remain, judged by Available or ImmediateAvailable
                // according to the same setting Load uses for ParsedStockAvailability.
                return AppSettings.GetValue<bool>("DepositInformations.ShouldRequirementsWorkWithAvailableStock") ? dataItems.Where(x => x.Available > decimal.Zero).ToList() : dataItems.Where(x => x.ImmediateAvailable > decimal.Zero).ToList();
            }
        }

        /// <summary>
        /// Builds the sheet description from the requirement's product and its first non-deleted
        /// BOM component. It returns null, which makes Load stop without rows, when the product's
        /// material is not a corrugated sheet, when no non-deleted stock-treated corrugated product
        /// group exists, or when no non-deleted BOM component uses the product. The group ids
        /// themselves are only checked for emptiness.
        /// </summary>
        private async Task<CorrugatedSheetInfos> _getCorugatedSheetInfosFromRequirement(CancellationToken cancellationToken)
        {
            
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Recuperiamo il prodotto per prendere i Boms Details e vedere le informazioni disponibili
                int corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                int treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                // Only this query receives the cancellation token passed in by Load.
                Product product = await dbContext.Products.Include(x => x.ProductGroup)
                    .Include(x => x.ProductGroup.Material)
                    .Where(x => x.Id == OldRequirementModel.Entity.ProductId)
                    .FirstOrDefaultAsync(cancellationToken);
                
                if (product.ProductGroup.Material.ProductTypeId != corrugatedSheetTypeId)
                {
                    return null;
                }
                
                List<int> availableProductGroupIds = await dbContext.ProductGroups
                    .Where(x => x.TreatmentId == treatmentId)
                    .Where(x => x.Material.ProductTypeId == corrugatedSheetTypeId)
                    .Where(x => !x.IsDeleted)
                    .Select(x => x.Id)
                    .ToListAsync();

                if (!availableProductGroupIds.Any())
                {
                    return null;
                }

                BomComponent bomComponent = await dbContext.BomComponents.Include("Bom.BomDetail.ProductionQuality.Outerliner")
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.ProductId == product.Id)
                    .FirstOrDefaultAsync();

                if (bomComponent == null)
                {
                    return null;
                }

                // Certification comes from the requirement's production order row and is null when
                // that row is missing. Colour comes from the BOM's outer liner and is 0 when there
                // is no outer liner.
                ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == OldRequirementModel.Entity.ProductionOrderRowId).FirstOrDefault();
                int? certificationId = productionOrderRow?.CertificationId ?? null;
                int? colorId = bomComponent.Bom.BomDetail.ProductionQuality.Outerliner?.ColorId ?? 0;

                // A missing flute id becomes 0, which then matches only stock rows whose
                // FluteDefinitionId is 0. Names are looked up only for non-zero ids, and First
                // throws if such an id has no row. Quantity takes MainQuantity and
                // OriginalQuantity takes RequestedQuantity.
                return new CorrugatedSheetInfos()
                {
                    FluteDefinitionId = bomComponent.Bom.BomDetail.ProductionQuality.FluteId ?? 0,
                    Scores = product.Description2,
                    ColorId = colorId,
                    CertificationId = certificationId,
                    SheetWidth = bomComponent.Bom.BomDetail.SheetWidth,
                    SheetLength = bomComponent.Bom.BomDetail.SheetLength,
                    Quality = bomComponent.Bom.BomDetail.ProductionQuality,
                    ColorName = colorId.IsNullOrZero() ? string.Empty : dbContext.ComboBoxItems.Where(x => x.Id == colorId).Select(x => x.Name).First(),
                    CertificationDescription = certificationId.IsNullOrZero() ?  string.Empty : dbContext.Certifications.Where(x => x.Id == certificationId).Select(x => x.Description).First(),
                    Quantity = OldRequirementModel.Entity.MainQuantity,
                    OriginalQuantity = OldRequirementModel.Entity.RequestedQuantity,
                };
            }
        }

        /// <summary>
        /// With no requirement, any selected row enables the command. With a requirement, the
        /// selected row also needs a non-zero quantity.
        /// </summary>
        public bool CanCreateReservations()
        {
            if (OldRequirementModel == null)
            {
                return StockProducts.Where(x => x.IsSelected).FirstOrDefault() != null;
            }
            else
            {
                GetStockRawMaterialDataResult selected = StockProducts.Where(x => x.IsSelected).FirstOrDefault();
                return selected != null && selected.SelectedQuantity != decimal.Zero;
            }
        }

        public async Task CreateReservations()
        {
            // Without a requirement nothing is written: the selected row's product and deposit ids
            // are handed back and the window closes.
            if (OldRequirementModel == null)
            {
                SelectedProductId = StockProducts.Where(x => x.IsSelected).Select(x => x.Id).First();
                SelectedDepositId = StockProducts.Where(x => x.IsSelected).Select(x => x.DepositId).First();

                HasSaved = true;
                Window.Close();
                return;
            }

            try
            {
                // Cancelling the dialog counts as No, so only an explicit Yes goes on to write
                // anything.
                MetroDialogSettings dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative,
                };
                var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Dialogs.ConfirmCreationReservationDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    GetStockRawMaterialDataResult selectedItem = StockProducts.Where(x => x.IsSelected).FirstOrDefault();

                    // When the selection covers the whole requirement or more, the reservation is
                    // made on the requirement itself. Its product, deposit and quantity are
                    // switched to the stock row for the call, and product and quantity are put
                    // back after success. Example: with a need of 1000, a selection of 1000 or
                    // 1200 takes this branch.
                    if (selectedItem.SelectedQuantity >= OldRequirementModel.Entity.MainQuantity)
                    {
                        int oldProductId = OldRequirementModel.Entity.ProductId;
                        decimal oldMainQuantity = OldRequirementModel.Entity.MainQuantity;

                        OldRequirementModel.Entity.ProductId = selectedItem.Id;
                        OldRequirementModel.Entity.DepositId = selectedItem.DepositId;
                        OldRequirementModel.MainQuantity = selectedItem.SelectedQuantity;

                        ObservableCollection<RequirementModel> requirementModels = new ObservableCollection<RequirementModel>(); 
                        requirementModels.Add(OldRequirementModel);
                        bool done = RequirementModel.CreateReservations(requirementModels, DbContext);
                        // On failure nothing further happens and the window stays open.
                        if (done)
                        {
                            OldRequirementModel.Entity.ProductId = oldProductId;
                            OldRequirementModel.MainQuantity = oldMainQuantity;

                            HasSaved = true;
                            Window.Close();
                        }
                    }
                    // splittate le mie righe, sia su disponibilità, sia su fabbisogno
                    else
                    {
                        // Prepariamo un figlio per aver la disponibilità residua
                        RequirementModel fatherRequirement = new RequirementModel(OldRequirementModel.Duplicate(DbContext));
                        // Partial cover splits the origin into two children, each linked back
                        // through FatherRequirementId. This one keeps the remainder on the
                        // original product, and the next one takes the selected stock. Example: a
                        // need of 1000 with 600 selected gives a 400 child and a 600 child.
                        fatherRequirement.Entity.FatherRequirementId = OldRequirementModel.Entity.Id;
                        // Calcolo la disponibilità residua
                        fatherRequirement.MainQuantity = OldRequirementModel.Entity.MainQuantity - selectedItem.SelectedQuantity; 
                        // Saved before the reservation call so it has an id, which
                        // NewRequirementId and the removal below both rely on.
                        fatherRequirement.Save(DbContext);

                        // Duplichiamo la richiesta
                        RequirementModel requirementModel = new RequirementModel(OldRequirementModel.Duplicate(DbContext));
                        requirementModel.Entity.ProductId = selectedItem.Id;
                        requirementModel.Entity.DepositId = selectedItem.DepositId;
                        requirementModel.MainQuantity = selectedItem.SelectedQuantity;
                        requirementModel.Entity.FatherRequirementId = OldRequirementModel.Entity.Id;
                        requirementModel.Save(DbContext);

                        ObservableCollection<RequirementModel> requirementModels = new ObservableCollection<RequirementModel>(); 
                        requirementModels.Add(requirementModel);

                        // Only the stock child is passed to the reservation; the remainder child
                        // is not.
                        bool done = RequirementModel.CreateReservations(requirementModels, DbContext);
                        if (done)
                        {
                            // Chiudo la Richiesta Origine
                            RequirementModel.SetRequirementState(OldRequirementModel.Entity.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest"), SessionHandler.CurrentSession.UserId);

                            HasSaved = true;
                            // The reported id is the remainder child's, not the reserved one's.
                            NewRequirementId = fatherRequirement.Entity.Id;
                            Window.Close();
                        }
                        else
                        {
                            // The reservation writes through other contexts, so no transaction can
                            // hold the split: the two children are removed again and the origin
                            // stays open, so a retry starts from the same state.
                            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // Removal runs by id through a fresh context, so it does not
                                // depend on what the injected DbContext is tracking.
                                dbContext.Requirements.RemoveRange(dbContext.Requirements.Where(x => x.Id == fatherRequirement.Entity.Id || x.Id == requirementModel.Entity.Id));
                                dbContext.SaveChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Errors from the dialog, the saves or the reservation all end in a generic
                // save-error snackbar, posted on the application dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // Runs on each validation tick, so the button follows quantity changes made without
            // toggling a row's selection.
            CreateReservationsCommand.RaiseCanExecuteChanged();
        }
    }
}
