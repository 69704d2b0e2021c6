/*
 * Each estimate is wrapped in an item whose ToManage flag the user ticks. Manage gathers the
 * chosen estimates and hands them to QuoteModel.EstimateToQuote together with either null (create
 * mode) or the selected quote loaded with its rows (update mode), then saves the result. The
 * manage command's enabled state depends on SelectedQuoteId, so its setter re-raises
 * CanExecuteChanged.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Turns estimates into quote rows: on a new quote (create), or on the quote the user picks
    /// (update).
    /// </summary>
    public class QuotesManagementViewModel : BaseViewModel
    {
        /// <summary>
        /// ToManage starts false, so nothing is chosen until the user ticks rows or sets ManageAll.
        /// </summary>
        public class EstimateModelItem
        {
            public EstimateModel EstimateModel { get; set; }
            public bool ToManage { get; set; }
        }

        public List<EstimateModelItem> EstimateModels { get; }

        /// <summary>
        /// Every estimate takes part, whatever its own flag.
        /// </summary>
        public bool ManageAll { get; set; }

        public bool IsUpdateMode { get; }

        private int? _selectedQuoteId;
        /// <summary>
        /// The quote the estimates are added to in update mode.
        /// </summary>
        public int? SelectedQuoteId
        {
            get => _selectedQuoteId;
            set
            {
                _selectedQuoteId = value;
                NotifyPropertyChanged(nameof(SelectedQuoteId));
                ManageCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand _manageCommand;
        /// <summary>
        /// In create mode the command is always enabled; in update mode it needs a chosen quote.
        /// </summary>
        public DelegateCommand ManageCommand => _manageCommand ??= new DelegateCommand(param => Manage(), param => !IsUpdateMode || SelectedQuoteId.HasValue);

        public QuotesManagementViewModel(List<EstimateModel> estimateModels, bool isUpdateMode) : base(true)
        {
            EstimateModels = estimateModels.Select(x => new EstimateModelItem { EstimateModel = x }).ToList();
            IsUpdateMode = isUpdateMode;
        }

        public void Manage()
        {
            var estimateModels = EstimateModels.Where(x => ManageAll || x.ToManage).Select(x => x.EstimateModel).ToList();
            // With no estimates chosen, or in update mode without a quote, the method returns
            // silently and nothing is saved.
            if (!estimateModels.Any() || (IsUpdateMode && !SelectedQuoteId.HasValue))
            {
                return;
            }

            QuoteModel quoteModel = null;
            if (IsUpdateMode)
            {
                // The rows are included so the existing quote arrives with its rows loaded; First
                // throws if the id no longer exists.
                quoteModel = new QuoteModel(DbContext.Quotes.Include(nameof(ERP.Database.Quote.QuoteRows)).First(x => x.Id == SelectedQuoteId.Value));
            }

            // A null quoteModel here means create mode.
            QuoteModel.EstimateToQuote(estimateModels, quoteModel).Save(DbContext);

            // Only update mode closes the window; after a create, the window stays open.
            if (IsUpdateMode)
            {
                ((System.Windows.Window)Window)?.Close();
            }
        }
    }
}
