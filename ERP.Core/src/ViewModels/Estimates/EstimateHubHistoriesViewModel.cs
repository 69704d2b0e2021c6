/*
 * Loads a history of earlier BOMs, quotes, estimates and order rows for the BOM on the current
 * estimate hub, and exposes it as bindable collections. LoadHistories cancels any run still in
 * progress, opens a views database context and calls four loaders in a fixed order. _loadBoms must
 * run first, because ProductIds and BomIds are computed from the Boms it fills, and the quote,
 * estimate and order loaders filter on those lists. The filter flags and tolerances chosen by the
 * user shape the BOM query, and MaxResults caps each of the other three lists. Each loader clears
 * its collection, refills it with the newest rows and then picks its Last* item from what was
 * loaded.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Estimates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Components;
using ERP.Core.UserControls.Estimates;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateHubHistoriesViewModel : BaseViewModel
    {
        #region Fields
        private ObservableCollection<QuoteRowItem> _quoteRows;
        private QuoteRowItem _lastQuote;
        private ObservableCollection<LiteOrderRowItem> _orderRows;
        private LiteOrderRowItem _lastOrder;
        private ObservableCollection<EstimateItem> _estimates;
        private EstimateItem _lastEstimate;
        private ObservableCollection<BomItem> _boms;
        /// <summary>
        /// Holds CancellationToken.None while no load is running. LoadHistories sets it when a load
        /// starts and resets it when the load completes, so a non-None value tells the next call
        /// there is a run to cancel.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private DelegateCommand _loadHistoriesCommand;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        /// <summary>
        /// The default of 10 matches the first key in PageLimitsComboItems.
        /// </summary>
        private int _maxResults = 10;
        private bool _onlyCurrentCustomer = true;
        private Dictionary<int, string> _pageLimitsComboItems;
        private bool _showSimilarQuality = false;
        /// <summary>
        /// Tolerances are whole percentages of the current value. They start at 0, but the Show*
        /// setters reset them to null.
        /// </summary>
        private int? _ectTollerance = 0;
        private int? _grammageTollerance = 0;
        private bool _showSimilarDimensions = false;
        private int? _dimensionsTollerance = 0;
        private bool _showEqualColorsNumber = false;
        #endregion

        #region Properties
        public EstimateHubViewModel EstimateHubViewModel { get; set; }
        public EstimateHub EstimateHub { get; set; }
        public List<int> EstimateStructureItemIds { get; set; }

        /// <summary>
        /// Created on first access and never replaced, so bound views keep the same instance while
        /// the loaders clear and refill it. OrderRows, Estimates and Boms follow the same pattern.
        /// </summary>
        public ObservableCollection<QuoteRowItem> QuoteRows
        {
            get
            {
                if (_quoteRows == null)
                {
                    _quoteRows = new ObservableCollection<QuoteRowItem>();
                }
                return _quoteRows;
            }
        }
        public QuoteRowItem LastQuote
        {
            get { return _lastQuote; }
            set
            {
                _lastQuote = value;
                NotifyPropertyChanged("LastQuote");
            }
        }
        public ObservableCollection<LiteOrderRowItem> OrderRows
        {
            get
            {
                if (_orderRows == null)
                {
                    _orderRows = new ObservableCollection<LiteOrderRowItem>();
                }
                return _orderRows;
            }
        }
        public LiteOrderRowItem LastOrder
        {
            get { return _lastOrder; }
            set
            {
                _lastOrder = value;
                NotifyPropertyChanged("LastOrder");
            }
        }

        public ObservableCollection<EstimateItem> Estimates
        {
            get
            {
                if (_estimates == null)
                {
                    _estimates = new ObservableCollection<EstimateItem>();
                }
                return _estimates;
            }
        }
        public EstimateItem LastEstimate
        {
            get { return _lastEstimate; }
            set
            {
                _lastEstimate = value;
                NotifyPropertyChanged("LastEstimate");
            }
        }

        public ObservableCollection<BomItem> Boms
        {
            get
            {
                if (_boms == null)
                {
                    _boms = new ObservableCollection<BomItem>();
                }
                return _boms;
            }
        }
        /// <summary>
        /// Rebuilt from Boms on every read, so it reflects only the BOMs loaded by the last
        /// _loadBoms call. BOMs without a product are skipped. If Boms is empty, both lists are
        /// empty and the later queries match nothing.
        /// </summary>
        public List<int> ProductIds => Boms.Where(x => x.ProductId.HasValue).Select(x => x.ProductId.Value).ToList();
        public List<int> BomIds => Boms.Select(x => x.Id).ToList();
        public DelegateCommand LoadHistoriesCommand
        {
            get
            {
                if (_loadHistoriesCommand == null)
                {
                    // The Task returned by LoadHistories is discarded here. Errors do not reach
                    // the caller because LoadHistories catches them itself.
                    _loadHistoriesCommand = new DelegateCommand((param) =>
                    {
                        LoadHistories();
                    });
                }
                return _loadHistoriesCommand;
            }
        }
        /// <summary>
        /// Created lazily, so after LoadHistories sets the field to null, the next read yields a
        /// fresh source with an uncancelled token.
        /// </summary>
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
            set { _cancellationTokenSource = value; }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        /// <summary>
        /// The keys are the values bound to MaxResults, and the strings are their display text.
        /// </summary>
        public Dictionary<int, string> PageLimitsComboItems
        {
            get
            {
                if (_pageLimitsComboItems == null)
                {
                    _pageLimitsComboItems = new Dictionary<int, string>();
                    _pageLimitsComboItems.Add(10, "10");
                    _pageLimitsComboItems.Add(20, "20");
                    _pageLimitsComboItems.Add(50, "50");
                }
                return _pageLimitsComboItems;
            }
        }
        public int MaxResults
        {
            get { return _maxResults; }
            set
            {
                _maxResults = value;
                NotifyPropertyChanged("MaxResults");
            }
        }
        public bool OnlyCurrentCustomer
        {
            get { return _onlyCurrentCustomer; }
            set
            {
                _onlyCurrentCustomer = value;
                NotifyPropertyChanged("OnlyCurrentCustomer");
            }
        }
        /// <summary>
        /// Turning the option on or off clears both quality tolerances. Until the user enters a
        /// tolerance, _loadBoms therefore matches the exact production quality.
        /// </summary>
        public bool ShowSimilarQuality
        {
            get { return _showSimilarQuality; }
            set
            {
                _showSimilarQuality = value;
                EctTollerance = null;
                GrammageTollerance = null;
                NotifyPropertyChanged("ShowSimilarQuality");
            }
        }
        public int? EctTollerance
        {
            get { return _ectTollerance; }
            set
            {
                _ectTollerance = value;
                NotifyPropertyChanged("EctTollerance");
            }
        }
        public int? GrammageTollerance
        {
            get { return _grammageTollerance; }
            set
            {
                _grammageTollerance = value;
                NotifyPropertyChanged("GrammageTollerance");
            }
        }
        /// <summary>
        /// Clearing DimensionsTollerance here means sheet sizes must match exactly until a
        /// tolerance is entered.
        /// </summary>
        public bool ShowSimilarDimensions
        {
            get { return _showSimilarDimensions; }
            set
            {
                _showSimilarDimensions = value;
                DimensionsTollerance = null;
                NotifyPropertyChanged("ShowSimilarDimensions");
            }
        }

        public int? DimensionsTollerance
        {
            get { return _dimensionsTollerance; }
            set
            {
                _dimensionsTollerance = value;
                NotifyPropertyChanged("DimensionsTollerance");
            }
        }
        public bool ShowEqualColorsNumber
        {
            get { return _showEqualColorsNumber; }
            set
            {
                _showEqualColorsNumber = value;
                NotifyPropertyChanged("ShowEqualColorsNumber");
            }
        }
        #endregion

        /// <summary>
        /// Keeps the ids of the structure items whose node reports CanEditMargin.
        /// </summary>
        public EstimateHubHistoriesViewModel(EstimateHubViewModel estimateHubViewModel) : base(true)
        {
            EstimateHubViewModel = estimateHubViewModel;
            EstimateHub = estimateHubViewModel.EstimateHub;
            EstimateStructureItemIds = estimateHubViewModel.EstimateStructureItemNodes.Where(x => x.CanEditMargin).Select(x => x.EstimateStructureItem.Id).ToList();
        }

        public async Task LoadHistories()
        {
            // A load that has not finished, or one that ended in an exception, leaves the token
            // set. Its source is cancelled, disposed and dropped, so the getter supplies a new
            // source at the next step.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // IsLoading is raised through the window's dispatcher, so the change notification runs
            // on the UI thread.
            CurrentWindow.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // All four loaders share one context, which is disposed once they have finished.
                using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    await _loadBoms(dbContext, _currentCancellationToken);
                    await _loadQuotes(dbContext, _currentCancellationToken);
                    await _loadEstimates(dbContext, _currentCancellationToken);
                    await _loadOrders(dbContext, _currentCancellationToken);
                }

                CurrentWindow.Dispatcher.Invoke(() =>
                {
                    NotifyPropertyChanged("BomItem");
                    IsLoading = false;
                });
                // Reached only after all four loaders succeed, and it marks that no load is
                // pending.
                _currentCancellationToken = CancellationToken.None;
            }
            catch (Exception)
            {
                CurrentWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        private async Task _loadBoms(ViewsDbContext dbContext, CancellationToken cancellationToken)
        {
            Boms.Clear();
            // Rows whose Type is 1 are always excluded, before any other filter is added.
            var query = dbContext.BomsEditableList.Where(x => x.Type != 1);
            if (OnlyCurrentCustomer)
            {
                query = query.Where(x => x.CustomerId == EstimateHub.CustomerId);
            }

            if (ShowSimilarQuality)
            {
                // The quality of the hub's BOM is looked up once. It is the reference for both
                // tolerance ranges.
                var currentQuality = dbContext.QualitiesEditableList.Where(x => x.Id == EstimateHub.Bom.BomDetail.ProductionQualityId).FirstOrDefault();
                // When no quality record is found, the code falls back to an exact match on the
                // production quality id, and the tolerance filters below are skipped.
                if (currentQuality == null)
                {
                    query = query.Where(x => x.ProductionQualityId == EstimateHub.Bom.BomDetail.ProductionQualityId);
                }
                if (EctTollerance != null && currentQuality != null)
                {
                    // The range is the reference ECT plus or minus a percentage of it. For
                    // example, ECT 7.5 with a tolerance of 10 gives 0.75, so qualities with ECT
                    // 6.75 to 8.25 match. A tolerance of 0 keeps only an equal ECT. Only qualities
                    // with the same flute and outer-liner colour are candidates.
                    decimal ectTolerance = currentQuality.Ect.GetValueOrDefault() * (decimal)EctTollerance.Value / 100;
                    List<int> ectQualityIds = dbContext.QualitiesEditableList.Where(x => x.FluteId == currentQuality.FluteId && x.OuterlinerColorId == currentQuality.OuterlinerColorId)
                        .Where(x => x.Ect >= (currentQuality.Ect - ectTolerance) && x.Ect <= (currentQuality.Ect + ectTolerance)).Select(x => x.Id)
                        .ToList();
                    query = query.Where(x => x.ProductionQualityId.HasValue && ectQualityIds.Contains(x.ProductionQualityId.Value));
                }
                if (GrammageTollerance != null && currentQuality != null)
                {
                    // Worked like the ECT range. With a grammage of 500 and a tolerance of 4, the
                    // range is 20, so 480 to 520 match. When both tolerances are set, the two
                    // Where clauses combine, and a BOM must fall in both sets.
                    decimal grammageTolerance = currentQuality.TotalGrammage * (decimal)GrammageTollerance.Value / 100;
                    List<int> grammageQualityIds = dbContext.QualitiesEditableList.Where(x => x.FluteId == currentQuality.FluteId && x.OuterlinerColorId == currentQuality.OuterlinerColorId)
                        .Where(x => x.TotalGrammage >= (currentQuality.TotalGrammage - grammageTolerance) && x.TotalGrammage <= (currentQuality.TotalGrammage + grammageTolerance)).Select(x => x.Id)
                        .ToList();
                    query = query.Where(x => x.ProductionQualityId.HasValue && grammageQualityIds.Contains(x.ProductionQualityId.Value));
                }
                // With neither tolerance set, "similar quality" means the same production quality
                // id.
                if (EctTollerance == null && GrammageTollerance == null)
                {
                    query = query.Where(x => x.ProductionQualityId == EstimateHub.Bom.BomDetail.ProductionQualityId);
                }
            }
            if (ShowSimilarDimensions)
            {
                if (DimensionsTollerance != null)
                {
                    // Width and length are checked separately, each within its own percentage.
                    // With a width of 1000 and a tolerance of 5, the range is 50, so widths 950 to
                    // 1050 pass.
                    decimal sheetWidthTolerance = EstimateHub.Bom.BomDetail.SheetWidth * DimensionsTollerance.Value / 100;
                    query = query.Where(x => x.SheetWidth >= (EstimateHub.Bom.BomDetail.SheetWidth - sheetWidthTolerance) && x.SheetWidth <= (EstimateHub.Bom.BomDetail.SheetWidth + sheetWidthTolerance));
                    decimal sheetLengthTolerance = EstimateHub.Bom.BomDetail.SheetLength * DimensionsTollerance.Value / 100;
                    query = query.Where(x => x.SheetLength >= (EstimateHub.Bom.BomDetail.SheetLength - sheetLengthTolerance) && x.SheetLength <= (EstimateHub.Bom.BomDetail.SheetLength + sheetLengthTolerance));
                }
                if (DimensionsTollerance == null)
                {
                    query = query.Where(x => x.SheetLength == EstimateHub.Bom.BomDetail.SheetLength && x.SheetWidth == EstimateHub.Bom.BomDetail.SheetWidth);
                }
            }
            // When none of the three options is on, the history covers only the hub's own BOM.
            if (!ShowSimilarDimensions && !ShowEqualColorsNumber && !ShowSimilarQuality)
            {
                query = query.Where(x => x.Id == EstimateHub.Bom.Id);
            }
            // Materialised before Boms is refilled, so ProductIds and BomIds see the complete
            // result for the loaders that follow.
            List<BomItem> boms = await query.ToListAsync(cancellationToken);
            foreach (var item in boms)
            {
                Boms.Add(item);
            }
        }
        private async Task _loadQuotes(ViewsDbContext dbContext, CancellationToken cancellationToken)
        {
            QuoteRows.Clear();
            // Matches quote rows for the products of the loaded BOMs. In that case, with
            // OnlyCurrentCustomer, the customer is taken from the quote header rather than the
            // row.
            IQueryable<QuoteRowItem> quoteRowQuery = dbContext.QuoteRowsEditableList.Include(x => x.QuoteItem).Where(x => ProductIds.Contains(x.ProductId));
            if (OnlyCurrentCustomer)
            {
                quoteRowQuery = quoteRowQuery.Where(x => x.QuoteItem.CustomerId == EstimateHub.CustomerId);
            }
            // Only the newest MaxResults rows by quote document date are fetched.
            List<QuoteRowItem> quoteRows = await quoteRowQuery.Include(x => x.QuoteItem).OrderByDescending(x => x.QuoteItem.DocumentDate).Take(MaxResults).ToListAsync(cancellationToken);
            foreach (var item in quoteRows)
            {
                // The two branches convert the price in opposite directions. With a price of 100,
                // a rate of 2 and a quantity of 5, multiplying gives 200 per unit and 1000 in
                // total, while dividing gives 50 per unit and 250 in total.
                if (CustomizedCode.IsGardano() || CustomizedCode.IsQuameren())
                {
                    item.EstimateAlternativeAmount = item.Price * item.Quantity * item.ExchangeRateValue;
                    item.EstimateAlternativePricePerUnit = item.Price * item.ExchangeRateValue;
                }
                else
                {
                    item.EstimateAlternativeAmount = item.Price / item.ExchangeRateValue * item.Quantity;
                    item.EstimateAlternativePricePerUnit = item.Price / item.ExchangeRateValue;
                }

                QuoteRows.Add(item);
            }
            // The result is null when none of the loaded rows is for the hub BOM's product,
            // including when older matches were cut off by MaxResults.
            LastQuote = QuoteRows.Where(x => x.ProductId == EstimateHub.Bom.ProductId).OrderByDescending(x => x.QuoteItem.DocumentDate).FirstOrDefault();
        }
        private async Task _loadEstimates(ViewsDbContext dbContext, CancellationToken cancellationToken)
        {
            Estimates.Clear();
            // Estimates are matched by BOM id rather than by product, using the BomIds derived
            // from the loaded BOMs.
            var estimateQuery = dbContext.EstimatesEditableList.Where(x => BomIds.Contains(x.BomId));
            if (OnlyCurrentCustomer)
            {
                estimateQuery = estimateQuery.Where(x => x.CustomerId == EstimateHub.CustomerId);
            }
            List<EstimateItem> estimates = await estimateQuery.OrderByDescending(x => x.Date).Take(MaxResults).ToListAsync(cancellationToken);
            foreach (var item in estimates)
            {
                Estimates.Add(item);
            }
            // Picks the newest loaded estimate for the hub's own BOM, or null if there is none.
            LastEstimate = Estimates.Where(x => x.BomId == EstimateHub.Bom.Id).OrderByDescending(x => x.Date).FirstOrDefault();
        }
        private async Task _loadOrders(ViewsDbContext dbContext, CancellationToken cancellationToken)
        {
            OrderRows.Clear();
            // Order rows carry their own CustomerId, so the customer filter needs no header
            // include.
            IQueryable<LiteOrderRowItem> orderQuery = dbContext.LiteOrderRowsEditableList.Where(x => ProductIds.Contains(x.ProductId));
            if (OnlyCurrentCustomer)
            {
                orderQuery = orderQuery.Where(x => x.CustomerId == EstimateHub.CustomerId);
            }
            List<LiteOrderRowItem> orderRows = await orderQuery.OrderByDescending(x => x.OrderDate).Take(MaxResults).ToListAsync(cancellationToken);
            foreach (var item in orderRows)
            {
                if (CustomizedCode.IsGardano() || CustomizedCode.IsQuameren())
                {
                    item.EstimateAlternativeAmount = item.Price * item.OrderedQuantity * item.ExchangeRateValue;
                    // A null exchange rate counts as 1 for the per-unit price, which then stays
                    // unconverted.
                    item.EstimateAlternativePricePerUnit = item.Price * (item.ExchangeRateValue ?? 1);
                }
                else
                {
                    item.EstimateAlternativeAmount = item.Price / item.ExchangeRateValue * item.OrderedQuantity;
                    item.EstimateAlternativePricePerUnit = item.Price / (item.ExchangeRateValue ?? 1);
                }
                OrderRows.Add(item);
            }
            // Works like LastQuote, but orders by order date, and it is null when no loaded row
            // has the hub BOM's product.
            LastOrder = OrderRows.Where(x => x.ProductId == EstimateHub.Bom.ProductId).OrderByDescending(x => x.OrderDate).FirstOrDefault();
        }
    }
}
