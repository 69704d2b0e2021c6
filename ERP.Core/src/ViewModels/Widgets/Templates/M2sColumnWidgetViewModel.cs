/*
 * Charts the square metres sold on each of the last NumberOfResults days as one column series,
 * oldest day first, and keeps a running TotalValues. For each day, PopulateData loads that day's
 * sales order rows with their products' Boms. It multiplies each row's quantity by the per-unit m2
 * figure from BomModel.GetM2UnitFromProduct and adds the results together. The series is built on
 * the UI thread and published through SeriesCollection. Labels come from the same LastDays array,
 * so they line up with the columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain;
using LiveCharts;
using LiveCharts.Wpf;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class M2sColumnWidgetViewModel : ColumnWidgetViewModel
    {
        private int _numberOfResults;
        private string[] _labels;
        private ComboBoxItemsListViewModel _comboBoxViewModel;
        private double _totalValues;

        public override int NumberOfResults
        {
            get
            {
                // A stored 0 reads as 7, so the chart covers a week until a count is set.
                if (_numberOfResults == 0)
                {
                    _numberOfResults = 7; // fallback to 7
                }
                return _numberOfResults;
            }
            set
            {
                _numberOfResults = value;
                NotifyPropertyChanged("NumberOfResults");
            }
        }
        public virtual DateTime[] LastDays
        {
            get
            {
                // Index 0 is today and each later index is one day earlier.
                return Enumerable.Range(0, NumberOfResults).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
            }
        }
        public override string[] Labels
        {
            get
            {
                // The labels are built once and cached until the property is set to null. With 7
                // days, label 0 is six days ago and label 6 is today, which matches the
                // oldest-first columns.
                if (_labels == null)
                {
                    _labels = new string[NumberOfResults];
                    for (int i = 0; i < NumberOfResults; i++)
                    {
                        _labels[i] = LastDays[NumberOfResults - (i + 1)].ToString("dd/MM");
                    }
                }

                return _labels;
            }

            set
            {
                _labels = value;
                NotifyPropertyChanged("Labels");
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
                NotifyPropertyChanged("ComboBoxViewModel");
            }
        }
        public override bool IsLabelListVisible => true;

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

        public M2sColumnWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
        }

        public async Task AddToTotal(double value) => TotalValues += value;

        public override async void PopulateData()
        {
            // Reset before the loop because each day's value is added on top through AddToTotal.
            TotalValues = 0;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;

                SeriesCollection _seriesCollection = new SeriesCollection();
                ChartValues<double> m2sChartValues = new ChartValues<double>();

                // Oldest day first, so each value matches the label at the same index.
                foreach (var day in LastDays.Reverse())
                {
                    double m2sValue = 0;
                    // Keeps undeleted rows on this calendar day for customers not flagged to be
                    // ignored in statistics, and only where the product has at least one undeleted
                    // Bom. Rows whose products have no such Bom add nothing.
                    List<SalesOrderRow> orderRows = (from x in dbContext.SalesOrderRows.Include("Order").Include("Order.Customer").Include("Product").Include("Product.Boms").Include("Product.Boms.BomDetail")
                                     where DbFunctions.TruncateTime(x.Order.Date) == day.Date 
                                     && !x.Order.Customer.ShouldIgnoreOnStatistics
                                     && x.IsDeleted == false
                                     && x.Product.Boms.Any(y => y.IsDeleted == false)
                                                     select x).ToList();
                    foreach (var product in orderRows)
                    {
                        decimal quantity = 0;
                        decimal m2UnitPerItem = 0;

                        quantity = product.Quantity;
                        // For example, a row of 10 units whose product gives 2.5 per unit adds 25
                        // to the day.
                        m2UnitPerItem = BomModel.GetM2UnitFromProduct(product.ProductId);
                        
                        decimal m2PerProduct = quantity * m2UnitPerItem;
                        double m2ValueConvert = (double)m2PerProduct;
                        m2sValue += m2ValueConvert;
                    }
                    m2sChartValues.Add(m2sValue);
                    // There is no await inside, so this completes at once and the loop does not
                    // yield.
                    await AddToTotal(m2sValue);
                }

                // The series is created on the UI thread through a blocking Invoke. Its labels
                // show up to two decimals with separators, and a day of 0 gets an empty label
                // because "#" prints nothing for zero.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    _seriesCollection.Add(new ColumnSeries()
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.M2.Label"),
                        Values = m2sChartValues,
                        DataLabels = true,
                        LabelPoint = point => String.Format("{0:#,#.##}", point.Y)
                    });
                });

                SeriesCollection = _seriesCollection;
            }
        }
    }
}
