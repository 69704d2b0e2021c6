/*
 * Builds shipped-quantity statistics for one product from its delivered, non-deleted transaction
 * rows, filtered by the kind of user in the current session. Outbound rows count as positive
 * quantities and inbound rows as negative ones, so each total is the net amount shipped. Setting
 * ProductId drops the cached rows and rebuilds the yearly and recent-month totals. Selecting a
 * month fills the week totals, and selecting a week fills the day totals. Each rebuild of a level
 * clears the levels below it, so a drill-down never shows weeks or days left over from an earlier
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Database;
using ERP.Domain.Extensions;

namespace ERP.Core.ViewModels.BomShippedRecap
{
	public class BomShippedRecapViewModel : Base.BaseViewModel
	{
		private int _productId;
		private List<YearStatistic>? _yearsStatistics;
		private List<MonthStatistic>? _last12MonthsStatistics;
		private List<WeekStatistic>? _weekStatistics;
		private List<DayStatistic>? _dayStatistics;
		private List<ParsedProductTransactionRow>? _productTransactionRows;
		private MonthStatistic? _selectedMonth;
		private WeekStatistic? _selectedWeek;
		private Interfaces.DelegateCommand? _openStockCommand;
		/// <summary>
		/// Runs a database query on every read, and First throws when no product has this id.
		/// </summary>
		public Product Product => DbContext.Products.Where(x => x.Id == ProductId)
												   .Include(x => x.ProductGroup)
												   .First();

		public int ProductId
		{
			get => _productId;
			set
			{
				_productId = value;
				// Clearing the cache before BuildStatistics makes ProductTransactionRows reload
				// for the new product instead of returning the previous product's rows.
				_productTransactionRows = null;
				BuildStatistics();
				NotifyPropertyChanged(nameof(ProductId));
				NotifyPropertyChanged(nameof(Product));
			}
		}

		/// <summary>
		/// IsMonthSelected and IsWeekSelected are computed from the lists, so the list setters
		/// raise change notifications for them as well.
		/// </summary>
		public List<YearStatistic>? YearsStatistics
		{
			get => _yearsStatistics;
			set
			{
				_yearsStatistics = value;
				NotifyPropertyChanged(nameof(IsMonthSelected));
				NotifyPropertyChanged(nameof(IsWeekSelected));
				NotifyPropertyChanged(nameof(YearsStatistics));
			}
		}

		public List<MonthStatistic>? Last12MonthsStatistics
		{
			get => _last12MonthsStatistics;
			set
			{
				_last12MonthsStatistics = value;
				NotifyPropertyChanged(nameof(IsMonthSelected));
				NotifyPropertyChanged(nameof(IsWeekSelected));
				NotifyPropertyChanged(nameof(Last12MonthsStatistics));
			}
		}

		public List<WeekStatistic>? WeekStatistics
		{
			get => _weekStatistics;
			set
			{
				_weekStatistics = value;
				NotifyPropertyChanged(nameof(IsMonthSelected));
				NotifyPropertyChanged(nameof(IsWeekSelected));
				NotifyPropertyChanged(nameof(WeekStatistics));
			}
		}

		public List<DayStatistic>? DayStatistics
		{
			get => _dayStatistics;
			set
			{
				_dayStatistics = value;
				NotifyPropertyChanged(nameof(IsWeekSelected));
				NotifyPropertyChanged(nameof(DayStatistics));
			}
		}

		public List<ParsedProductTransactionRow> ProductTransactionRows
		{
			get
			{
				if (_productTransactionRows == null)
				{
					// Loaded on first read and cached. Setting ProductId clears this
					// cache.
					_productTransactionRows = _getQueryResults();
				}

				return _productTransactionRows!;
			}
			// Replacing the rows does not rebuild any statistics; only setting ProductId or
			// calling BuildStatistics does that.
			set
			{
				_productTransactionRows = value;
				NotifyPropertyChanged(nameof(ProductTransactionRows));
			}
		}

		/// <summary>
		/// Setting null leaves the current week list unchanged, because FilterByMonth ignores null.
		/// </summary>
		public MonthStatistic? SelectedMonth
		{
			get => _selectedMonth;
			set
			{
				_selectedMonth = value;
				FilterByMonth(_selectedMonth);
				NotifyPropertyChanged(nameof(SelectedMonth));
			}
		}

		public WeekStatistic? SelectedWeek
		{
			get => _selectedWeek;
			set
			{
				_selectedWeek = value;
				FilterByWeek(_selectedWeek);
				NotifyPropertyChanged(nameof(SelectedWeek));
			}
		}

		/// <summary>
		/// A month always has days, so once a month is selected the week list is non-empty and this
		/// becomes true until a rebuild clears the list.
		/// </summary>
		public bool IsMonthSelected => WeekStatistics is not null && WeekStatistics.Any();

		public bool IsWeekSelected => DayStatistics is not null && DayStatistics.Any();

		public Interfaces.DelegateCommand OpenStockCommand
		{
			get
			{
				if (_openStockCommand == null)
				{
					// Created once on first read. The command parameter is ignored.
					_openStockCommand = new Interfaces.DelegateCommand((_) =>
					{
						OpenStock();
					});
				}

				return _openStockCommand;
			}
		}

		public BomShippedRecapViewModel(int id, bool isBom) : base(true)
		{
			// When isBom is true, id is a BOM id and the product is taken from that BOM; First
			// throws when no BOM matches.
			if (isBom)
			{
				ProductId = DbContext.Boms.Where(x => x.Id == id).First().ProductId;
				return;
			}

			ProductId = id;
		}

		public void BuildStatistics()
		{
			YearsStatistics = _getYearsStatistics(ProductTransactionRows);
			Last12MonthsStatistics = _getLast12MonthsStatistics(ProductTransactionRows);
		}

		private List<ParsedProductTransactionRow> _getQueryResults()
		{

			var user = Domain.Components.SessionHandler.GetUserType();

			// Users of any type not matched below see every row.
			System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>> filterUser = (x => true);

			if (user == null)
			{
				// With no session user, every row is filtered out and all statistics are zero.
				filterUser = (x => false);
			}
			else if (user is SalesAgent agent)
			{
				filterUser = (x => x.ProductTransaction.SalesAgentId == agent.Id || x.ProductTransaction.SalesAgent2Id == agent.Id);
			}
			else if(user is Commercial commercial)
			{
				filterUser = (x => x.ProductTransaction.Customer.CommercialId == commercial.Id || x.ProductTransaction.Customer.Commercial2Id == commercial.Id || x.ProductTransaction.Customer.Commercial3Id == commercial.Id);
			}
			else if (user is Customer customer)
			{
				filterUser = (x => x.ProductTransaction.CustomerId == customer.Id);
			}

			// ToList loads the rows, so the projection into the struct runs in memory. Outbound
			// rows keep their quantity and are dated by DocumentDate.
			var outboundRows = DbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == Core.Models.DynaTransactionTypeModel.OutboundTreatmentId && x.ProductId == ProductId && x.DeliveryId != null && x.IsDeleted == false)
															   .Where(filterUser)
															   .Include(x => x.ProductTransaction)
															   .ToList()
															   .Select(x => new ParsedProductTransactionRow(x.MainQuantity, x.ProductTransaction.DocumentDate));

			// Inbound quantities are negated and dated by IssueDate when it is set, otherwise by
			// DocumentDate. For example, 20 outbound and 5 inbound in one year give a yearly total
			// of 15.
			var inboundRows = DbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == Core.Models.DynaTransactionTypeModel.InboundTreatmentId && x.ProductId == ProductId && x.DeliveryId != null && x.IsDeleted == false)
															  .Where(filterUser)
															  .Include(x => x.ProductTransaction)
															  .ToList()
															  .Select(x => new ParsedProductTransactionRow(x.MainQuantity * -1, x.ProductTransaction.IssueDate.HasValue ? x.ProductTransaction.IssueDate.Value : x.ProductTransaction.DocumentDate));

			return outboundRows.Concat(inboundRows)
							   .ToList();
		}

		/// <summary>
		/// Clears the week, day and month lists before grouping, so a rebuild does not show stale
		/// lower levels.
		/// </summary>
		private List<YearStatistic> _getYearsStatistics(List<ParsedProductTransactionRow> productTransactionRows)
		{
			var statistics = new List<YearStatistic>();

			WeekStatistics = null;
			DayStatistics = null;
			Last12MonthsStatistics = null;

			foreach (var group in productTransactionRows.GroupBy(x => x.DocumentDate.Year))
			{
				statistics.Add(new YearStatistic(group.Key, group.Select(x => x.MainQuantity).DefaultIfEmpty(0M).Sum()));
			}

			// Even when every row falls in earlier years, the current year is still listed with a
			// total of 0, and it sorts to the top.
			if (!statistics.Any() || !statistics.Any(x => x.Year == DateTime.Today.Year))
			{
				statistics.Add(new YearStatistic(DateTime.Today.Year, 0M));
			}

			return statistics.OrderByDescending(x => x.Year)
							 .ToList();
		}

		private List<MonthStatistic> _getLast12MonthsStatistics(List<ParsedProductTransactionRow> productTransactionRows)
		{
			// Starts at the first day of the month fourteen months back. Older rows are left out
			// of the monthly groups.
			var minDate = DateTime.Today.AddMonths(-14);
			minDate = new DateTime(minDate.Year, minDate.Month, 1);

			WeekStatistics = null;
			DayStatistics = null;
			var statistics = new List<MonthStatistic>();

			foreach (var group in productTransactionRows.Where(x => x.DocumentDate >= minDate).GroupBy(x => new { x.DocumentDate.Month, x.DocumentDate.Year }))
			{
				statistics.Add(new MonthStatistic(new DateTime(group.Key.Year, group.Key.Month, 1), group.Select(x => x.MainQuantity).DefaultIfEmpty(0M).Sum()));
			}

			// Covers the current month and the 13 months before it. Any of these months without
			// rows gets an entry with a total of 0, so the list has no gaps.
			foreach (var dateTime in Enumerable.Range(0, 14).Select(i => DateTime.Today.AddMonths(-i)).ToList())
			{
				if (statistics.Any(x => x.Month.Month == dateTime.Month && x.Month.Year == dateTime.Year))
				{
					continue;
				}

				statistics.Add(new MonthStatistic(new DateTime(dateTime.Year, dateTime.Month, 1), 0M));
			}

			return statistics.OrderByDescending(x => x.Month.Year).ThenByDescending(x => x.Month.Month).ToList();

		}

		/// <summary>
		/// Groups the days of the month by the week start that GetStartOfWeek returns. Each group
		/// key is that start, and GetEndOfWeek gives the matching end.
		/// </summary>
		private void _getWeeksStatistics(DateTime month)
		{
			DayStatistics = null;
			var weeksStatistics = new List<WeekStatistic>();

			var weeks = Enumerable.Range(1, DateTime.DaysInMonth(month.Year, month.Month))
							   .Select(n => new DateTime(month.Year, month.Month, n))
							   .GroupBy(item => item.GetStartOfWeek(true))
							   .Distinct();
			foreach (var week in weeks)
			{
				var weekEnd = week.Key.GetEndOfWeek(true);
				// Totals the rows of the selected month whose day number lies between the day
				// numbers of the week's start and end.
				var items = ProductTransactionRows.Where(x => x.DocumentDate.Month == month.Month && x.DocumentDate.Year == month.Year && x.DocumentDate.Day >= week.Key.Day && x.DocumentDate.Day <= weekEnd.Day);
				var totalQty = items.Sum(x => x.MainQuantity);

				// The list holds exactly two dates, start then end. _getDailyStatistics reads them
				// back by index.
				weeksStatistics.Add(new WeekStatistic(totalQty, new List<DateTime> { week.Key, weekEnd }));
			}
			WeekStatistics = weeksStatistics;
		}

		private void _getDailyStatistics(List<DateTime> startdayofweek)
		{
			var items = new List<DayStatistic>();
			foreach (var day in startdayofweek[0].Range(startdayofweek[1]))
			{
				// Each label is the weekday name and two-digit day, formatted with the current
				// culture and then capitalized. A row counts only when its DocumentDate equals the
				// day value exactly.
				items.Add(new DayStatistic(day.ToString("dddd dd").Capitalize(), ProductTransactionRows.Where(x => x.DocumentDate == day).Sum(x => x.MainQuantity)));
			}

			DayStatistics = items;
		}

		public void OpenStock()
		{
			// Opens a database container on the selected connection string for the duration of the
			// call, and disposes it afterwards.
			using (new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				ProductStocksViewListViewModel.OpenViewWindow(ProductId, null, null);
			}
		}

		public void FilterByMonth(MonthStatistic? month)
		{
			if (month != null)
			{
				_getWeeksStatistics(month.Value.Month);
			}
		}

		/// <summary>
		/// A null week is ignored, so the day list keeps its previous content.
		/// </summary>
		public void FilterByWeek(WeekStatistic? startdayofweek)
		{
			if(startdayofweek != null)
			{
				_getDailyStatistics(startdayofweek.Value.SelectedMonth);
			}
		}
	}


	/// <summary>
	/// MainQuantity is signed: positive for outbound rows and negative for inbound rows.
	/// </summary>
	public struct ParsedProductTransactionRow
	{
		public decimal MainQuantity { get; set; }
		public DateTime DocumentDate { get; set;}

		public ParsedProductTransactionRow(decimal mainQuantity, DateTime documentDate)
		{
			MainQuantity = mainQuantity;
			DocumentDate = documentDate;
		}
	}

	public struct YearStatistic
	{
		public int Year { get; set; }
		public decimal ShippedQuantity { get; set; }

		public YearStatistic(int year, decimal shippedQuantity)
		{
			Year = year;
			ShippedQuantity = shippedQuantity;
		}
	}

	public struct MonthStatistic
	{
		public DateTime Month { get; set; }
		public decimal ShippedQuantity { get; set; }

		public MonthStatistic(DateTime month, decimal shippedQuantity)
		{
			Month = month;
			ShippedQuantity = shippedQuantity;
		}
	}

	/// <summary>
	/// SelectedMonth holds the week's start and end dates, not a month.
	/// </summary>
	public struct WeekStatistic
	{
		public List<DateTime> SelectedMonth { get; set; }
		public decimal ShippedQuantity { get; set; }

		public WeekStatistic(decimal shippedQuantity, List<DateTime>  selectedMonth)
		{
			ShippedQuantity = shippedQuantity;
			SelectedMonth = selectedMonth;
		}
	}

	public struct DayStatistic
	{
		public string Day { get; set; }
		public decimal ShippedQuantity { get; set; }

		public DayStatistic(string day, decimal shippedQuantity)
		{
			Day = day;
			ShippedQuantity = shippedQuantity;
		}
	}
}
