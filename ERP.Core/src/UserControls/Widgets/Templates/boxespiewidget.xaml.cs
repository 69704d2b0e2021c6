/*
 * Pie-chart dashboard widget bound to a BoxesPieWidgetViewModel built from the widget list view
 * model and grid model. Clicking a slice pushes that slice out.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class BoxesPieWidget : UserControl, DynaUserControl
    {
        public BoxesPieWidget()
        {
            InitializeComponent();
        }
        public BoxesPieWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.Widgets.Templates.BoxesPieWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }
        public Func<ChartPoint, string> PointLabel { get; set; }

        /// <summary>
        /// Sets PushOut to 0 on every series, then to 8 on the clicked one, so at most one slice
        /// stands out after each click.
        /// </summary>
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            var chart = (PieChart)chartpoint.ChartView;

            //clear selected slice.
            foreach (PieSeries series in chart.Series.Cast<PieSeries>()) series.PushOut = 0;

            var selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }
    }
}
