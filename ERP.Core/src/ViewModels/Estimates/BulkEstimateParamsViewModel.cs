/*
 * Builds one estimate-parameter entry for each order row in a batch that has a bill of materials,
 * and shows the selected entry in an embedded EstimateParams view. Loading starts once the window
 * is set. For each input tuple it opens its own database context and loads the product's BOM,
 * adding an entry only when one is found. SetContentCommand runs SetContent, which builds the
 * entry's parameters on first use. It then creates an EstimateParamsViewModel on the entry's hub,
 * swaps it into Content, which disposes the previous view model, and initializes it. When exactly
 * one entry results, it is opened automatically.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Estimates
{
    public class BulkEstimateParamsViewModel : BaseViewModel
    {
        /// <summary>
        /// Built on first read. The command parameter must be a BulkEstimateParamsInfo, because the
        /// cast requires it, and the command starts SetContent without waiting for it to finish.
        /// </summary>
        private DelegateCommand _setContentCommand;
        public DelegateCommand SetContentCommand
        {
            get
            {
                if(_setContentCommand == null)
                {
                    _setContentCommand = new DelegateCommand((object param) =>
                    {
                        SetContent((BulkEstimateParamsInfo)param);
                    });
                }
                return _setContentCommand;
            }
        }
        private ERP.Core.UserControls.Estimates.EstimateParams _content;
        public ERP.Core.UserControls.Estimates.EstimateParams Content
        {
            get { return _content; }
            // Before the view is replaced, the view model behind the current view is taken from
            // its DataContext and disposed, so only the shown entry holds a live
            // EstimateParamsViewModel.
            set
            {
                if (_content != null)
                {
                    var estimateParamsViewModel = _content.DataContext as EstimateParamsViewModel;
                    _content = null;
                    estimateParamsViewModel.Dispose();
                    estimateParamsViewModel = null;
                }
                _content = value;
                NotifyPropertyChanged(nameof(Content));
            }
        }

        /// <summary>
        /// Created lazily, so a read after Dispose gets a new empty collection rather than null.
        /// </summary>
        private ObservableCollection<BulkEstimateParamsInfo> _estimates;
        public ObservableCollection<BulkEstimateParamsInfo> Estimates
        {
            get
            {
                if (_estimates == null)
                    _estimates = new ObservableCollection<BulkEstimateParamsInfo>();
                return _estimates;
            }
        }

        DateTime Date;
        int CustomerId;
        int CostId;
        int? SeriesId;
        /// <summary>
        /// Each tuple holds an optional id, a sales order row and a production order row; the id is
        /// passed on as the entry's DestinationId.
        /// </summary>
        List<(int?, SalesOrderRow, ProductionOrderRow)> ToBuildEstimates;
        private bool disposedValue;

        public BulkEstimateParamsViewModel(DateTime date, int customerId, int costId, int? seriesId,
            List<(int?, SalesOrderRow, ProductionOrderRow)> estimates) : base(true)
        {
            this.Date = date;
            this.CustomerId = customerId;
            this.CostId = costId;
            this.SeriesId = seriesId;
            this.ToBuildEstimates = estimates;
        }

        /// <summary>
        /// Loading waits until here because the progress dialog is shown on the window, which is
        /// not available in the constructor.
        /// </summary>
        public override void OnWindowSet()
        {
            base.OnWindowSet();
            this._initialize(Date, CustomerId, CostId, SeriesId, ToBuildEstimates);
        }
        private async Task _initialize(DateTime date, int customerId, int costId, int? seriesId,
            List<(int? quoteId, SalesOrderRow row, ProductionOrderRow productionOrderRow)> estimates)
        {
            // The progress dialog has an empty title and message and cannot be cancelled; it stays
            // indeterminate until every row has been looked up.
            var estimatesLoader = await ((MetroWindow)this.Window).ShowProgressAsync(string.Empty, string.Empty, false);
            estimatesLoader.SetIndeterminate();

            foreach (var estimate in estimates)
            {
                // A new context is made for each row and handed to its entry, which later places
                // it on the parsed parameters, so entries never share a context.
                ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Cerco la distinta più aggiornata per il prodotto della riga dell'ordine
                var bomnQuery = dbContext.Boms as IQueryable<Bom>;
                // The helper's default include paths, when set, are applied so the BOM arrives
                // with its related data.
                if (Domain.Estimates.EstimateHelper.DefaultIncludes != null)
                {
                    foreach (var include in Domain.Estimates.EstimateHelper.DefaultIncludes)
                    {
                        bomnQuery = bomnQuery.Include(include);
                    }
                }
                // The sales order row's product wins; the production order row is used only when
                // no sales row is given.
                var productId = estimate.row?.ProductId ?? estimate.productionOrderRow.ProductId;
                // Takes the first matching BOM or null; rows without one produce no entry, so
                // Estimates can end up shorter than the input or empty.
                var bom = await bomnQuery.Where(x => x.ProductId == productId)
                    .FirstOrDefaultAsync();

                // Se c'è una distinta passo alla pagina di creazione preventivo
                if (bom != null)
                    Estimates.Add(new BulkEstimateParamsInfo(dbContext, estimate.productionOrderRow, estimate.row, bom, date, customerId, costId, seriesId, estimate.quoteId));
                
            }
            await estimatesLoader.CloseAsync();
            // With a single entry there is nothing to choose, so it is opened directly; with zero
            // or several, the user picks.
            if(Estimates.Count == 1)
            {
                await SetContent(Estimates.First());
            }
        }
        private async Task SetContent(BulkEstimateParamsInfo param)
        {
            var estimatesLoader = await ((MetroWindow)this.Window).ShowProgressAsync(string.Empty, string.Empty, false);
            estimatesLoader.SetIndeterminate();

            // Utilizzo un timeout perchè altrimenti non fa in tempo a visualizzare il progress loader
            await Task.Delay(100);
            // Parameters are built only once per entry; opening the same entry again reuses them.
            // The view is built after them, so it gets the hub they set up.
            if (param.EstimateParams == null)
                await param.Inizialize();
            // The view model is created from the entry's EstimateHub, so it must come after
            // Inizialize, which is what creates that hub.
            var paramsVM = await param._getEstimateParamsViewModel();
            Content = new ERP.Core.UserControls.Estimates.EstimateParams(paramsVM);
            // Parameters are applied only after the new view is in Content, and the previous view
            // model has already been disposed by then.
            await paramsVM.Initialize(param.EstimateParams);

            await estimatesLoader.CloseAsync();
        }

        /// <summary>
        /// Base disposal runs first; the collection is cleared only once, guarded by disposedValue.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_estimates != null)
                    {
                        _estimates.Clear();
                        _estimates = null;
                    }
                }

                disposedValue = true;
            }
        }
    }
    /// <summary>
    /// Holds everything needed to build the parameters for one order row: the rows, its BOM, the
    /// shared header values and the database context made for it.
    /// </summary>
    public class BulkEstimateParamsInfo : BaseViewModel
    {
        public ProductionOrderRow ProductionOrderRow { get; set; }
        public SalesOrderRow SalesOrderRow { get; set; }
        public EstimateHub EstimateHub { get; set; }
        public EstimateParams EstimateParams { get; set; }
        public Bom Bom { get; set; }
        public DateTime Date { get; set; }
        public int CustomerId { get; set; }
        public int CostId { get; set; }
        public int? SeriesId { get; set; }
        public int? DestinationId { get; set; }

        public BulkEstimateParamsInfo(ErpDatabaseContainer dbContext, 
            ProductionOrderRow productionOrderRow, 
            SalesOrderRow salesOrderRow, 
            Bom bom, DateTime date, 
            int customerId,
            int costId,
            int? seriesId,
            int? destinationId) : base(true)
        {
            this.DbContext = dbContext;
            this.SalesOrderRow = salesOrderRow;
            this.ProductionOrderRow = productionOrderRow;
            this.Bom = bom;
            this.Date = date;
            this.CustomerId = customerId;
            this.CostId = costId;
            this.SeriesId = seriesId;
            this.DestinationId = destinationId;
        }

        /// <summary>
        /// Creates the hub from the BOM, then tries to reuse the parameters of the estimate linked
        /// to the sales row's quote row. If none are adopted, it builds default parameters instead.
        /// </summary>
        public async Task Inizialize()
        {
            EstimateHub = new EstimateHub(Bom);
            // IsNullOrZero treats both null and 0 as no link, so production-only rows and unquoted
            // sales rows skip straight to the defaults.
            if (SalesOrderRow != null && SalesOrderRow.QuoteRowId.IsNullOrZero() == false)
            {
                var quoteParams =
                    DbContext.QuoteRows.Where(x => x.Id == SalesOrderRow.QuoteRowId && x.EstimateId != null)
                        .Select(x => x.Estimate.Params).FirstOrDefault();
                if (string.IsNullOrEmpty(quoteParams) == false)
                {
                    // Takes the structure of the first non-deleted detail of that estimate, so the
                    // hub is set up on the same structure as the quoted estimate.
                    var estimateStructureId = DbContext.QuoteRows.Where(x => x.Id == SalesOrderRow.QuoteRowId && x.EstimateId != null)
                            .SelectMany(x => x.Estimate.EstimateDetails)
                            .Where(x => !x.IsDeleted)
                            .Select(x => x.EstimateStructureDetail.EstimateStructureId)
                            .FirstOrDefault();
                    await EstimateHub.Initialize(estimateStructureId: estimateStructureId);
                    var paramsTemp = EstimateHelper.ParseParamsToDTO(quoteParams);
                    // Uso come parametri preventivo i parametri del preventivo collegato solo se la quantità è uguale
                    if (paramsTemp.Quantity == SalesOrderRow.Quantity)
                    {
                        // The parsed parameters are rebound to this entry's context and header
                        // values; the quote's own cost, destination, date and series are replaced.
                        paramsTemp.DbContext = DbContext;
                        paramsTemp.CostId = CostId;
                        paramsTemp.DestinationId = DestinationId;
                        paramsTemp.Date = this.Date;
                        paramsTemp.SeriesId = SeriesId;
                        EstimateParams = paramsTemp;
                    }
                }
            }

            // Parameters were adopted from the quote. When the quantities differ, or the quote has
            // no parameters, execution falls through and the hub is initialized again with
            // defaults.
            if (EstimateParams != null)
            {
                return;
            }

            await EstimateHub.Initialize();
            EstimateParams = new EstimateParams();
            // Sales row quantity if there is a sales row, otherwise the production row's; for
            // example, a production-only row of 500 builds parameters for 500.
            var quantity = SalesOrderRow?.Quantity ?? ProductionOrderRow.Quantity;
            // Init runs on the thread pool; ConfigureAwait(false) is harmless here because nothing
            // follows it in this method.
            await Task.Run(() =>
             EstimateParamsHelper.Init(EstimateParams, DbContext, Bom, quantity, Date, CustomerId,
                    DestinationId, CostId, SeriesId, EstimateHub.EstimateStructureItems))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Each call makes a new view model on the same hub, with CustomCanUserSave turned off.
        /// </summary>
        public async Task<EstimateParamsViewModel> _getEstimateParamsViewModel()
        {
            var viewModel = new EstimateParamsViewModel(EstimateHub);
            viewModel.CustomCanUserSave = false;
            return viewModel;
        }
    }
}
