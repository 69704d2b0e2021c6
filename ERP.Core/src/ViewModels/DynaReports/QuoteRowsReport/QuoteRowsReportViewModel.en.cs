/*
 * Drives the quote rows dynamic report by holding the filters the user picks: customer, sales
 * agent, date range, open or closed state and closing code. These filters are applied in two ways.
 * GetCustomQuery rewrites the report's SQL text by swapping "SET @Name = NULL" placeholders for
 * the chosen values. _getWhereExpressions and _getQuery turn the same filters into Entity
 * Framework predicates over QuoteRows, with eager loads and a newest-first order. Combo box
 * sources load from their models on first read and stay cached for the life of the instance, and
 * the two date setters check each other, so the order in which they are set changes what is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.Customers;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaReports.QuoteRowsReport
{
    /// <inheritdoc />
    internal class QuoteRowsReportViewModel : BaseDynaReportViewModel
    {
        
        #region Private Fields
        /// <summary>
        /// Created on first read of CustomersSearchListViewModel with the current Window, unless a
        /// value was assigned before that.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Each combo source below stays null until first read, is then filled once and is never
        /// reloaded, so rows added to the database later only show up in a new instance.
        /// </summary>
        private Dictionary<int, string> _closingCodeComboItems;
        private Dictionary<int, string> _quoteRowStatusComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private List<QuoteRowsDistinctedByCustomer> _quoteRowsDistinctedByCustomers;

        private int? _customerId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _closingCodeId;
        private int? _quoteRowStateId;
        private int? _salesAgentId;
        private ObservableCollection<QuoteRowModel> _quoteRowModels;
        /// <summary>
        /// Read from application settings once per instance, when the field initializers run.
        /// </summary>
        private readonly int _positiveClosingCodeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Positive");
        private readonly int _negativeClosingCodeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Negative");
        private readonly int _neutralClosingCodeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Neutral");
        #endregion

        #region Exposed Properties

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get { return _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window)); }
            set { _customersSearchListViewModel = value; }
        }
        

        #endregion

        #region Comboboxes

        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                // Only non-deleted closing codes are loaded, keyed by id, with their description
                // as the shown text.
                if (_closingCodeComboItems == null)
                {
                    using (ClosingCodeModel closingCodeModel = new ClosingCodeModel())
                    {
                        _closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _closingCodeComboItems;
            }
        }
        
        public Dictionary<int, string> QuoteRowStatusComboItems
        {
            get
            {
                if (_quoteRowStatusComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Reuses the items of the combo box described as
                        // PurchaseOrderRowsEditableListFilters, with each text resolved from the
                        // item's resource key. The ids chosen here are compared with
                        // PurchaseOrderRowFilterModel.OnlyOpen and OnlyClosed in
                        // _getWhereExpressions.
                        _quoteRowStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Text = App.Resources.GetByKey(x.NameResourceKey)})
                            .ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _quoteRowStatusComboItems;
            }
        }

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (SalesAgentModel salesAgentModel = new SalesAgentModel())
                    {
                        // The shown text joins code and description, so code A1 with description
                        // North is shown as "A1 - North".
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _salesAgentsComboItems;
            }
        }
        #endregion

        #region Public Properties

        public List<QuoteRowsDistinctedByCustomer> QuoteRowsDistinctedByCustomers
        {
            get
            {
                // Never returns null: an empty list is created on first read, and no change
                // notification is raised for it.
                if (_quoteRowsDistinctedByCustomers == null)
                    _quoteRowsDistinctedByCustomers = new List<QuoteRowsDistinctedByCustomer>();
                return _quoteRowsDistinctedByCustomers;
            }
            set
            {
                _quoteRowsDistinctedByCustomers = value;
                NotifyPropertyChanged("QuoteRowsDistinctedByCustomers");
            }
        }


        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // The new start is kept when no end is set, or when it falls on or before the end;
                // otherwise start is cleared. With the end on day 10 of a month, setting the start
                // to day 15 of that month stores null, and assigning null also stores null.
                if ((value.HasValue && EndDate.HasValue && value <= EndDate) || !EndDate.HasValue)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged("StartDate");

            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirrors the StartDate rule: the end is kept when no start is set, or when it
                // falls on or after the start. Each setter checks only the other stored value.
                // With a start on day 15, setting the end to day 10 clears the end; setting the
                // end first and then the start clears the start instead.
                if ((value.HasValue && StartDate.HasValue && value >= StartDate) || !StartDate.HasValue)
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public int? ClosingCodeId
        {
            get { return _closingCodeId; }
            set
            {
                _closingCodeId = value;
                NotifyPropertyChanged("ClosingCodeId");
            }
        }

        public int? QuoteRowStateId
        {
            get { return _quoteRowStateId; }
            set
            {
                _quoteRowStateId = value;
                NotifyPropertyChanged("QuoteRowStateId");
            }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }
        #endregion

        #region Ctors

        /// <inheritdoc />
        public QuoteRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        #endregion

        #region Methods
        /// <inheritdoc />
        public override string GetCustomQuery(string query)
        {
            // The query is copied into a builder, and each filter that has a value replaces its
            // exact placeholder text. A filter left null or zero keeps its NULL assignment, and a
            // placeholder written any other way in the query is left untouched.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);

            if (!QuoteRowStateId.IsNullOrZero())
            {
                // For example, a QuoteRowStateId of 3 turns the line into "SET @QuoteRowStateId =
                // 3".
                sb.Replace("SET @QuoteRowStateId = NULL", $"SET @QuoteRowStateId = {QuoteRowStateId}");
            }

            if (StartDate != null)
            {
                // The date is written as dd-MM-yyyy, and SQL Server CONVERT style 105 reads day,
                // month and four-digit year in that same order, so the value is parsed regardless
                // of the server's date settings.
                string startDateString = "CONVERT(datetime, '" + (StartDate.Value.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateString);
            }
            if (EndDate != null)
            {
                string endDateString = "CONVERT(datetime, '" + (EndDate.Value.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateString);
            }

            if (!CustomerId.IsNullOrZero())
            {
                sb.Replace("SET @CustomerId = NULL", $"SET @CustomerId = {CustomerId}");
            }

            if (!SalesAgentId.IsNullOrZero())
            {
                sb.Replace("SET @SalesAgentId = NULL", $"SET @SalesAgentId = {SalesAgentId}");
            }

            if (!ClosingCodeId.IsNullOrZero())
            {
                sb.Replace("SET @ClosingCodeId = NULL", $"SET @ClosingCodeId = {ClosingCodeId}");
            }

            return sb.ToString();
        }

        public ObservableCollection<QuoteRowModel> QuoteRowModels
        {
            get { return _quoteRowModels; }
            set
            {
                _quoteRowModels = value;
                NotifyPropertyChanged("QuoteRowModels");
            }
        }
        #endregion

        /// <inheritdoc />
        public override  bool ValidateFilter() => true;

        /// <summary>
        /// Each filter is built as a separate predicate, and _getQuery chains them all with Where,
        /// so a row must satisfy every one. Deleted rows and rows whose quote has no customer are
        /// always excluded.
        /// </summary>
        private List<Expression<Func<QuoteRow, bool>>> _getWhereExpressions(ErpDatabaseContainer dbContext)
        {
            List<Expression<Func<QuoteRow, bool>>> whereExpressions = new List<Expression<Func<QuoteRow, bool>>>
            {
                x => !x.IsDeleted
            };

            whereExpressions.Add((x) => x.Quote.CustomerId != null);

            if (!CustomerId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Quote.CustomerId == CustomerId);
            }

            if (!SalesAgentId.IsNullOrZero())
            {
                // A quote matches when the selected agent is either the customer's first or second
                // sales agent.
                whereExpressions.Add(x => x.Quote.Customer.SalesAgentId == SalesAgentId
                                        || x.Quote.Customer.SalesAgent2Id == SalesAgentId);
            }

            // The date bounds repeat the setters' ordering check, so a start later than the end
            // adds neither condition. Both bounds are inclusive.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                whereExpressions.Add(x => x.Quote.Date >= StartDate);
            }

            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                whereExpressions.Add(x => x.Quote.Date <= EndDate);
            }

            if (!QuoteRowStateId.IsNullOrZero())
            {
                // Only the OnlyOpen and OnlyClosed ids filter on IsClosed; any other non-zero
                // state id adds no condition.
                if (QuoteRowStateId == PurchaseOrderRowFilterModel.OnlyOpen)
                    whereExpressions.Add(x => !x.IsClosed);
                else if (QuoteRowStateId == PurchaseOrderRowFilterModel.OnlyClosed)
                    whereExpressions.Add(x => x.IsClosed);
            }

            if (!ClosingCodeId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ClosingCodeId == ClosingCodeId);
            }

            return whereExpressions;
        }

        /// <summary>
        /// Returns a query that has not run yet. It eager-loads Quote, Quote.PaymentMethod,
        /// ClosingCode, Estimate, Estimate.Bom, Estimate.Bom.BomDetail and Estimate.EstimateDetails
        /// by path, then applies the where predicates in order. Results are sorted by quote date,
        /// newest first, with descending document number breaking ties on the same date.
        /// </summary>
        private IQueryable<QuoteRow>  _getQuery(ErpDatabaseContainer dbContext)
        {
            List<Expression<Func<QuoteRow, bool>>> whereExpressions = _getWhereExpressions(dbContext);

            List<string> includes = new List<string>
            {
                "Quote",
                "Quote.PaymentMethod",
                "ClosingCode",
                "Estimate",
                "Estimate.Bom",
                "Estimate.Bom.BomDetail",
                "Estimate.EstimateDetails"
            };

            IQueryable<QuoteRow> query = dbContext.QuoteRows;
            foreach (string include in includes)
            {
                query = query.Include(include);
            }
            foreach (Expression<Func<QuoteRow, bool>> expression in whereExpressions)
            {
                query = query.Where(expression);
            }

            query = query.OrderByDescending(x => x.Quote.Date).ThenByDescending(x => x.Quote.DocumentNumber);

            return query;
        }
    }
}
