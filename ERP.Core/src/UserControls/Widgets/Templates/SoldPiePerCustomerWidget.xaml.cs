/*
 * Pie-chart widget whose data comes from a SoldPiePerCustomerWidgetViewModel, which the second
 * constructor builds from its arguments and sets as the data context before InitializeComponent.
 * Clicking a slice sets PushOut to zero on every series of that chart and then offsets the clicked
 * series by 8, so at most one slice stands out.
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
    ///     Logica di interazione per SoldPiePerCustomerWidget.xaml
    /// </summary>
    public partial class SoldPiePerCustomerWidget : DynaUserControl
    {
        #region Constructors

        public SoldPiePerCustomerWidget()
        {
            InitializeComponent();
        }

        public SoldPiePerCustomerWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new SoldPiePerCustomerWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Maps a chart point to the text shown as its label.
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
                // Clearing all offsets first ensures that the earlier selection is pulled back in.
                series.PushOut = 0;
            }

            // The cast assumes the clicked point belongs to a PieSeries; any other series type
            // throws InvalidCastException.
            PieSeries selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
