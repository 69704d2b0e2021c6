/*
 * Builds a read-only, three-level tree of notes for one estimate: the estimate's own notes, then
 * the notes of its quote, then the notes of the quote row that points back to the estimate. The
 * view model only creates an EstimateNotesSummary. That summary wraps the estimate in an
 * EstimateModel and formats a heading, and it nests one QuoteNotesSummary when a quote row exists.
 * The QuoteNotesSummary in turn nests one QuoteRowNotesSummary. Each level pairs a localized
 * Description with an ObservableCollection of Note for binding. The dbContext is handed down every
 * level but none of these constructors reads it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.DynaEstimates
{
    public class EstimateNotesSummaryViewModel : BaseViewModel
    {
        public EstimateNotesSummary EstimateNotesSummary { get; set; }
        public EstimateNotesSummaryViewModel(Estimate estimate, ErpDatabaseContainer dbContext):base(true)
        {
            EstimateNotesSummary = new EstimateNotesSummary(estimate, dbContext);
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the Description texts; they keep the
        /// wording resolved at construction.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }

    public class EstimateNotesSummary
    {
        public string Description { get; set; }
        public ObservableCollection<Note>EstimateNotes { get; set; }
        public ObservableCollection<QuoteNotesSummary>QuoteNotesSummary { get; set; }
        public EstimateNotesSummary(Estimate estimate, ErpDatabaseContainer dbContext)
        {
            var estimateModel = new EstimateModel(estimate);
            // Takes InheritedNotes as it is, while the quote and quote-row levels wrap their notes
            // in a new ObservableCollection.
            this.EstimateNotes = estimateModel.InheritedNotes;
            // A new estimate reads BOM and customer from the model's own properties, and a saved
            // one reads them through Entity. Both branches pass BOM code then customer Name1 to
            // the same format string.
            if (estimate.IsNew)
            {
                this.Description = string.Format(App.Resources.GetByKey("Estimates.EstimateNotesSummary.BomAndCustomer.Text"),
                    estimateModel.Bom.Code, estimateModel.Customer.Name1);
            }
            else
            {
                this.Description = string.Format(App.Resources.GetByKey("Estimates.EstimateNotesSummary.BomAndCustomer.Text"),
                    estimateModel.Entity.Bom.Code, estimateModel.Entity.Customer.Name1);
            }
            // Without a quote row, QuoteNotesSummary stays null and the tree ends at the estimate
            // level.
            if (estimateModel.QuoteRow != null)
            {
                this.QuoteNotesSummary = new ObservableCollection<QuoteNotesSummary>();
                // The estimate id lets the quote level pick, among all the quote's rows, the one
                // belonging to this estimate.
                this.QuoteNotesSummary.Add(new QuoteNotesSummary(estimateModel.QuoteRow.Quote, dbContext, estimate.Id));
            }
        }
    }

    public class QuoteNotesSummary
    {
        public string Description { get; set; }
        public ObservableCollection<Note>QuotesNotes { get; set; }
        public ObservableCollection<QuoteRowNotesSummary>QuoteRowNotesSummary { get; set; }

        public QuoteNotesSummary(Quote quote, ErpDatabaseContainer dbContext, int estimateId)
        {
            var quoteModel = new QuoteModel(quote);
            this.QuotesNotes = new ObservableCollection<Note>(quoteModel.Notes);
            this.Description = App.Resources.GetByKey("Entities.Estimate.Properties.QuoteNotes.Label")+ ": " + quoteModel.FullName;
            this.QuoteRowNotesSummary = new ObservableCollection<QuoteRowNotesSummary>();
            // Uses the first row whose entity EstimateId equals estimateId, so this list always
            // holds exactly one entry.
            this.QuoteRowNotesSummary.Add(new QuoteRowNotesSummary(quoteModel.QuoteRowModels
                .Where(x=> x.Entity.EstimateId == estimateId).FirstOrDefault().Entity, dbContext));
        }
    }

    public class QuoteRowNotesSummary
    {
        public string Description { get; set; }
        public ObservableCollection<Note>QuoteRowsNotes { get; set; }
        public QuoteRowNotesSummary(QuoteRow quoteRow, ErpDatabaseContainer dbContext)
        {
            var quoteRowModel = new QuoteRowModel(quoteRow);
            this.QuoteRowsNotes = new ObservableCollection<Note>(quoteRowModel.Notes);
            this.Description = App.Resources.GetByKey("Entities.Estimate.Properties.QuoteRowNotes.Label") + ": " + quoteRowModel.Quote.DocumentNumber;
        }
    }
}
