/*
 * Draws a chart of sales order amounts per day over a window sized by the model's NumberOfResults.
 * It shows a column for the daily total, one stacked column series per product category and a line
 * for the AmountVA totals. LastDays and Labels derive the window and its axis text from the
 * current date. PopulateData opens its own database context, queries sales order rows day by day,
 * builds the LiveCharts series on the UI dispatcher and accumulates the nominal total into
 * TotalValues. A change of NumberOfResults on the model resets the total, clears the labels and
 * reruns PopulateData on a worker thread.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Helpers;
using ERP.Domain;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class SalesOrdersColumnPerProductCategoryWidgetViewModel : Base.ColumnWidgetViewModel
    {
        private int _numberOfResults;
        private string[] _labels;
        private ComboBoxItemsListViewModel _comboBoxViewModel;
        private double _totalValues;

        /// <summary>
        /// The getter reads Model.NumberOfResults, so LastDays, Labels and PopulateData size their
        /// work from the model's value.
        /// </summary>
        public override int NumberOfResults
        {
            get => Model.NumberOfResults;
            set
            {
                _numberOfResults = value;
                NotifyPropertyChanged(nameof(NumberOfResults));
            }
        }

        /// <summary>
        /// Dates run from today backwards: with NumberOfResults 5 this yields today down to four
        /// days ago, and with 0 an empty array.
        /// </summary>
        public virtual System.DateTime[] LastDays => Enumerable.Range(0, NumberOfResults).Select(i => System.DateTime.Now.Date.AddDays(-i)).ToArray();

        public override string[] Labels
        {
            get
            {
                // Labels are built once and cached; assigning null forces a rebuild from the
                // current NumberOfResults on the next read.
                if (_labels == null)
                {
                    _labels = new string[NumberOfResults];

                    int p = 0;
                    // Walking LastDays backwards puts the labels oldest first to match the series
                    // values: with 3 results the labels are two days ago, yesterday, today.
                    for (int i = NumberOfResults - 1; i >= 0; i--)
                    {
                        _labels[p] = LastDays[i].ToString("dd/MM");
                        p++;
                    }
                }
                return _labels;
            }
            set
            {
                _labels = value;
                NotifyPropertyChanged(nameof(Labels));
            }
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

        public override bool IsLabelListVisible => true;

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
        /// The method contains no await, so the returned task is already complete and an awaiting
        /// caller continues synchronously; each call raises the TotalValues change notification.
        /// </summary>
        public async Task AddToTotal(double value)
        {
            TotalValues += value;            
        }

        public override async void PopulateData()
        {
            // A private context is opened for this load and disposed when it ends.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, navigations such as Product, Order and Customer are
                // filled only through the Include calls below.
                dbContext.Configuration.LazyLoadingEnabled = false;

                SeriesCollection _seriesCollection = new SeriesCollection();
                ChartValues<double> salesOrdersChartValues = new ChartValues<double>();
                ChartValues<double> salesOrdersVAChartValues = new ChartValues<double>();
                Dictionary<string, ChartValues<double>> productCategories = new Dictionary<string, ChartValues<double>>();

                // LastDays is newest first, so Last() is the oldest date and First() is today;
                // TruncateTime makes the comparison by calendar day.
                var firstDate = LastDays.Last();
                var lastDate = LastDays.First();
                // These rows serve only to find which product categories had sales in the window;
                // rows marked deleted and customers flagged ShouldIgnoreOnStatistics are excluded.
                var items = dbContext.SalesOrderRows.Include(x => x.Product).Include(x => x.Order).Where(x => EntityFunctions.TruncateTime(x.Order.Date) >= EntityFunctions.TruncateTime(firstDate) && EntityFunctions.TruncateTime(x.Order.Date) <= EntityFunctions.TruncateTime(lastDate) && !x.IsDeleted && !(x.Order.Customer.ShouldIgnoreOnStatistics)).AsNoTracking().OrderBy(x => x.Order.Date).ToList().Select(x => new SalesOrderRowModel(x)).ToList();


                // Rows whose product has no category feed no stacked series, but they still count
                // in the per-day totals below.
                var productCategoryIds = items.Where(x => x.Entity.Product.ProductCategoryId.HasValue).Select(x => x.Entity.Product.ProductCategoryId.GetValueOrDefault()).Distinct().ToList();
                foreach (var productCategoryId in productCategoryIds)
                {
                    var chartValues = new ChartValues<double>();
                    // Reversing gives oldest to newest, the same order as Labels, so each category
                    // holds one value per day, zero on days without rows. One query runs for each
                    // category on each day.
                    foreach (var day in LastDays.Reverse())
                    {
                        var rows = dbContext.SalesOrderRows.Include(x => x.Product).Include(x => x.Order).Where(x => EntityFunctions.TruncateTime(x.Order.Date) == day.Date && x.Product.ProductCategoryId == productCategoryId && !x.IsDeleted && !(x.Order.Customer.ShouldIgnoreOnStatistics)).AsNoTracking().ToList().Select(x => new SalesOrderRowModel(x)).ToList();
                        var amount = rows.Sum(x => x.Amount);
                        chartValues.Add(Convert.ToDouble(amount));
                    }
                    // The category description is the dictionary key and the series title. When two
                    // categories share a description, the category id is appended to keep keys distinct.
                    var description = dbContext.ProductCategories.Where(x => x.Id == productCategoryId).First().Description;
                    if (productCategories.ContainsKey(description))
                    {
                        description = description + " (" + productCategoryId + ")";
                    }
                    productCategories.Add(description, chartValues);
                }

                // A second pass over the days builds the total and AmountVA values in the same
                // oldest-first order.
                foreach (var day in LastDays.Reverse())
                {
                    var rows = dbContext.SalesOrderRows.Include(x => x.Order).Include(x => x.Order.Customer).Where(x => EntityFunctions.TruncateTime(x.Order.Date) == day.Date && !x.IsDeleted && !(x.Order.Customer.ShouldIgnoreOnStatistics)).ToList().Select(x => new SalesOrderRowModel(x)).ToList();
                    decimal? nominalAmount = rows.Sum(x => x.Amount);
                    decimal? amountVA = rows.Sum(x => x.AmountVA);

                    // A null sum becomes zero before the conversion to double.
                    double totalNominalAmount = decimal.ToDouble(nominalAmount.GetValueOrDefault());
                    double totalAmountVA = decimal.ToDouble(amountVA.GetValueOrDefault());

                    // A negative AmountVA total for a day is charted as zero.
                    totalAmountVA = totalAmountVA < 0 ? 0 : totalAmountVA;

                    salesOrdersChartValues.Add(totalNominalAmount);
                    salesOrdersVAChartValues.Add(totalAmountVA);

                    // TotalValues keeps growing across loads, so it must be reset to zero before a
                    // reload, as OnModelPropertyChanged does.
                    await AddToTotal(totalNominalAmount);
                }

                // The series are created and filled through the application dispatcher, since
                // PopulateData may run on a worker thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Series order is the total column first, then one stacked column per category
                    // in insertion order, then the AmountVA line. The format "#,#" groups
                    // thousands and renders zero as an empty label.
                    _seriesCollection.Add(new ColumnSeries
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.SalesOrders.Label"),
                        Values = salesOrdersChartValues,
                        DataLabels = true,
                        LabelPoint = point => string.Format("{0:#,#}", point.Y)
                    });

                    foreach (var item in productCategories)
                    {
                        _seriesCollection.Add(new StackedColumnSeries
                        {
                            ScalesYAt = 0,
                            ScalesXAt = 0,
                            Title = item.Key,
                            Values = item.Value,
                            DataLabels = false,
                            LabelPoint = point => string.Format("{0:#,#}", point.Y)
                        });
                    }

                    _seriesCollection.Add(new LineSeries
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.AmountVA.Label"),
                        Values = salesOrdersVAChartValues,
                        DataLabels = false,
                        LabelPoint = point => string.Format("{0:#,#}", point.Y)
                    });
                });
                // The collection is published only after all series have been added to it.
                SeriesCollection = _seriesCollection;
            }
        }

        public SalesOrdersColumnPerProductCategoryWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
            // Subscribing to the model lets a change of its NumberOfResults reload the chart.
            Model.PropertyChanged += new PropertyChangedEventHandler(OnModelPropertyChanged);
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's property name is compared with the name of this class's property of the
            // same name.
            if (e.PropertyName == nameof(NumberOfResults))
            {
                // The total is cleared first because AddToTotal only accumulates.
                TotalValues = 0;
                // Because AddToTotal completes synchronously, PopulateData runs to its end before
                // returning, so IsLoading stays true for the whole load.
                Task.Run(() =>
                {
                    IsLoading = true;
                    PopulateData();
                    IsLoading = false;
                });
                // Labels are cleared at once, without waiting for the load, so they rebuild from
                // the new NumberOfResults on the next read; the notification then refreshes
                // NumberOfResults bindings.
                Labels = null;
                NotifyPropertyChanged(nameof(NumberOfResults));
            }
        }
    }
}
