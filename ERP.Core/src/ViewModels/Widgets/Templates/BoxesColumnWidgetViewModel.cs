/*
 * Charts the total quantity on sales order rows for each of the last NumberOfResults days as one
 * column series, oldest day first, and keeps a running TotalValues. The day count is read from the
 * model. When the model reports a change to that count, the total is cleared, a new load starts on
 * a worker thread, and the cached labels are dropped so they are rebuilt. PopulateData queries
 * once per day and then builds the series on the UI thread.
 */
using System;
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
    public class BoxesColumnWidgetViewModel : ColumnWidgetViewModel
    {
        private int _numberOfResults;
        private string[] _labels;
        private ComboBoxItemsListViewModel _comboBoxViewModel;
        private double _totalValues;

        public override int NumberOfResults 
        {
            get
            {
                // The day count follows the model row, so a change made there is seen on the next
                // read.
                return Model.NumberOfResults;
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
                // Index 0 is today and each later index is one day earlier, so with 7 results the
                // array runs from today back to six days ago.
                return Enumerable.Range(0, NumberOfResults).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
            }
        }
        public override string[] Labels 
        {
            get
            {
                // The labels are built once and cached until the property is set to null. Label i
                // takes LastDays[count - 1 - i], so with 7 days label 0 is six days ago and label
                // 6 is today, which matches the oldest-first columns.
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

        public BoxesColumnWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
            // The base constructor has already started the first load; this subscription handles
            // later changes to the day count.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NumberOfResults")
            {
                // PopulateData here adds to the total without clearing it, so the total must be
                // reset before the reload or the days would be counted twice.
                TotalValues = 0;
                Task.Run(() =>
                {
                    IsLoading = true;
                    PopulateData();
                    IsLoading = false;
                });
                // Clearing the cache makes the next read of Labels rebuild them for the new day
                // count.
                Labels = null;
                NotifyPropertyChanged("NumberOfResults");
            }
        }

        /// <summary>
        /// There is no await inside, so this finishes synchronously and PopulateData continues
        /// without yielding.
        /// </summary>
        public async Task AddToTotal(double value) => TotalValues += value;

        public override async void PopulateData()
        {
            try
            {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                
                SeriesCollection _seriesCollection = new SeriesCollection();

                ChartValues<double> boxesChartValues = new ChartValues<double>();

                // Walking the days in reverse goes from the oldest day to today, so each value
                // lines up with the label at the same index.
                foreach (var day in LastDays.Reverse())
                {
                    // Matches rows whose order date falls on this calendar day, skipping deleted
                    // rows and customers flagged to be ignored in statistics. The rows are loaded
                    // and then summed in memory, so a day with no rows adds 0.
                    decimal? quantity = (from x in dbContext.SalesOrderRows.Include("Order").Include("Order.Customer")
                                         where DbFunctions.TruncateTime(x.Order.Date) == day.Date
                                         && !x.IsDeleted
                                         && !x.Order.Customer.ShouldIgnoreOnStatistics
                                         select x)
                                     .ToList()
                                     .Sum(x => x.Quantity);
                    double quantityConvert = (double)quantity;
                    boxesChartValues.Add(quantityConvert);
                    await AddToTotal(quantityConvert);
                }
                
                // The series is created on the UI thread that owns the chart's WPF objects, and
                // Invoke blocks this worker until it is done.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    _seriesCollection.Add(new ColumnSeries()
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.Cases.Label"),
                        Values = boxesChartValues,
                        DataLabels = true,
                        LabelPoint = point => String.Format("{0:#,#}", point.Y)
                    });
                });

                SeriesCollection = _seriesCollection;
            }
            }
            catch (Exception)
            {
                // A failed load leaves the chart as it was instead of ending the process.
            }
        }
    }
}
