/*
 * Builds a daily sales column chart covering the last N days, where N is read from the model's
 * NumberOfResults. When the model changes N, the handler resets the running total, clears the
 * cached labels and reloads the data on a worker thread. PopulateData queries sales order rows one
 * day at a time, oldest first. For each day it adds the total amount, the two order-type subtotals
 * and the VA amount to four value lists, then builds the chart series on the UI dispatcher. Labels
 * and values therefore line up by index, oldest day on the left.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using Infralution.Localization.Wpf;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class SalesOrdersColumnWidgetViewModel : ColumnWidgetViewModel
    {
        private int _numberOfResults;
        private string[] _labels;
        private ComboBoxItemsListViewModel _comboBoxViewModel;
        private double _totalValues;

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
        /// Index 0 is today at midnight and each later index is one day earlier; with
        /// NumberOfResults 3 on day D this yields [D, D-1, D-2].
        /// </summary>
        public virtual DateTime[] LastDays => Enumerable.Range(0, NumberOfResults).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();

        public override string[] Labels
        {
            get
            {
                // The labels are cached until something assigns Labels, and the model-change
                // handler sets them to null so this rebuilds with the new count.
                if (_labels == null)
                {
                    _labels = new string[NumberOfResults];
                    for (int i = 0; i < NumberOfResults; i++)
                    {
                        // Reads LastDays backwards so the labels run oldest first; with 3 days,
                        // i=0 takes LastDays[2] (D-2) and i=2 takes LastDays[0] (D), in "dd/MM"
                        // form.
                        _labels[i] = LastDays[NumberOfResults - (i + 1)].ToString("dd/MM");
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
                    // Created on first access with the "LastDays" and "Name" arguments and reused
                    // afterwards.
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
        /// Nothing in the body awaits, so the returned task is already complete and callers that
        /// await it continue straight away.
        /// </summary>
        public async Task AddToTotal(double value)
        {
            TotalValues += value;
        }

        public SalesOrdersColumnWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {

            // Ties data reloading to edits of the underlying model.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Compares the model's property name, which matches this class's NumberOfResults by
            // name.
            if (e.PropertyName == nameof(NumberOfResults))
            {
                // Resets the total before the reload, because PopulateData only ever adds to it.
                TotalValues = 0;
                // PopulateData's only awaits are on tasks that are already complete, so it runs to
                // its end before IsLoading is cleared here.
                Task.Run(() =>
                {
                    IsLoading = true;
                    PopulateData();
                    IsLoading = false;
                });

                Labels = null;

                NotifyPropertyChanged(nameof(NumberOfResults));
            }
        }

        public override async void PopulateData()
        {
            try
            {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, Order and Customer are available only through the Include
                // calls in the query below.
                dbContext.Configuration.LazyLoadingEnabled = false;
                var _seriesCollection = new SeriesCollection();

                var salesOrdersChartValues = new ChartValues<double>();
                var salesOrdersVAChartValues = new ChartValues<double>();
                var foldingCartonValues = new ChartValues<double>();
                var sheetValues = new ChartValues<double>();

                // Both type ids are looked up once per load by their literal names and then used
                // to split every day's rows.
                int FoldingCartonId = dbContext.ComboBoxItems.Where(x => x.Name.Equals("Astucci")).FirstOrDefault().Id;
                int SheetsId = dbContext.ComboBoxItems.Where(x => x.Name.Equals("Fogli") && x.NameResourceKey.Equals("ComboBoxes.OrderTypes.Items.Sheets")).FirstOrDefault().Id;
                // Walking the days oldest first keeps each value list in the same order as Labels.
                foreach (DateTime day in LastDays.Reverse())
                {
                    // TruncateTime compares only the date part of the order date in SQL. The rows
                    // are materialized with ToList before they are wrapped in SalesOrderRowModel.
                    var salesOrdersRows = dbContext.SalesOrderRows.Include($"{nameof(SalesOrderRow.Order)}").Include($"{nameof(SalesOrderRow.Order)}.{nameof(Database.Order.Customer)}")
                        .Where(x => EntityFunctions.TruncateTime(x.Order.Date) == day.Date
                        && !x.IsDeleted &&
                        !x.Order.Customer.ShouldIgnoreOnStatistics).ToList().Select(x => new Core.Models.SalesOrderRowModel(x)).ToList();

                    var salesOrdersAmount = salesOrdersRows.Sum(x => x.Amount);
                    // These two subsets hold only rows whose order type matches one of the
                    // looked-up ids, so rows of other types are counted in the overall amount
                    // only.
                    var foldingCartonsRows = salesOrdersRows.Where(x => x.OrderModel.Entity.TypeId == FoldingCartonId);
                    var foldingCartonsAmount = foldingCartonsRows.Sum(x => x.Amount);

                    var sheetsRows = salesOrdersRows.Where(x => x.OrderModel.Entity.TypeId == SheetsId);
                    var sheetsAmount = sheetsRows.Sum(x => x.Amount);

                    var salesOrdersAmountVA = salesOrdersRows.Sum(x => x.AmountVA);

                    var val = decimal.ToDouble(salesOrdersAmount);
                    var sVal = decimal.ToDouble(sheetsAmount);
                    var fVal = decimal.ToDouble(foldingCartonsAmount);
                    var vaVal = decimal.ToDouble(salesOrdersAmountVA);
                    // Negative VA totals are plotted as 0; the running total below uses the
                    // overall amount, not the VA amount.
                    vaVal = vaVal < 0 ? 0 : vaVal;
                    salesOrdersChartValues.Add(val);
                    foldingCartonValues.Add(fVal);
                    sheetValues.Add(sVal);
                    salesOrdersVAChartValues.Add(vaVal);
                    await AddToTotal(val);
                }

                // The series objects are created on the UI thread because this method runs on a
                // thread-pool thread. Invoke is synchronous, so _seriesCollection is filled before
                // it is assigned below.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    var seriesCollection = new SeriesCollection();
                    seriesCollection.Add(
                    new ColumnSeries
                    {
                        ScalesYAt = 0,
                        Title = App.Resources.GetByKey("Entities.Widget.Properties.SalesOrders.Label", null, CultureManager.UICulture),
                        Values = salesOrdersChartValues,
                        DataLabels = true,
                        LabelPoint = point => string.Format("{0:#,#}", point.Y)
                    });

                    // The two stacked series share axis 0 with the overall column series and hide
                    // their data labels.
                    seriesCollection.Add(
                       new StackedColumnSeries
                       {
                           ScalesYAt = 0,
                           ScalesXAt = 0,
                           Title = App.Resources.GetByKey("ComboBoxes.OrderTypes.Items.Boxes", null, CultureManager.UICulture),
                           Values = foldingCartonValues,
                           DataLabels = false,
                           LabelPoint = point => string.Format("{0:#,#}", point.Y)
                       });

                    seriesCollection.Add(
                       new StackedColumnSeries
                       {
                           ScalesYAt = 0,
                           ScalesXAt = 0,
                           Title = App.Resources.GetByKey("ComboBoxes.OrderTypes.Items.Sheets", null, CultureManager.UICulture),
                           Values = sheetValues,
                           DataLabels = false,
                           LabelPoint = point => string.Format("{0:#,#}", point.Y)
                       });

                    seriesCollection.Add(
                      new LineSeries
                      {
                          ScalesYAt = 0,
                          Title = App.Resources.GetByKey("Entities.Widget.Properties.AmountVA.Label", null, CultureManager.UICulture),
                          Values = salesOrdersVAChartValues,
                          DataLabels = false,
                          LabelPoint = point => string.Format("{0:#,#}", point.Y),
                      });

                    _seriesCollection = seriesCollection;
                });
                // The whole chart is swapped in a single assignment, after all the days have been
                // computed.
                SeriesCollection = _seriesCollection;
            }
            }
            catch (Exception)
            {
                // Any failure in the query or the chart building ends the load and clears the busy
                // flag, leaving the previous series in place.
                IsLoading = false;
            }
        }
    }

}
