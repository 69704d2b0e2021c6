/*
 * Finds stock corrugated sheet products that can serve a requirement and reserves the one the user
 * picks. StockProductIds matches stock against the requirement's BOM: flute, outerliner color,
 * certification, vertical scores, a sheet at least as large as the BOM's, and positive
 * availability. StockCorrugatedSheetCollectionItemViewModels wraps each match in an item that
 * allows a single checked choice. After a confirmation dialog, CreateReservations either reserves
 * the whole requirement against that stock or splits it into a remainder and a stock-backed child.
 * The lookups use their own short-lived contexts, while saving and reserving go through the
 * DbContext passed to the constructor.
 */
#region

using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace ERP.Core.ViewModels
{
    public class StockCorrugatedSheetsViewModel : BaseViewModel
    {
        /// <summary>
        /// The requirement and the shared context are only stored here, and all lookups wait until
        /// the lists are first read.
        /// </summary>
        public StockCorrugatedSheetsViewModel(RequirementModel requirementModel,
            ErpDatabaseContainer dbContext) : base(true)
        {
            OldRequirementModel = requirementModel;
            DbContext = dbContext;
        }

        /// <summary>
        /// The requirement being served; its product and quantity are changed briefly while a full
        /// reservation is made.
        /// </summary>
        public RequirementModel OldRequirementModel { get; set; }

        /// <summary>
        /// Set to true only after reservations were created, just before the window closes, so the
        /// caller can tell whether anything changed.
        /// </summary>
        public bool HasSaved { get; set; }

        /// <summary>
        /// Set only on the split path, to the id of the remainder requirement that still has to be
        /// covered.
        /// </summary>
        public int? NewRequirementId { get; set; }

        #region StockProductIds

        /// <summary>
        /// Null means not computed yet; an empty result is cached too, so the query runs at most
        /// once per instance.
        /// </summary>
        private System.Collections.Generic.List<int> _stockProductIds;

        public System.Collections.Generic.List<int> StockProductIds
        {
            get
            {
                if (_stockProductIds != null) return _stockProductIds;
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager
                    .ConnectionStringsManager.SelectedConnectionString))
                {
                    System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();

                    int corrugatedSheetTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                    var productGroupTreatmentStockId =
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                    // The product is loaded with its group and material so that the material's
                    // product type can be checked; a missing product or a non-corrugated one
                    // leaves the result empty.
                    Product requirementProduct = db.Products.Include(x => x.ProductGroup)
                        .Include(x => x.ProductGroup.Material)
                        .FirstOrDefault(x => x.Id == OldRequirementModel.Entity.ProductId);

                    if (requirementProduct != null &&
                        requirementProduct.ProductGroup.Material.ProductTypeId == corrugatedSheetTypeId)
                    {
                        // The certification comes from the requirement's production order row and
                        // is null when no such row is found.
                        ProductionOrderRow requirementProductionOrderRow =
                            db.ProductionOrderRows.FirstOrDefault(x =>
                                x.Id == OldRequirementModel.Entity.ProductionOrderRowId);

                        int? certificationId = requirementProductionOrderRow?.CertificationId;

                        int verticalScoreOrientation =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Vertical");

                        // The BOM of the first non-deleted component that uses the requirement
                        // product is the reference for flute, color, sheet size and scores;
                        // without one the result stays empty.
                        var firstBomComponent =
                            db.BomComponents.Include("Bom.BomDetail.ProductionQuality.Outerliner")
                                .Include("Bom.BomScoreTypes")
                                .Where(x => !x.IsDeleted && x.ProductId == requirementProduct.Id)
                                .FirstOrDefault();

                        if (firstBomComponent != null)
                        {
                            Bom requirementBom = firstBomComponent.Bom;

                            // Only vertical scores count, and they are sorted by Id so that they
                            // can be compared position by position with the stock scores, which
                            // are sorted the same way.
                            var scoreTypes = requirementBom.BomScoreTypes
                                .Where(x => !x.IsDeleted && x.OrientationId == verticalScoreOrientation)
                                .OrderBy(x => x.Id).ToList();
                            // The color id is null when the production quality has no outerliner.
                            int? colorId = requirementBom.BomDetail.ProductionQuality.Outerliner?.ColorId;
                            // The query is only composed here and runs at ToList below: products
                            // that are corrugated sheets in a group with the Stock treatment and
                            // have at least one non-deleted sheet detail with the BOM's flute and
                            // outerliner color.
                            var stockProducts = db.Products.Where(x => !x.IsDeleted)
                                .Where(x => x.ProductGroup.Material.ProductTypeId == corrugatedSheetTypeId)
                                .Where(x => x.ProductGroup.TreatmentId == productGroupTreatmentStockId)
                                .Where(x => x.ProductSheetDetails.Any(productSheetDetail =>
                                    !productSheetDetail.IsDeleted &&
                                    productSheetDetail.Quality.FluteId ==
                                    requirementBom.BomDetail.ProductionQuality.FluteId &&
                                    productSheetDetail.Quality.Outerliner.ColorId == colorId));
                            // Normally certification must match exactly, including both being
                            // null; under IsLandebex a missing or zero certification on the
                            // requirement accepts stock of any certification.
                            if (!CustomizedCode.IsLandebex())
                            {
                                stockProducts = stockProducts.Where(x => x.CertificationId == certificationId);
                            }
                            else
                            {
                                if (!MathExtensions.IsNullOrZero(certificationId))
                                {
                                    stockProducts = stockProducts.Where(x => x.CertificationId == certificationId);
                                }
                            }

                            var products = stockProducts.Include(x => x.ProductSheetDetails).ToList();

                            foreach (var product in products)
                            {
                                // Only the first non-deleted sheet detail of each product is used
                                // for the score and size checks.
                                ProductSheetDetail firstProductSheetDetail = product.ProductSheetDetails
                                    .Where(x => !x.IsDeleted)
                                    .FirstOrDefault();

                                // One query per candidate loads that detail's non-deleted score
                                // types.
                                var productSheetDetailScoreTypes = db.ProductSheetDetailsScoreTypes
                                    .Where(x => !x.IsDeleted && x.ProductSheetDetailId == firstProductSheetDetail.Id)
                                    .OrderBy(x => x.Id)
                                    .ToList();

                                bool isValidCandidate = true;

                                // Scores must match in count, value and type at every position;
                                // under IsDallavik, or when the BOM has no vertical scores, scores
                                // are not checked.
                                if (scoreTypes.Count() > 0 && !CustomizedCode.IsDallavik())
                                {
                                    if (scoreTypes.Count() == productSheetDetailScoreTypes.Count())
                                    {
                                        // Example: BOM scores (100, A), (200, B) against stock
                                        // (100, A), (250, B) match at index 0 and fail at index 1,
                                        // so the candidate is rejected.
                                        int currentIndex = 0;

                                        foreach (BomScoreType bomScoreType in scoreTypes)
                                        {
                                            if (bomScoreType.Value == productSheetDetailScoreTypes[currentIndex].Value
                                                && bomScoreType.ScoreTypeId == productSheetDetailScoreTypes[currentIndex]
                                                    .ScoreTypeId)
                                            {
                                                currentIndex++;
                                                continue;
                                            }

                                            isValidCandidate = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        isValidCandidate = false;
                                    }
                                }

                                // Under IsLandebex a stock sheet with no scores at all is accepted
                                // even though the BOM has scores, since unscored stock is not
                                // rejected there.
                                if (CustomizedCode.IsLandebex() && scoreTypes.Count() > 0 &&
                                    productSheetDetailScoreTypes.Count() == 0)
                                {
                                    isValidCandidate = true;
                                }

                                // il faut du stock de la même taille ou plus
                                if (firstProductSheetDetail.SheetLength < requirementBom.BomDetail.SheetLength ||
                                    firstProductSheetDetail.SheetWidth < requirementBom.BomDetail.SheetWidth)
                                {
                                    // This check runs after the score checks, so an undersized
                                    // sheet is rejected even when the IsLandebex override accepted
                                    // it; e.g. a BOM of 1200 x 800 against stock of 1250 x 790
                                    // fails on width.
                                    isValidCandidate = false;
                                }

                                if (isValidCandidate)
                                {
                                    // The model is used only to read StockAvailability and is
                                    // disposed right away; only products with positive
                                    // availability are kept.
                                    using (ProductModel productModel = new ProductModel(product))
                                    {
                                        if (productModel.StockAvailability > 0)
                                        {
                                            result.Add(productModel.Entity.Id);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    _stockProductIds = result;
                }

                return _stockProductIds;
            }
        }

        #endregion

        #region StockCorrugatedSheetCollectionItemViewModels

        private System.Collections.Generic.List<StockCorrugatedSheetCollectionItemViewModel>
            _stockCorrugatedSheetCollectionItemViewModels;

        public System.Collections.Generic.List<StockCorrugatedSheetCollectionItemViewModel>
            StockCorrugatedSheetCollectionItemViewModels
        {
            get
            {
                if (_stockCorrugatedSheetCollectionItemViewModels != null)
                    return _stockCorrugatedSheetCollectionItemViewModels;
                // The list is assigned before it is filled so that each item's selection callback
                // captures the same list.
                _stockCorrugatedSheetCollectionItemViewModels =
                    new System.Collections.Generic.List<StockCorrugatedSheetCollectionItemViewModel>();

                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager
                    .ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var stockProductId in StockProductIds)
                    {
                        Product stockProduct = db.Products.Include(x => x.ProductGroup)
                            .FirstOrDefault(x => x.Id == stockProductId);

                        // Each item gets its own ProductModel, the window and the shared context;
                        // its callback unchecks every item with a different product id, which
                        // keeps at most one item selected.
                        _stockCorrugatedSheetCollectionItemViewModels
                            .Add(new StockCorrugatedSheetCollectionItemViewModel(new ProductModel(stockProduct),
                                Window, DbContext,
                                currentStockCorrugatedSheetCollectionItem =>
                                {
                                    _stockCorrugatedSheetCollectionItemViewModels
                                        .Where(x => x.Model.Entity.Id !=
                                                    currentStockCorrugatedSheetCollectionItem.Model.Entity
                                                        .Id).ToList().ForEach(x => x.IsChecked = false);
                                }));

                        // This is true only right after the first item is added, so the first
                        // candidate is preselected and later ones start unchecked.
                        if (_stockCorrugatedSheetCollectionItemViewModels.Count == 1)
                        {
                            _stockCorrugatedSheetCollectionItemViewModels.First().IsChecked = true;
                        }
                    }
                }

                return _stockCorrugatedSheetCollectionItemViewModels;
            }
        }

        #endregion

        #region CreateReservationsCommand

        private DelegateCommand _createReservationsCommand;

        public DelegateCommand CreateReservationsCommand
        {
            get
            {
                return _createReservationsCommand ??
                       (_createReservationsCommand = new DelegateCommand(param => CreateReservations(),
                           param => CanCreateReservations()));
            }
        }

        /// <summary>
        /// Enabled only when a checked item has a nonzero quantity; the first call can trigger both
        /// lazy database lookups.
        /// </summary>
        public bool CanCreateReservations()
        {
            var selectStockCorrugatedSheetCollectionItemViewModel =
                StockCorrugatedSheetCollectionItemViewModels.FirstOrDefault(x => x.IsChecked);

            return selectStockCorrugatedSheetCollectionItemViewModel != null &&
                   selectStockCorrugatedSheetCollectionItemViewModel.Quantity !=
                   0;
        }

        public async Task CreateReservations()
        {
            try
            {
                // Cancel maps to Negative, so dismissing the dialog counts as No.
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };

                MessageDialogResult dialogResult = await DialogManager.ShowMessageAsync(Window,
                    App.Resources.GetByKey("Dialogs.ConfirmCreationReservationDialog.Message.Text"), string.Empty,
                    MessageDialogStyle.AffirmativeAndNegative, settings);

                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    var selectedStockCorrugatedSheetCollectionItemViewModel =
                        StockCorrugatedSheetCollectionItemViewModels.FirstOrDefault(x => x.IsChecked);

                    // Example: a requirement of 1000 with a chosen quantity of 1200 is reserved
                    // directly, while a chosen quantity of 600 takes the split path with a
                    // remainder of 400 and a stock child of 600.
                    if (selectedStockCorrugatedSheetCollectionItemViewModel.Quantity >=
                        OldRequirementModel.Entity
                            .MainQuantity)
                    {
                        var oldProductId = OldRequirementModel.Entity.ProductId;
                        var oldQuantity = OldRequirementModel.Entity.MainQuantity;

                        // The product and quantity are swapped only for the reservation call; they
                        // are put back whether or not reservation succeeds.
                        OldRequirementModel.Entity.ProductId =
                            selectedStockCorrugatedSheetCollectionItemViewModel.Model.Entity.Id;
                        // ProductId is set on the entity and the quantity through the model
                        // property, and both are restored the same way in the finally block.
                        OldRequirementModel.MainQuantity =
                            selectedStockCorrugatedSheetCollectionItemViewModel.Quantity;

                        // The reservation call takes a collection, so the single requirement is
                        // wrapped in one.
                        var oldRequirementModelCollection = new System.Collections.ObjectModel.ObservableCollection<RequirementModel>();

                        oldRequirementModelCollection.Add(OldRequirementModel);

                        bool hasCreated;
                        try
                        {
                            hasCreated = RequirementModel.CreateReservations(oldRequirementModelCollection,
                                DbContext);
                        }
                        finally
                        {
                            OldRequirementModel.Entity.ProductId = oldProductId;
                            OldRequirementModel.MainQuantity = oldQuantity;
                        }

                        // If no reservation was created, the window stays open and HasSaved stays
                        // false.
                        if (hasCreated)
                        {
                            HasSaved = true;

                            Window.Close();
                        }
                    }
                    else
                    {
                        // The original requirement is set to the RejectedRequest state under the
                        // current user's id before its two children are created.
                        RequirementModel.SetRequirementState(OldRequirementModel.Entity.Id,
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest")
                            , SessionHandler.CurrentSession.UserId);

                        // The remainder child is a duplicate linked to the original through
                        // FatherRequirementId, with quantity equal to the original minus the
                        // chosen quantity, and is saved first.
                        RequirementModel newRequirementModel = new RequirementModel(OldRequirementModel.Duplicate(DbContext));
                        newRequirementModel.Entity.FatherRequirementId = OldRequirementModel.Entity.Id;
                        newRequirementModel.MainQuantity =
                            OldRequirementModel.Entity.MainQuantity - selectedStockCorrugatedSheetCollectionItemViewModel.Quantity;
                        newRequirementModel.Save(DbContext);

                        // The second duplicate points at the chosen stock product with the chosen
                        // quantity and is also a child of the original.
                        RequirementModel newRequirementModelFromStock = new RequirementModel(OldRequirementModel.Duplicate(DbContext));
                        newRequirementModelFromStock.Entity.ProductId =
                            selectedStockCorrugatedSheetCollectionItemViewModel.Model.Entity.Id;
                        newRequirementModelFromStock.MainQuantity =
                            selectedStockCorrugatedSheetCollectionItemViewModel.Quantity;
                        newRequirementModelFromStock.Entity.FatherRequirementId = OldRequirementModel.Entity.Id;
                        newRequirementModelFromStock.Save(DbContext);

                        var newRequirementModelFromStockCollection = new System.Collections.ObjectModel.ObservableCollection<RequirementModel>();

                        newRequirementModelFromStockCollection.Add(newRequirementModelFromStock);

                        // Only the stock child is reserved; the remainder is left as an open
                        // requirement and its id is exposed through NewRequirementId.
                        bool hasCreated = RequirementModel.CreateReservations(newRequirementModelFromStockCollection,
                            DbContext);

                        if (hasCreated)
                        {
                            HasSaved = true;

                            NewRequirementId = newRequirementModel.Entity.Id;
                            Window.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the dialog, the reservation or the saves ends here and shows
                // a generic save error in the main window's snackbar, marshalled to the UI thread;
                // it is not rethrown.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(
                        App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
            }
        }

        #endregion

        #region OnValidationTickElapsed

        /// <summary>
        /// The method contains no await, so it runs synchronously. It re-evaluates
        /// CreateReservationsCommand on the UI thread, so the button follows item checks and
        /// quantity edits.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateReservationsCommand.RaiseCanExecuteChanged();
            });
        }

        #endregion
    }
}
