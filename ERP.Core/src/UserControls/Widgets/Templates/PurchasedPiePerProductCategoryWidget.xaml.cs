/*
 * Presents a pie chart fed by a PurchasedPiePerProductCategoryWidgetViewModel, which the second
 * constructor creates and sets as the data context before the tree loads. Each data click sets
 * PushOut to 0 on every series of the clicked chart and then to 8 on the clicked point's series,
 * so at most one slice is offset.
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
    ///     Logica di interazione per PurchasedPiePerProductCategoryWidget.xaml
    /// </summary>
    public partial class PurchasedPiePerProductCategoryWidget : DynaUserControl
    {
        #region Constructors

        public PurchasedPiePerProductCategoryWidget()
        {
            InitializeComponent();
        }

        public PurchasedPiePerProductCategoryWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new PurchasedPiePerProductCategoryWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Turns a chart point into its label text; setting this plain auto-property raises no
        /// change notification.
        /// </summary>
        public Func<ChartPoint, string> PointLabel { get; set; }

        #endregion

        #region Methods

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter",
            Justification = "Reviewed. Suppression is OK here.")]
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            // The chart is taken from the clicked point, so the handler acts on whichever chart
            // raised the click.
            PieChart chart = (PieChart)chartpoint.ChartView;

            foreach (PieSeries series in chart.Series)
            {
                series.PushOut = 0;
            }

            PieSeries selectedSeries = (PieSeries)chartpoint.SeriesView;
            // Example: clicking one slice and then a second one moves the 8-unit offset to the
            // second slice.
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
