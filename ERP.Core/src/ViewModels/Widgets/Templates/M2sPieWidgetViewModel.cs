/*
 * Builds a pie chart of per-customer totals over a recent window of days, where each row counts as
 * its quantity times a per-product factor from BomModel.GetM2UnitFromProduct. PopulateData loads
 * the qualifying sales order rows in one query and sums them per customer. It sets MeasureUnit
 * from the first row through SetMeasureUnit and builds TotalValues through AddToTotal. It then
 * sorts customers by sum, gives the large ones their own slices up to NumberOfResults, and folds
 * the rest into one "others" slice. Finally it assigns the series to PieChart on the UI thread,
 * and LastDaysNumber sets how far back the window reaches.
 */
using ERP.Core.Common;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class M2sPieWidgetViewModel : PieWidgetViewModel
    {
        /// <summary>
        /// The default cap of 15 own slices is held here, behind the override of NumberOfResults.
        /// </summary>
        private int _numberOfResults = 15;

        public override int NumberOfResults
        {
            get { return _numberOfResults; }
            set
            {
                _numberOfResults = value;
                NotifyPropertyChanged("NumberOfResults");
            }
        }

        private int _lastDaysNumber;

        public int LastDaysNumber
        {
            get
            {
                // A stored 0 is replaced by 7 and kept, so the window is never empty; a negative
                // value would make Enumerable.Range in LastDays throw.
                if (this._lastDaysNumber == 0)
                {
                    this._lastDaysNumber = 7;
                }
                return this._lastDaysNumber;
            }
            set
            {
                _lastDaysNumber = value;
                NotifyPropertyChanged("LastDaysNumber");
            }
        }

        /// <summary>
        /// Dates run from today backwards, newest first. With 7, index 0 is today and the last
        /// entry is six days ago, which PopulateData uses as its lower bound. The array is rebuilt
        /// on every read.
        /// </summary>
        public virtual DateTime[] LastDays => Enumerable.Range(0, this.LastDaysNumber)
            .Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();

        public M2sPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
            : base(editableListViewModel, model, null)
        {

        }

        public M2sPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl)
            : base(editableListViewModel, model, userControl)
        {

        }

        private double _totalValues;
        public double TotalValues
        {
            get { return _totalValues; }
            set
            {
                _totalValues = value;
                NotifyPropertyChanged("TotalValues");
            }
        }

        private MeasureUnit _measureUnit = null;

        public MeasureUnit MeasureUnit
        {
            get { return _measureUnit; }
            set
            {
                _measureUnit = value;
                NotifyPropertyChanged("MeasureUnit");
            }
        }

        public override async void PopulateData()
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                // The reset is needed because AddToTotal adds onto the current value; after the
                // loop TotalValues equals the sum over all customers.
                TotalValues = 0;
                var _seriesCollection = new SeriesCollection();

                var dayLimit = this.LastDays.Last();
                var localSeries = new Dictionary<Customer, double>();

                // TruncateTime drops the time of the order date, so an order at any hour of the
                // boundary day counts. Deleted rows, deleted orders and customers flagged
                // ShouldIgnoreOnStatistics are left out, and the Includes load the navigation data
                // needed while lazy loading is off.
                var salesOrderRows = dbContext.SalesOrderRows
                    .Include("Order")
                    .Include("Order.Customer")
                    .Include("Product")
                    .Include("Product.Boms")
                    .Include("Product.Boms.BomDetail")
                    .Where(x => DbFunctions.TruncateTime(x.Order.Date) >= dayLimit && !x.Order.Customer.ShouldIgnoreOnStatistics && x.IsDeleted == false && x.Order.IsDeleted == false)
                    .ToList();

                // All rows come from one context, so each customer is a single tracked instance
                // and Distinct by reference yields one entry per customer.
                var orderCustomers = salesOrderRows.Select(x => x.Order.Customer).Distinct().ToList();

                // The measure unit comes from the first row only. With no rows, id 0 is looked up,
                // and MeasureUnit becomes null unless a unit with that id exists.
                await this.SetMeasureUnit(salesOrderRows.FirstOrDefault()?.MeasureUnitId ?? 0);

                foreach (var customer in orderCustomers)
                {
                    double sumOfSquareMeters = 0;
                    // Example: rows of 10 and 4 units with factors 2.5 and 1 give 10*2.5 + 4*1 =
                    // 29. The multiplication is in decimal, and only each row's result is turned
                    // into double.
                    foreach (SalesOrderRow row in salesOrderRows.Where(x => x.Order.CustomerId == customer.Id))
                    {
                        decimal quantity = 0;
                        decimal m2Unit = 0;
                        decimal totalSquareMeters = 0;

                        quantity = row.Quantity;
                        m2Unit = BomModel.GetM2UnitFromProduct(row.ProductId);
                        totalSquareMeters = quantity * m2Unit;
                        double sumOfMeters = decimal.ToDouble(totalSquareMeters);
                        sumOfSquareMeters += sumOfMeters;
                    }
                    // Customers are distinct here, so Add never meets a duplicate key.
                    localSeries.Add(customer, sumOfSquareMeters);
                    await AddToTotal(sumOfSquareMeters);
                }

                //order by customers with largest number of m2
                localSeries = localSeries.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                double others = 0;
                // sumOfValues is the denominator of each share. With no customers the loop does
                // nothing and an empty collection is assigned to the chart.
                var sumOfValues = localSeries.Sum(x => x.Value);
                foreach (var serie in localSeries)
                {
                    // A customer gets its own slice only if its share in percent exceeds
                    // MinimumRequirment and fewer than NumberOfResults slices exist. Example:
                    // values 60, 30 and 10 with a threshold of 15 give slices for 60 and 30, while
                    // 10 goes to others. Once the cap is reached, every later customer goes to
                    // others, so the sort decides which customers are named.
                    if ((serie.Value * 100 / sumOfValues > MinimumRequirment) && _seriesCollection.Count() < NumberOfResults)
                    {
                        // PieSeries is a WPF object, so it is created on the UI thread; Invoke
                        // blocks until the delegate has run.
                        App.Current.Dispatcher.Invoke(delegate
                        {
                            _seriesCollection.Add(new PieSeries
                            {
                                ScalesYAt = 0,
                                Title = serie.Key.Name1,
                                Values = new ChartValues<ObservableValue> { new ObservableValue(serie.Value) },
                                DataLabels = true,
                                LabelPoint = delegate (ChartPoint point) {
                                    // "#,#" rounds to a whole number with group separators, so
                                    // 12345.6 shows as 12,346. A value of 0 shows as an empty
                                    // label.
                                    return string.Format("{0:#,#}", point.Y);
                                }
                            });
                        });
                    }
                    else
                    {
                        others += serie.Value;
                    }
                }
                // The others slice comes after all named slices and is added only when something
                // was folded into it.
                if (others != 0)
                {
                    App.Current.Dispatcher.Invoke(delegate
                    {
                        _seriesCollection.Add(new PieSeries
                        {
                            ScalesYAt = 0,
                            Title = App.Resources.GetByKey("Entities.Widget.Properties.Others.Label"),
                            Values = new ChartValues<ObservableValue> { new ObservableValue(others) },
                            DataLabels = true,
                            LabelPoint = delegate (ChartPoint point) {
                                return string.Format("{0:#,#}", point.Y);
                            }
                        });
                    });
                }

                App.Current.Dispatcher.Invoke(delegate
                {
                    // The chart's Series is replaced as a whole, once, after every slice is built.
                    this.PieChart.Series = _seriesCollection;
                });
            }
        }

        /// <summary>
        /// Each call adds onto TotalValues and raises a change notification through the setter.
        /// </summary>
        public async Task AddToTotal(double value)
        {
            this.TotalValues += value;
        }

        /// <summary>
        /// Opens its own context and sets the matching non-deleted unit, or null when none matches.
        /// </summary>
        public async Task SetMeasureUnit(int measureUnitId)
        {
            using (var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                this.MeasureUnit = databaseContext.MeasureUnits.Where(x => x.Id == measureUnitId && !x.IsDeleted)
                    .FirstOrDefault();
            }
        }
    }
}
