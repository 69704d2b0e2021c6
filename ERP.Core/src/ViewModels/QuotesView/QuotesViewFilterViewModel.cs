/*
 * Builds and holds the filter criteria for a quotes list as a lazily built list of named
 * predicates over QuoteItem, most of which read this object's bindable filter properties each time
 * they are evaluated. Setting a property only stores the value and raises a change notification,
 * and the predicates pick up the new value the next time they run. The status predicate is the
 * exception: it is built from StatusId's value at one moment, so UpdateFilterableFields must be
 * called after StatusId changes to rebuild it. Extra fields for row completeness and for each
 * series are appended once, depending on an application setting and on SeriesHelpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.QuotesView;
using ERP.Core.ViewModels.Commercials;
using System.Threading.Tasks;
using System.Linq.Expressions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.QuotesView
{
    public class QuotesViewFilterViewModel : BaseViewFilterViewModel<QuoteItem>
    {
        /// <summary>
        /// Built on the first read of FilterableFields and reused afterwards; its order matters
        /// because UpdateFilterableFields replaces the status entry by position.
        /// </summary>
        private List<FilterableViewField<QuoteItem>> _filterableFields;
        private UserControl _advancedFilter;
        private int? _customerId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _statusId;
        private int? _quoteStatusId;
        private int? _bomId;
        private int? _salesAgentId;
        private DateTime? _startNoticeDate;
        private DateTime? _endNoticeDate;
        private DateTime? _startExpirationDate;
        private DateTime? _endExpirationDate;
        /// <summary>
        /// Created on first access through CommercialSelectionViewModel; its SelectedIds drive the
        /// commercial predicate.
        /// </summary>
        private CommercialSelectionViewModel _commercialSelectionViewModel;

        public override List<FilterableViewField<QuoteItem>> FilterableFields
        {
            get
            {
                // The setting and the series list are read only here, so changes to them after the
                // first read do not alter this instance's fields.
                if (this._filterableFields == null)
                {
                    // The first three entries search MixedFilterString in the document number, the
                    // customer reference, or any of the three customer name fields. Most later
                    // entries begin with "X == null ||", so an unset bound lets every quote
                    // through, while StartDate uses shouldRun instead. The status entry must stay
                    // seventh (index 6). In the commercial entry, null commercial ids become 0,
                    // and an empty selection matches every quote.
                    this._filterableFields = new List<FilterableViewField<QuoteItem>>()
                    {
                        new FilterableViewField<QuoteItem>(quote => quote.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                        new FilterableViewField<QuoteItem>(quote => quote.CustomerReference.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.CustomerReference.Label")),
                        new FilterableViewField<QuoteItem>(quote => quote.CustomerName1.Contains(MixedFilterString) || quote.CustomerName2.Contains(MixedFilterString) || quote.CustomerName3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
                        new FilterableViewField<QuoteItem>(
                            quote => CustomerId == null || CustomerId != null && CustomerId == quote.CustomerId,
                            fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                            isAdvanced: true,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => quote.DocumentDate >= StartDate,
                            fieldDisplayName: Properties.Resources.Entities_Default_Properties_From_Label,
                            shouldRun: () => StartDate.HasValue,
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => EndDate == null || EndDate != null && quote.DocumentDate <= EndDate,
                            fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(_getIsClosedExpression(), App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => BomId == null || BomId != null && quote.QuoteRowItems.Any(x => x.BomId == BomId),
                            fieldDisplayName: App.Resources.GetByKey("Boms.BomNotesSummary.Bom"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => QuoteStatusId == null || QuoteStatusId != null && quote.QuoteStatusId == QuoteStatusId,
                            fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.QuoteStatuses.Text"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => SalesAgentId == null || SalesAgentId != null && (quote.SalesAgentId == SalesAgentId || quote.SalesAgent2Id == SalesAgentId),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => StartNoticeDate == null || StartNoticeDate != null && quote.NoticeDate >= StartNoticeDate,
                            fieldDisplayName: App.Resources.GetByKey("Quotes.QuotesEditableList.NoticeDateFrom.Text"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => EndNoticeDate == null || EndNoticeDate != null && quote.NoticeDate <= EndNoticeDate,
                            fieldDisplayName: App.Resources.GetByKey("Quotes.QuotesEditableList.NoticeDateTo.Text"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => StartExpirationDate == null || StartExpirationDate != null && quote.ExpirationDate >= StartExpirationDate,
                            fieldDisplayName: App.Resources.GetByKey("ProductTransactionStatusManagement.ExpirationDateFrom.Label"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => EndExpirationDate == null || EndExpirationDate != null && quote.ExpirationDate <= EndExpirationDate,
                            fieldDisplayName: App.Resources.GetByKey("ProductTransactionStatusManagement.ExpirationDateTo.Label"),
                            isAdvanced: false,
                            isActive: true),
                        new FilterableViewField<QuoteItem>(
                            predicate: quote => CommercialSelectionViewModel.SelectedIds.Contains(quote.CommercialId.GetValueOrDefault()) || CommercialSelectionViewModel.SelectedIds.Contains(quote.Commercial2Id.GetValueOrDefault()) || CommercialSelectionViewModel.SelectedIds.Contains(quote.Commercial3Id.GetValueOrDefault()) || CommercialSelectionViewModel.SelectedIds.Count == 0,
                            fieldDisplayName: App.Resources.GetByKey("EntityTypes.Commercial.Label"),
                            isAdvanced: false,
                            isActive: true),
                    };

                    // Both fields share the group "HasRow" and start inactive.
                    if (AppSettings.GetValue<bool>("Quotes.CompletedQuoteRowsFilter"))
                    {
                        // Matches quotes with at least one row whose price is non-zero; a quote
                        // whose rows are priced 0 and 15 matches.
                        this._filterableFields.Add(new FilterableViewField<QuoteItem>(
                            predicate: quote => quote.QuoteRowItems.Any(x => x.Price != 0),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Quotes.Properties.Complete.Label"),
                            isAdvanced: false,
                            isActive: false,
                            group: "HasRow"));
                        // Matches quotes with any zero-priced row or with no rows at all. The
                        // quote with rows priced 0 and 15 matches this field as well as the
                        // previous one, while a quote with no rows matches only this one.
                        this._filterableFields.Add(new FilterableViewField<QuoteItem>(
                            predicate: quote => quote.QuoteRowItems.Any(x => x.Price == 0) || !quote.QuoteRowItems.Any(),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Quotes.Properties.Uncomplete.Label"),
                            isAdvanced: false,
                            isActive: false,
                            group: "HasRow"));
                    }

                    if (SeriesHelpers.HasSeries)
                    {
                        // Adds one field per series, labelled with the series description and
                        // placed in the "Series" group.
                        SeriesHelpers.IterateSeries(series =>
                        {
                            // A quote matches only when its SeriesId equals this series' Id, so
                            // quotes with no series match none of these fields.
                            this._filterableFields.Add(new FilterableViewField<QuoteItem>(
                            item => item.SeriesId != null && item.SeriesId == series.Id,
                            series.Description,
                            false,
                            false,
                            "Series"));
                        });
                    }
                }

                // Every later read returns the same list instance, including any predicate
                // replaced by UpdateFilterableFields.
                return this._filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                if (this._advancedFilter == null)
                {
                    // The control is created once, with this view model passed in, and the same
                    // instance is returned on every later read.
                    this._advancedFilter = new QuotesViewAdvancedFilter(this);
                }

                return this._advancedFilter;
            }
        }


        public int? CustomerId
        {
            get
            {
                return this._customerId;
            }
            set
            {
                // Storing a filter value does not run the filter or rebuild any predicate. The
                // predicates that reference this property read it again when they are next
                // evaluated.
                this._customerId = value;
                this.NotifyPropertyChanged(nameof(this.CustomerId));
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                this._startDate = value;
                this.NotifyPropertyChanged(nameof(this.StartDate));
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                this._endDate = value;
                this.NotifyPropertyChanged(nameof(this.EndDate));
            }
        }

        public int? StatusId
        {
            get
            {
                return this._statusId;
            }
            set
            {
                // Unlike the other filter properties, no predicate reads StatusId live. The status
                // predicate is built from its value, so a change takes effect only after
                // UpdateFilterableFields.
                this._statusId = value;
                this.NotifyPropertyChanged(nameof(this.StatusId));
            }
        }

        public int? QuoteStatusId
        {
            get
            {
                return this._quoteStatusId;
            }
            set
            {
                this._quoteStatusId = value;
                this.NotifyPropertyChanged(nameof(this.QuoteStatusId));
            }
        }

        public int? BomId
        {
            get
            {
                return this._bomId;
            }
            set
            {
                this._bomId = value;
                this.NotifyPropertyChanged(nameof(this.BomId));
            }
        }

        public int? SalesAgentId
        {
            get
            {
                return this._salesAgentId;
            }
            set
            {
                this._salesAgentId = value;
                this.NotifyPropertyChanged(nameof(this.SalesAgentId));
            }
        }

        public DateTime? StartNoticeDate
        {
            get
            {
                return this._startNoticeDate;
            }
            set
            {
                this._startNoticeDate = value;
                this.NotifyPropertyChanged(nameof(this.StartNoticeDate));
            }
        }

        public DateTime? EndNoticeDate
        {
            get
            {
                return this._endNoticeDate;
            }
            set
            {
                this._endNoticeDate = value;
                this.NotifyPropertyChanged(nameof(this.EndNoticeDate));
            }
        }

        public DateTime? StartExpirationDate
        {
            get
            {
                return this._startExpirationDate;
            }
            set
            {
                this._startExpirationDate = value;
                this.NotifyPropertyChanged(nameof(this.StartExpirationDate));
            }
        }

        public DateTime? EndExpirationDate
        {
            get
            {
                return this._endExpirationDate;
            }
            set
            {
                this._endExpirationDate = value;
                this.NotifyPropertyChanged(nameof(this.EndExpirationDate));
            }
        }

        /// <summary>
        /// Builds a new expression from StatusId's value at the time of the call rather than one
        /// that reads the property later.
        /// </summary>
        private Expression<Func<QuoteItem, bool>> _getIsClosedExpression()
        {
            // A StatusId that is null or zero, per IsNullOrZero, skips both branches and leaves
            // the filter open.
            if (!this.StatusId.IsNullOrZero())
            {
                if (this.StatusId == QuoteFilterModel.Open)
                {
                    // Open means at least one row is not closed. A quote with no rows has nothing
                    // for Any to find, so it is not treated as open.
                    return x => x.QuoteRowItems.Any(y => !y.IsClosed);
                }
                else if (this.StatusId == QuoteFilterModel.Close)
                {
                    // All returns true for an empty sequence, so a quote with no rows counts as
                    // closed. A quote with rows closed, closed and open does not.
                    return x => x.QuoteRowItems.All(y => y.IsClosed);
                }
            }

            // Also reached when StatusId holds a value other than Open or Close; every quote
            // passes.
            return x => true;
        }

        public CommercialSelectionViewModel CommercialSelectionViewModel
        {
            get
            {
                // This can first run while the commercial predicate is evaluated, because that
                // predicate reads this property for each quote.
                if (this._commercialSelectionViewModel == null)
                {
                    // The label comes from the strongly typed resources rather than App.Resources.
                    this._commercialSelectionViewModel = new CommercialSelectionViewModel(Resources.EntityTypes_Commercial_Label);
                }

                return this._commercialSelectionViewModel;
            }
        }

        /// <summary>
        /// Nothing to prepare, since the field list, the advanced filter control and the commercial
        /// selection are each created on first access.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
        public override void UpdateFilterableFields()
        {
            // Index 6 is the status entry in the list built by FilterableFields; reading the
            // property first builds the list if needed. If entries are inserted before it, a
            // different filter would be overwritten.
            FilterableFields[6].Predicate = _getIsClosedExpression();
        }

        /// <summary>
        /// The asynchronous filter callback goes to the base class; everything else is created
        /// lazily on first use.
        /// </summary>
        public QuotesViewFilterViewModel(Func<Task> filter) : base(filter)
        {

        }
    }
}
