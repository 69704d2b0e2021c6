/*
 * Charts how the quantity sold in the last LastDaysNumber days splits across customers as a pie.
 * There are at most NumberOfResults named slices, and the rest is pooled into an "others" slice.
 * PopulateData loads all qualifying sales order rows in one query, sums quantity per customer into
 * TotalValues, and orders customers by quantity. It also looks up the first row's measure unit
 * through SetMeasureUnit, which opens its own context. Slices are built on the UI thread and
 * handed to PieChart.Series in one assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using ERP.Core.Models;
using System.Data.Entity;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class BoxesPieWidgetViewModel : PieWidgetViewModel
    {
        private int _lastDaysNumber;
        private double _totalValues;
        private MeasureUnit _measureUnit;

        public override int NumberOfResults
        {
            get { return _numberOfResults; }
            set
            {
                _numberOfResults = value;
                NotifyPropertyChanged("NumberOfResults");
            }
        }

        /// <summary>
        /// Upper bound on named slices; it defaults to 15.
        /// </summary>
        int _numberOfResults = 15;

        public int LastDaysNumber
        {
            get
            {
                // A stored 0 reads as 7, so a week is the default and 0 cannot be kept.
                if (_lastDaysNumber == 0)
                {
                    _lastDaysNumber = 7;
                }
                return _lastDaysNumber;
            }
            set
            {
                _lastDaysNumber = value;
                NotifyPropertyChanged("LastDaysNumber");
            }
        }

        public virtual DateTime[] LastDays
        {
            get
            {
                // Index 0 is today. The last entry, LastDaysNumber - 1 days back, is the query's
                // lower bound.
                return Enumerable.Range(0, LastDaysNumber).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
            }
        }

        public double TotalValues
        {
            get
            {
                return _totalValues;
            }

            set
            {
                _totalValues = value;
                NotifyPropertyChanged("TotalValues");
            }
        }

        public MeasureUnit MeasureUnit
        {
            get
            {
                return _measureUnit;
            }

            set
            {
                _measureUnit = value;
                NotifyPropertyChanged("MeasureUnit");
            }
        }

        public BoxesPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {
        }

        public BoxesPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, System.Windows.Controls.UserControl userControl) : base(editableListViewModel, model, userControl)
        {
        }

        public async Task AddToTotal(double value) => TotalValues += value;
        
        /// <summary>
        /// MeasureUnit becomes null when no undeleted unit has this id; an id of 0 is passed when
        /// there are no rows.
        /// </summary>
        public async Task SetMeasureUnit(int measureUnitId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                MeasureUnit = dbContext.MeasureUnits.Where(x => x.Id == measureUnitId && !x.IsDeleted).FirstOrDefault();
            }
        }

        public override async void PopulateData()
        {
            try
            {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                // The total is cleared first so a reload does not add to the previous total.
                TotalValues = 0;
                SeriesCollection _seriesCollection = new SeriesCollection();
                DateTime dayLimit = LastDays.Last();
                Dictionary<Customer, double> localSeries = new Dictionary<Customer, double>();

                // Takes rows dated on or after the oldest shown day, excluding deleted rows and
                // customers flagged to be ignored in statistics. With 7 days this covers today and
                // the six days before it.
                List<SalesOrderRow> salesOrderRows = (from x in dbContext.SalesOrderRows.Include("Order").Include("Order.Customer")
                                                      where DbFunctions.TruncateTime(x.Order.Date) >= dayLimit 
                                                      && !x.IsDeleted
                                                      && !x.Order.Customer.ShouldIgnoreOnStatistics
                                                      select x).ToList();
                List<Customer> orderCustomers = (from x in salesOrderRows select x.Order.Customer).Distinct().ToList();

                await SetMeasureUnit(salesOrderRows.FirstOrDefault()?.MeasureUnitId ?? 0);
                
                foreach (var customer in orderCustomers)
                {
                    // Sums by CustomerId over the rows already in memory, so no further query runs
                    // per customer.
                    double value = (double)(from x in salesOrderRows where x.Order.CustomerId == customer.Id select x.Quantity).Sum();
                    localSeries.Add(customer, value);
                    await AddToTotal(value);
                }

                // Largest customers come first, so the slice cap keeps the biggest ones and
                // smaller customers fall into others.
                localSeries = localSeries.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                double others = 0;
                // This equals the sum just added to TotalValues, and it is the base for each
                // customer's share.
                double fullTotal = localSeries.Sum(x => x.Value);
                
                foreach (KeyValuePair<Customer, double> serie in localSeries)
                {
                    // A customer gets its own slice only if its share is strictly above
                    // MinimumRequirment percent and fewer than NumberOfResults slices exist. With
                    // a total of 1000 and the default 5, a customer at 60 (6%) gets a slice, while
                    // 50 (5%) and 40 (4%) go to others. If every sum is 0, the share is NaN, the
                    // test fails, and nothing is added.
                    if ((serie.Value*100 / fullTotal) > MinimumRequirment && _seriesCollection.Count() < NumberOfResults)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate
                        {
                            _seriesCollection.Add(new PieSeries()
                            {
                                ScalesYAt = 0,
                                Title = serie.Key.Name1,
                                Values = new ChartValues<ObservableValue>
                                {
                                    new ObservableValue(serie.Value)
                                },
                                DataLabels = true,
                                LabelPoint = point => String.Format("{0:#,#}", point.Y)
                            });
                        });
                    }
                    else
                    {
                        others += serie.Value;
                    }
                }
                // Skipped when nothing was pooled, including when there are no rows, so no empty
                // others slice appears.
                if (others != 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {
                        _seriesCollection.Add(new PieSeries()
                        {
                            ScalesYAt = 0,
                            Title = App.Resources.GetByKey("Entities.Widget.Properties.Others.Label"),
                            Values = new ChartValues<ObservableValue>
                            {
                                new ObservableValue(others)
                            },
                            DataLabels = true,
                            LabelPoint = point => String.Format("{0:#,#}", point.Y)
                        });
                    });
                }
                
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    // Assigning Series on the UI thread swaps in all slices at once.
                    PieChart.Series = _seriesCollection;
                });
            }
            }
            catch (Exception)
            {
                // A failed load leaves the chart as it was instead of ending the process.
            }
        }
    }
}
