/*
 * Builds a pie chart of paper-roll quantities per paper type from the SQL of a dynamic report
 * template. PopulateData takes the selected template of a PaperRollsInventoryReportViewModel,
 * turns it into a query and runs it as raw SQL mapped onto PaperRollsPieWidgetItem rows. It sums
 * quantity per type, divides by 1000 and adds each result to TotalValues. The slicing matches the
 * other pie widgets: sort descending, give large shares their own slices up to NumberOfResults,
 * fold the rest into "others", and set the series on the UI thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaReports;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class PaperRollsPieWidgetViewModel : PieWidgetViewModel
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

        public PaperRollsPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
           : base(editableListViewModel, model, null)
        {

        }

        public PaperRollsPieWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl)
            : base(editableListViewModel, model, userControl)
        {

        }

        private decimal _totalValues;
        public decimal TotalValues
        {
            get { return _totalValues; }
            set
            {
                _totalValues = value;
                NotifyPropertyChanged("TotalValues");
            }
        }

        public override void PopulateData()
        {
            using (var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                databaseContext.Configuration.LazyLoadingEnabled = false;
            
                // The reset comes before the early returns. So with no template or no query,
                // TotalValues is 0 while PieChart keeps its previous series.
                TotalValues = 0;
                var _seriesCollection = new SeriesCollection();
                var localSeries = new Dictionary<string, decimal>();
                // The report view model is built with a fixed argument, and its SelectedTemplate
                // decides whether anything is drawn.
                var inventoryViewModel = new PaperRollsInventoryReportViewModel("BB20");

                if (inventoryViewModel.SelectedTemplate == null)
                {
                    return;
                }

                // GetCustomQuery works on the SQL that DynaReportsManager produces from the
                // template.
                string query = inventoryViewModel.GetCustomQuery(DynaReportsManager.GetQueryFromTemplate(inventoryViewModel.SelectedTemplate));

                if (string.IsNullOrEmpty(query))
                {
                    return;
                }

                // Database.SqlQuery maps result columns by name onto PaperRollsPieWidgetItem
                // properties, so the query must return PaperTypeId, PaperTypeCode and Quantity
                // columns.
                var data = databaseContext.Database.SqlQuery<PaperRollsPieWidgetItem>(query).ToList();

                // Rows are grouped by id but keyed in the dictionary by the first row's code, so
                // two ids sharing one code would make Add throw. Example: quantities 1200 and 1300
                // for one type sum to 2500, stored as 2.5.
                foreach (var group in data.GroupBy(x => x.PaperTypeId))
                {
                    decimal totallQuantity = group.Select(x => x.Quantity).DefaultIfEmpty().Sum();
                    localSeries.Add(group.First().PaperTypeCode, totallQuantity / 1000);
                    AddToTotal(totallQuantity / 1000);
                }

                //order by paper types with largest quantity
                localSeries = localSeries.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                decimal others = 0;
                // With no rows the loop below does nothing, and an empty collection is assigned to
                // the chart.
                var sumOfValues = localSeries.Sum(x => x.Value);
                foreach (var serie in localSeries)
                {
                    // The comparison runs in decimal, with MinimumRequirment cast to match.
                    // Example: a value of 2.5 out of a total of 10 is a 25 percent share, and it
                    // also needs a free slot under NumberOfResults.
                    if ((serie.Value * 100 / sumOfValues > (decimal)MinimumRequirment) && _seriesCollection.Count() < NumberOfResults)
                    {
                        App.Current.Dispatcher.Invoke(delegate
                        {
                            _seriesCollection.Add(new PieSeries
                            {
                                ScalesYAt = 0,
                                Title = serie.Key,
                                Values = new ChartValues<ObservableValue> { new ObservableValue((double)serie.Value) },
                                DataLabels = true,
                                LabelPoint = delegate (ChartPoint point)
                                {
                                    // "#,#" rounds to a whole number, so a type at 0.4 after the
                                    // division shows an empty label.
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
                // The others slice is added last and only when something was folded into it.
                if (others != 0)
                {
                    App.Current.Dispatcher.Invoke(delegate
                    {
                        _seriesCollection.Add(new PieSeries
                        {
                            ScalesYAt = 0,
                            Title = App.Resources.GetByKey("Entities.Widget.Properties.Others.Label"),
                            Values = new ChartValues<ObservableValue> { new ObservableValue((double)others) },
                            DataLabels = true,
                            LabelPoint = delegate (ChartPoint point)
                            {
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
        public void AddToTotal(decimal value)
        {
            this.TotalValues += value;
        }
    }

    /// <summary>
    /// Each instance holds one row of the report query result, and its property names must match
    /// the query's column names for SqlQuery to fill them.
    /// </summary>
    public class PaperRollsPieWidgetItem
    {
        public int PaperTypeId { get; set; }
        public string PaperTypeCode { get; set; }
        public decimal Quantity { get; set; }
    }
}
