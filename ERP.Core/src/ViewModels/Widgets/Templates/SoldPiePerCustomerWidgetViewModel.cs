/*
 * Charts invoiced sales of recent days per customer as a pie, folding small customers into an
 * others slice. A change of the model's NumberOfResults reruns PopulateData on a pool thread, and
 * that same value is the day count behind LastDaysNumber and LastDays. PopulateData sums the rows
 * per customer into a dictionary and TotalValues, builds the slices on the UI dispatcher and
 * assigns them to PieChart.Series only at the end.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using Infralution.Localization.Wpf;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ComboBoxItem = ERP.Database.ComboBoxItem;

namespace ERP.Core.ViewModels.Widgets.Templates
{
	/// <summary>
	/// Pie of the active-invoice sales of the last days per customer, the smallest shares grouped
	/// as others: the sales counterpart of the purchases per supplier.
	/// </summary>
	public class SoldPiePerCustomerWidgetViewModel : PieWidgetViewModel
	{
		/// <summary>
		/// Caps the named slices; once that many exist, every further customer falls into others.
		/// </summary>
		private int _numberOfResults = 15;
		public override int NumberOfResults
		{
			get => _numberOfResults;
			set
			{
				_numberOfResults = value;
				NotifyPropertyChanged(nameof(NumberOfResults));
			}
		}
		private int _lastDaysNumber;
		public int LastDaysNumber
		{
			// The day count is read from the model's NumberOfResults, the property whose change
			// reloads the chart.
			get => Model.NumberOfResults;
			set
			{
				_lastDaysNumber = value;
				NotifyPropertyChanged(nameof(LastDaysNumber));
			}
		}
		/// <summary>
		/// Index 0 is today and the last entry is the oldest day. For example, 7 gives today back
		/// to six days ago. A count of 0 gives an empty array, and LastDays.Last() in PopulateData
		/// then throws, which PopulateData catches, leaving the chart as it was.
		/// </summary>
		public virtual DateTime[] LastDays => Enumerable.Range(0, LastDaysNumber).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
		private double _totalValues;
		public double TotalValues
		{
			get => _totalValues;
			set
			{
				_totalValues = value;
				NotifyPropertyChanged(nameof(TotalValues));
			}
		}
		/// <summary>
		/// Has no await, so its task is already complete and the caller continues at once on the
		/// same thread.
		/// </summary>
		public async Task AddToTotal(double value)
		{
			TotalValues += value;
		}
		public SoldPiePerCustomerWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
		{
			Model.PropertyChanged += OnModelPropertyChanged;
		}
		public SoldPiePerCustomerWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model, userControl)
		{
			Model.PropertyChanged += OnModelPropertyChanged;
		}
		private void onComboBoxViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{

		}
		private ComboBoxItemsListViewModel _comboBoxViewModel;
		public override ComboBoxItemsListViewModel ComboBoxViewModel
		{
			get
			{
				if (_comboBoxViewModel == null)
					_comboBoxViewModel = new ComboBoxItemsListViewModel(nameof(LastDays), nameof(ComboBoxItem.Name));
				return _comboBoxViewModel;
			}
			set
			{
				_comboBoxViewModel = value;
				NotifyPropertyChanged(nameof(ComboBoxViewModel));
			}
		}
		private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Matches the model's property of this name. PopulateData never truly awaits, so it
			// finishes on the pool thread before IsLoading is reset.
			if (e.PropertyName == nameof(NumberOfResults))
			{
				Task.Run(() =>
				{
					IsLoading = true;
					PopulateData();
					IsLoading = false;
				});

				NotifyPropertyChanged(nameof(NumberOfResults));
			}

		}
		public override async void PopulateData()
		{
			try
			{
			using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
			{
				// Only included navigations are filled; the customer read below comes from its
				// Include.
				dbContext.Configuration.LazyLoadingEnabled = false;
				// Reset so a reload does not add to the last total.
				TotalValues = 0;
				var invoicingValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");

				SeriesCollection _seriesCollection = new SeriesCollection();

				// Oldest day kept: with 7 days and today the 10th, rows from the 4th on count, as
				// the date is compared without its time.
				var dayLimit = LastDays.Last();
				var localSeries = new Dictionary<Customer, double>();

				var productTransactionRowModels = dbContext.ProductTransactionRows
					.Include(nameof(ProductTransactionRow.ProductTransaction))
					.Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransaction.TransactionType))
					.Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransaction.Customer))
					.Where(x =>
						DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) >= dayLimit &&
						x.IsDeleted == false &&
						x.ProductTransaction.CustomerId != null &&
						x.ProductTransaction.TransactionType.InvoicingId == invoicingValue)
					.ToList().Select(x => new ProductTransactionRowModel(x)).ToList();

				// Distinct works on entity instances. One context returns a single instance per
				// customer, so each customer appears once.
				var uniqueCustomers = productTransactionRowModels.Select(x => x.Entity.ProductTransaction.Customer).Distinct().ToList();
				foreach (var customer in uniqueCustomers)
				{
					var sumResult = productTransactionRowModels.Where(x => x.Entity.ProductTransaction.CustomerId == customer.Id).Sum(x => x.Amount);
					var sum = decimal.ToDouble(sumResult);
					localSeries.Add(customer, sum);

					await AddToTotal(sum);
				}

				// Customers below the minimum share are grouped into one slice.
				localSeries = localSeries.OrderByDescending(x => x.Value).ToDictionary(x=>x.Key,x=>x.Value);
				var others = 0d;
				var totalValue = localSeries.Sum(x => x.Value);
				foreach (var keyValuePair in localSeries)
				{
					// Sorted descending, so the largest customers take slices first. With sums
					// 600, 300, 80 and 20, a minimum of 5 and a cap of 2, the shares are 60, 30, 8
					// and 2: two slices are made, then 80 goes to others by the cap and 20 by the
					// share, so others is 100. All-zero sums give NaN shares, which fail the test.
					if (((keyValuePair.Value * 100) / totalValue) > MinimumRequirment && _seriesCollection.Count() < NumberOfResults)
					{
						// WPF series are built on the UI thread; Invoke waits until that is done.
						Application.Current.Dispatcher.Invoke(() =>
						{
							_seriesCollection.Add(new PieSeries
							{
								ScalesYAt = 0,
								Title = keyValuePair.Key.Name1,
								Values = new ChartValues<ObservableValue>
								{
									new ObservableValue(keyValuePair.Value)
								},
								DataLabels = true,
								LabelPoint = point => $"{point.Y:#,#}",
							});
						});

					}
					else
					{
						others += keyValuePair.Value;
					}
				}
				// Zero when all customers got slices or all sums were 0, so no empty slice is
				// added.
				if (others != 0)
				{
					Application.Current.Dispatcher.Invoke(() =>
					{
						_seriesCollection.Add(new PieSeries
						{
							ScalesYAt = 0,
							Title = App.Resources.GetByKey("Entities.Widget.Properties.Others.Label", culture: CultureManager.UICulture),
							Values = new ChartValues<ObservableValue>
							{
								new ObservableValue(others)
							},
							DataLabels = true,
							LabelPoint = point => $"{point.Y:#,#}",
						});
					});
				}

				// Assigned last, so an earlier exception leaves the old series; no rows give an
				// empty collection that clears the chart.
				Application.Current.Dispatcher.Invoke(() =>
				{
					PieChart.Series = _seriesCollection;
				});
			}
			}
			catch (Exception)
			{
				// Any failure only resets the loading flag.
				IsLoading = false;
			}
		}

	}
}
