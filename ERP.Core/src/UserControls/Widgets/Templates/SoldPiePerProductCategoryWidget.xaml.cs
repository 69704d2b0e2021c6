/*
 * Pie chart widget of sales per product category. The argument constructor binds a view model
 * built from the widget grid list and its model, and the click handler highlights the clicked
 * slice.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;
using LiveCharts.Wpf;
using System;
using System.Data.Entity;
using System.Windows.Controls;
using LiveCharts;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class SoldPiePerProductCategoryWidget : UserControl, DynaUserControl
    {
        public SoldPiePerProductCategoryWidget() {
            InitializeComponent();
        }

        public SoldPiePerProductCategoryWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) {
            DataContext = new SoldPiePerProductCategoryWidgetViewModel(editableListViewModel, model);
            InitializeComponent();
        }


        public Func<ChartPoint, string> PointLabel { get; set; }

        /// <summary>
        /// Handles a click on chart data. It resets the push-out of every series to zero, then
        /// pushes the clicked one out by 8, so only one slice stands apart at a time.
        /// </summary>
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {

            // The cast throws if the sender is not a PieChart; the typed foreach likewise throws
            // if any series is not a PieSeries.
            var chart = (PieChart)chartpoint.ChartView;

            //clear selected slice.
            foreach (PieSeries series in chart.Series)
                series.PushOut = 0;

            var selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }
    }
}
