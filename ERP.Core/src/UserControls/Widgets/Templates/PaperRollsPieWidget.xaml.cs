/*
 * Displays a pie chart backed by a PaperRollsPieWidgetViewModel, which the second constructor
 * creates from its arguments and sets as the data context. The click handler takes the chart and
 * the series from the clicked point, sets PushOut to zero on all series, and then offsets the
 * clicked series by 8.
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
    ///     Logica di interazione per PaperRollsPieWidget.xaml
    /// </summary>
    public partial class PaperRollsPieWidget : DynaUserControl
    {
        #region Constructors

        public PaperRollsPieWidget()
        {
            InitializeComponent();
        }

        public PaperRollsPieWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new PaperRollsPieWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Maps a chart point to label text; because it is a plain auto-property, assigning it
        /// sends no change notification.
        /// </summary>
        public Func<ChartPoint, string> PointLabel { get; set; }

        #endregion

        #region Methods

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter",
            Justification = "Reviewed. Suppression is OK here.")]
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            PieChart chart = (PieChart)chartpoint.ChartView;

            // Each element is cast to PieSeries, so a series of any other type throws
            // InvalidCastException.
            foreach (PieSeries series in chart.Series)
            {
                series.PushOut = 0;
            }

            PieSeries selectedSeries = (PieSeries)chartpoint.SeriesView;
            // Example: clicking one slice and then another moves the 8-unit offset from the first
            // slice to the second.
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
