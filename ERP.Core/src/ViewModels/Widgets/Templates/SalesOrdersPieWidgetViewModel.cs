/*
 * Builds a pie chart of sales amounts per customer over a window of recent days, where the window
 * length is taken from the model's NumberOfResults. This class's own NumberOfResults caps the
 * number of customer slices instead. On a model change, the data is reloaded on a worker thread.
 * PopulateData loads every matching order row since the oldest day in the window, sums the amounts
 * per customer and sorts the customers by value. It gives a slice to each customer above the
 * minimum share until the cap is reached, and merges the rest into one "others" slice before
 * setting PieChart.Series on the UI dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Models;
using LiveCharts;
using LiveCharts.Wpf;
using ERP.Database;
using ERP.Domain;
using Infralution.Localization.Wpf;
using LiveCharts.Defaults;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class SalesOrdersPieWidgetViewModel : PieWidgetViewModel
    {
        /// <summary>
        /// Starts at 15 and counts only the per-customer slices; the "others" slice is added on top
        /// of this.
        /// </summary>
        private int _numberOfResults = 15;
        private int _lastDaysNumber;
        private double _totalValues;
        private ComboBoxItemsListViewModel _comboBoxViewModel;

        public override int NumberOfResults
        {
            get => _numberOfResults;
            set
            {
                _numberOfResults = value;
                NotifyPropertyChanged(nameof(NumberOfResults));
            }
        }
        public int LastDaysNumber
        {
            // The day window comes from the model, not from _lastDaysNumber.
            get => Model.NumberOfResults;
            set
            {
                _lastDaysNumber = value;
                NotifyPropertyChanged(nameof(LastDaysNumber));
            }
        }
        /// <summary>
        /// Index 0 is today and the last index is the oldest day; with 7 days on day D the last
        /// entry is D-6.
        /// </summary>
        public virtual DateTime[] LastDays => Enumerable.Range(0, LastDaysNumber).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();

        public double TotalValues
        {
            get => _totalValues;
            set
            {
                _totalValues = value;
                NotifyPropertyChanged(nameof(TotalValues));
            }
        }

        public async Task AddToTotal(double value)
        {
            TotalValues += value;
        }
        public SalesOrdersPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {
            // Both constructors subscribe, so a reload happens whenever the model's
            // NumberOfResults changes.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        public SalesOrdersPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model, userControl)
        {
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        public override ComboBoxItemsListViewModel ComboBoxViewModel
        {
            get
            {
                if (_comboBoxViewModel == null)
                {
                    _comboBoxViewModel = new ComboBoxItemsListViewModel("LastDays", "Name");
                }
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
            // Unlike the column widget, the total is reset inside PopulateData, so this handler
            // only starts the reload and raises the notification.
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
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;

                TotalValues = 0;

                var _seriesCollection = new SeriesCollection();
                // Last() is the oldest day, so a single query with >= covers the whole window
                // including today.
                var dayLimit = LastDays.Last();

                var localSeries = new Dictionary<Customer, double>();
                var salesOrderRowModels = dbContext.SalesOrderRows.
                    Include(nameof(SalesOrderRow.Order)).Include($"{nameof(SalesOrderRow.Order)}.{nameof(Database.Order.Customer)}")
                    .Where(x => EntityFunctions.TruncateTime(x.Order.Date) >= dayLimit &&
                    !x.Order.Customer.ShouldIgnoreOnStatistics &&
                    x.IsDeleted == false).ToList().Select(x => new Core.Models.SalesOrderRowModel(x)).ToList();

                // Each customer is taken from the rows loaded in this one context and then used as
                // a dictionary key, so its rows are summed once.
                var customers = salesOrderRowModels.Select(x => x.Entity.Order.Customer).Distinct().ToList();
                foreach (var customer in customers)
                {
                    var customerValue = salesOrderRowModels.Where(x => x.Entity.Order.CustomerId == customer.Id).Sum(x => x.Amount);
                    var value = decimal.ToDouble(customerValue);
                    localSeries.Add(customer, value);
                    // Accumulates the total of all customers, including those later merged into
                    // "others".
                    await AddToTotal(value);
                }

                // The dictionary is rebuilt in descending value order so that the largest
                // customers claim the limited slices first.
                localSeries = localSeries.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                double others = 0;
                var sum = localSeries.Sum(x => x.Value);

                foreach (var keyValuePair in localSeries)
                {
                    // The share is a percentage of the total. If MinimumRequirment were 15 and the
                    // totals were 60, 30 and 10, the first two would get slices (60% and 30%) and
                    // 10 would go to "others". The series count also stops new slices once
                    // NumberOfResults are present.
                    if (keyValuePair.Value * 100 / sum > MinimumRequirment && _seriesCollection.Count() < NumberOfResults)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate
                        {
                            _seriesCollection.Add(
                            new PieSeries
                            {
                                ScalesYAt = 0,
                                Title = keyValuePair.Key.Name1,
                                Values = new ChartValues<ObservableValue>
                                {
                                    new ObservableValue(keyValuePair.Value)
                                },
                                DataLabels = true,
                                LabelPoint = point => string.Format("{0:#,#}", point.Y)
                            });
                        });
                    }
                    else
                    {
                        // Collects both the customers under the share threshold and those past the
                        // slice cap.
                        others += keyValuePair.Value;
                    }
                }

                // The "others" slice appears only when at least one customer was merged into it.
                if (others != 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {
                        _seriesCollection.Add(
                    new PieSeries
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.Others.Label", null, CultureManager.UICulture),
                        Values = new ChartValues<ObservableValue>
                        {
                            new ObservableValue(others)
                        },
                        DataLabels = true,
                        LabelPoint = point => string.Format("{0:#,#}", point.Y)
                    });
                    });
                }

                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    // The series are assigned on the dispatcher as well, since they were built as
                    // UI objects.
                    PieChart.Series = _seriesCollection;
                });
            }
            }
            catch (Exception)
            {
                // A failed query, for example with an empty day window where Last() throws, only
                // clears the busy flag and leaves the chart unchanged.
                IsLoading = false;
            }
        }
    }
}
