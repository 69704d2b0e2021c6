/*
 * Builds a report of quote rows, filtered by customer, sales agent, quote date range, open or
 * closed state and closing code, plus per-customer counts of open rows and of closed rows split by
 * closing code result. CreateReport runs the query from _getQuery on a background task and wraps
 * each entity in a QuoteRowModel. It then computes the per-customer counts and uses the UI
 * dispatcher to show the list and refresh the export command. _getQuery combines the filter
 * expressions from _getWhereExpressions with eager-loaded paths and a descending date and
 * document-number order, and ExportExcel passes a freshly built query to an export window. The
 * combo-box dictionaries load on first read and stay cached.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QuoteRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
	public class QuoteRowsReportViewModel : BaseReportViewModel<QuoteRowModel, QuoteRow>
	{
		/// <summary>
		/// These three ids are read from app settings once per instance and compared with
		/// ClosingCode.ResultId. A closed row whose result matches none of them, or that has no
		/// closing code, is counted in no column.
		/// </summary>
		private int _positiveClosingCodeId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Positive");
		private int _negativeClosingCodeId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Negative");
		private int _neutralClosingCodeId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Neutral");

		#region Properties

		private CustomersSearchListViewModel _customersSearchListViewModel;
		/// <summary>
		/// Created on first read with the current Window; a value assigned later replaces it.
		/// </summary>
		public CustomersSearchListViewModel CustomersSearchListViewModel { get { if (this._customersSearchListViewModel == null) { this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window); } return this._customersSearchListViewModel; } set { this._customersSearchListViewModel = value; } }

		private Dictionary<int, string> _closingCodeComboItems;
		/// <summary>
		/// Loaded once on first read, keeping only non-deleted closing codes, keyed by Id with
		/// Description as the shown text.
		/// </summary>
		public Dictionary<int, string> ClosingCodeComboItems { get { if (this._closingCodeComboItems == null) { using (ClosingCodeModel closingCodeModel = new ClosingCodeModel()) { this._closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value); } } return this._closingCodeComboItems; } }

		private Dictionary<int, string> _quoteRowStatusComboItems;
		public Dictionary<int, string> QuoteRowStatusComboItems
		{
			get
			{
				if (this._quoteRowStatusComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Reads the items of the combo box described as
						// "PurchaseOrderRowsEditableListFilters". The chosen id is later compared
						// with PurchaseOrderRowFilterModel.OnlyOpen and OnlyClosed, so it must
						// come from that same set.
						var dbTypes = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string>() { "ComboBox" });

						this._quoteRowStatusComboItems = dbTypes.Select(x => new
						{
							Key = x.Id,
							Value = App.Resources.GetByKey(x.NameResourceKey)
						}).ToDictionary(x => x.Key, x => x.Value);
					}
				}

				return this._quoteRowStatusComboItems;
			}
		}

		private Dictionary<int, string> _salesAgentsComboItems;
		/// <summary>
		/// Shown text is "Code - Description", loaded once for non-deleted agents.
		/// </summary>
		public Dictionary<int, string> SalesAgentsComboItems { get { if (this._salesAgentsComboItems == null) { using (SalesAgentModel salesAgentsModel = new SalesAgentModel()) { this._salesAgentsComboItems = salesAgentsModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}"); } } return this._salesAgentsComboItems; } }

		private List<QuoteRowsDistinctedByCustomer> _quoteRowsDistinctedByCustomers;
		public List<QuoteRowsDistinctedByCustomer> QuoteRowsDistinctedByCustomers { get { if (this._quoteRowsDistinctedByCustomers == null) { this._quoteRowsDistinctedByCustomers = new List<QuoteRowsDistinctedByCustomer>(); } return this._quoteRowsDistinctedByCustomers; } set { this._quoteRowsDistinctedByCustomers = value; this.NotifyPropertyChanged("QuoteRowsDistinctedByCustomers"); } }

		private int? _customerId;
		public int? CustomerId { get { return this._customerId; } set { this._customerId = value; this.NotifyPropertyChanged("CustomerId"); } }

		private DateTime? _startDate;
		/// <summary>
		/// A start later than EndDate is stored as null rather than kept. For example, with EndDate
		/// on 10 March, setting 12 March leaves StartDate null.
		/// </summary>
		public DateTime? StartDate { get { return this._startDate; } set { if (this.EndDate == null || value <= this.EndDate) { this._startDate = value; } else { this._startDate = null; } this.NotifyPropertyChanged("StartDate"); } }

		private DateTime? _endDate;
		/// <summary>
		/// Mirrors StartDate: an end earlier than StartDate is stored as null.
		/// </summary>
		public DateTime? EndDate { get { return this._endDate; } set { if (this.StartDate == null || value >= this.StartDate) { this._endDate = value; } else { this._endDate = null; } this.NotifyPropertyChanged("EndDate"); } }

		private int? _closingCodeId;
		public int? ClosingCodeId { get { return this._closingCodeId; } set { this._closingCodeId = value; this.NotifyPropertyChanged("ClosingCodeId"); } }

		private int? _quoteRowStateId;
		public int? QuoteRowStateId { get { return this._quoteRowStateId; } set { this._quoteRowStateId = value; this.NotifyPropertyChanged("QuoteRowStateId"); } }

		private int? _salesAgentId;
		public int? SalesAgentId { get { return this._salesAgentId; } set { this._salesAgentId = value; this.NotifyPropertyChanged("SalesAgentId"); } }

		private DelegateCommand _createReportCommand;
		public DelegateCommand CreateReportCommand { get { if (_createReportCommand == null) { _createReportCommand = new DelegateCommand((param) => CreateReport(), (param) => CanCreateReport()); } return _createReportCommand; } }

		private ObservableCollection<QuoteRowModel> _quoteRowModels;
		public ObservableCollection<QuoteRowModel> QuoteRowModels { get { return this._quoteRowModels; } set { this._quoteRowModels = value; this.NotifyPropertyChanged("QuoteRowModels"); } }

		#endregion Properties

		public QuoteRowsReportViewModel() : base()
		{
		}

		#region Methods

		public override void CreateReport()
		{
			// Clears the previous result from view while the new one loads.
			this.DynamicList = null;
			Mouse.OverrideCursor = Cursors.Wait;

			this.StartReport();

			ObservableCollection<QuoteRowModel> quoteRowModels = new ObservableCollection<QuoteRowModel>();

			// Query and counting run off the UI thread, and cursor, message box and DynamicList
			// changes go through Application.Current.Dispatcher.Invoke. Rows are collected in a
			// local collection and assigned to QuoteRowModels only after the loop succeeds, so a
			// failure leaves QuoteRowModels as it was.
			Task.Run(() =>
			{
				try
				{
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					IQueryable<QuoteRow> query = this._getQuery(dbContext);

					// Enumerating executes the query while dbContext is open. Quote and
					// ClosingCode are among the includes, so the counting below, which runs after
					// disposal, reads navigations that are already loaded.
					foreach (QuoteRow entity in query)
					{
						QuoteRowModel model = new QuoteRowModel(entity);
						quoteRowModels.Add(model);
					}
				}
				}
				catch (Exception ex)
				{
					// On failure the report is stopped and the message shown; returning here skips
					// the per-customer counts and the new DynamicList.
					this.StopReport();

					Application.Current.Dispatcher.Invoke(() =>
					{
						Mouse.OverrideCursor = null;

						MessageBox.Show(ex.Message);
					});

					return;
				}

				this.QuoteRowModels = quoteRowModels;

				// The setter raises a change notification for the new empty list; the Adds below
				// go into that same List and raise none.
				this.QuoteRowsDistinctedByCustomers = new List<QuoteRowsDistinctedByCustomer>();


				// Each distinct customer costs four passes over all rows. For example, a customer
				// with 3 open rows, 2 closed positive rows and 1 closed row without a closing code
				// gets OpenRows 3 and PositiveClosingCodeRows 2, and the last row is counted
				// nowhere. The (int) cast relies on the CustomerId != null filter in
				// _getWhereExpressions.
				foreach (var customerId in quoteRowModels.Select(x => x.Entity.Quote.CustomerId).Distinct().ToList())
				{
					int openRows = quoteRowModels.Where(x => x.Entity.Quote.CustomerId == customerId && !x.Entity.IsClosed).Count();
					int positiveClosingCodeRows = quoteRowModels.Where(x => x.Entity.Quote.CustomerId == customerId && x.Entity.IsClosed && x.Entity.ClosingCodeId != null && x.Entity.ClosingCode.ResultId == this._positiveClosingCodeId).Count();
					int negativeClosingCodeRows = quoteRowModels.Where(x => x.Entity.Quote.CustomerId == customerId && x.Entity.IsClosed && x.Entity.ClosingCodeId != null && x.Entity.ClosingCode.ResultId == this._negativeClosingCodeId).Count();
					int neutralClosingCodeRows = quoteRowModels.Where(x => x.Entity.Quote.CustomerId == customerId && x.Entity.IsClosed && x.Entity.ClosingCodeId != null && x.Entity.ClosingCode.ResultId == this._neutralClosingCodeId).Count();

					QuoteRowsDistinctedByCustomer distinctedCustomer = new QuoteRowsDistinctedByCustomer();
					distinctedCustomer.CustomerId = (int)customerId;
					distinctedCustomer.OpenRows = openRows;
					distinctedCustomer.PositiveClosingCodeRows = positiveClosingCodeRows;
					distinctedCustomer.NegativeClosingCodeRows = negativeClosingCodeRows;
					distinctedCustomer.NeutralClosingCodeRows = neutralClosingCodeRows;

					this.QuoteRowsDistinctedByCustomers.Add(distinctedCustomer);
				}

				this.StopReport();

				Application.Current.Dispatcher.Invoke(() =>
				{
					this.DynamicList = new QuoteRowsReportDynamicList
					{
						// --- Utilizzo il DataContext in quanto ho un solo gruppo di record. ---
						DataContext = quoteRowModels
					};

					// Makes the export button re-evaluate CanExportExcel now that QuoteRowModels
					// is filled.
					ExportExcelCommand.RaiseCanExecuteChanged();
					Mouse.OverrideCursor = null;
				});
			});
		}

		public override bool CanExportExcel()
		{
			// Export is allowed only after a report with at least one row.
			return this.QuoteRowModels != null && this.QuoteRowModels.Count > 0;
		}

		/// <summary>
		/// Builds a new query from the current filter values, not from the rows already loaded.
		/// That query is tied to dbContext, which is disposed as soon as OpenWindowDialog returns.
		/// </summary>
		public async override void ExportExcel()
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				DynaExportWindow dynaExportWindow = new DynaExportWindow(new QuoteRowsReportExportViewModel(this._getQuery(dbContext)));
				WindowsManager.OpenWindowDialog(dynaExportWindow, this.Window, "EXPORT EXCEL");
			}
		}
		/// <summary>
		/// Two filters always apply: a row must not be deleted and its quote must have a customer.
		/// Each optional filter is added only when its value is set and nonzero. The lambdas
		/// capture this, so property values are read when the query runs, not when the list is
		/// built.
		/// </summary>
		private List<Expression<Func<QuoteRow, bool>>> _getWhereExpressions(ErpDatabaseContainer dbContext)
		{
			List<Expression<Func<QuoteRow, bool>>> whereExpressions = new List<Expression<Func<QuoteRow, bool>>>();
			whereExpressions.Add(x => !x.IsDeleted);
			whereExpressions.Add(x => x.Quote.CustomerId != null);

			// --- Cliente ---
			if (!MathExtensions.IsNullOrZero(this.CustomerId))
			{
				whereExpressions.Add(x => x.Quote.CustomerId == this.CustomerId);
			}

			// --- Agente ---
			if (!MathExtensions.IsNullOrZero(this.SalesAgentId))
			{
				// A row matches when the agent is either of the customer's two agent fields.
				whereExpressions.Add(x => x.Quote.Customer.SalesAgentId == this.SalesAgentId ||
										  x.Quote.Customer.SalesAgent2Id == this.SalesAgentId);
			}
			// --- Data inizio ---
			if (StartDate != null && (EndDate == null || StartDate <= EndDate))
			{
				// Both date bounds are inclusive; the extra checks repeat the StartDate and
				// EndDate setter rule.
				whereExpressions.Add(x => x.Quote.Date >= StartDate);
			}

			// --- Data fine ---
			if (EndDate != null && (StartDate == null || EndDate >= StartDate))
			{
				whereExpressions.Add(x => x.Quote.Date <= EndDate);
			}

			// --- Stato Riga ---
			if (!MathExtensions.IsNullOrZero(this.QuoteRowStateId))
			{
				// Any other nonzero state id adds no filter, so both open and closed rows are
				// returned.
				if (this.QuoteRowStateId == PurchaseOrderRowFilterModel.OnlyOpen)
				{
					whereExpressions.Add(x => !x.IsClosed);
				}
				else if (this.QuoteRowStateId == PurchaseOrderRowFilterModel.OnlyClosed)
				{
					whereExpressions.Add(x => x.IsClosed);
				}
			}

			// --- Codice chiusura ---
			if (!MathExtensions.IsNullOrZero(this.ClosingCodeId))
			{
				// Matches the exact closing code id, not its result.
				whereExpressions.Add(x => x.ClosingCodeId == this.ClosingCodeId);
			}

			return whereExpressions;
		}

		private IQueryable<QuoteRow> _getQuery(ErpDatabaseContainer dbContext)
		{
			List<Expression<Func<QuoteRow, bool>>> whereExpressions = this._getWhereExpressions(dbContext);

			// Eager-loads the navigations that QuoteRowModel and the per-customer counts read
			// after the context is gone.
			var includes = new List<string>() { "Quote", "Quote.PaymentMethod", "ClosingCode", "Estimate", "Estimate.Bom", "Estimate.Bom.BomDetail", "Estimate.EstimateDetails" };

			IQueryable<QuoteRow> query = dbContext.QuoteRows;

			foreach (string include in includes)
			{
				query = query.Include(include);
			}

			foreach (var whereExpression in whereExpressions)
			{
				query = query.Where(whereExpression);
			}

			// Newest quotes first, with ties broken by the higher document number.
			query = query.OrderByDescending(x => x.Quote.Date).ThenByDescending(x => x.Quote.DocumentNumber);
			return query;
		}

		#endregion Methods
	}

	/// <summary>
	/// Holds the counts for one customer. Customer is fetched with its own context on first read
	/// and cached. It is null when the customer is missing or deleted, and a null result is queried
	/// again on every read.
	/// </summary>
	public class QuoteRowsDistinctedByCustomer
	{
		private Customer _customer;
		public Customer Customer { get { if (this._customer == null) { using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { _customer = dbContext.Customers.Where(x => x.Id == CustomerId && !x.IsDeleted).FirstOrDefault(); } } return this._customer; } }

		private int _customerId;
		public int CustomerId { get { return this._customerId; } set {; this._customerId = value; } }

		public int OpenRows { get; set; }
		public int PositiveClosingCodeRows { get; set; }
		public int NegativeClosingCodeRows { get; set; }
		public int NeutralClosingCodeRows { get; set; }
	}
}
