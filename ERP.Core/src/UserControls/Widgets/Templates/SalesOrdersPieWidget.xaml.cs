/*
 * Pie-chart control backed by a SalesOrdersPieWidgetViewModel, which the second constructor
 * creates and sets as the data context. The data-click handler works through the clicked
 * ChartPoint: ChartView gives the chart whose series are all reset to PushOut 0, and SeriesView
 * gives the series that is then pushed out by 8.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;
using LiveCharts;
using LiveCharts.Wpf;

namespace ERP.Core.UserControls.Widgets.Templates
{
    /// <summary>
    ///     Logica di interazione per SalesOrdersPieWidget.xaml
    /// </summary>
    public partial class SalesOrdersPieWidget : DynaUserControl
    {
        #region Constructors

        public SalesOrdersPieWidget()
        {
            InitializeComponent();
        }

        public SalesOrdersPieWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new SalesOrdersPieWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Delegate that turns a chart point into label text; it is a plain auto-property, so
        /// setting it notifies nothing.
        /// </summary>
        public Func<ChartPoint, string> PointLabel { get; set; }

        #endregion

        #region Methods

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter",
            Justification = "Reviewed. Suppression is OK here.")]
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            PieChart chart = (PieChart)chartpoint.ChartView;

            foreach (PieSeries series in chart.Series)
            {
                series.PushOut = 0;
            }

            PieSeries selectedSeries = (PieSeries)chartpoint.SeriesView;
            // Example: clicking the same slice twice leaves it at 8, because the reset is
            // immediately followed by the same push-out.
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
