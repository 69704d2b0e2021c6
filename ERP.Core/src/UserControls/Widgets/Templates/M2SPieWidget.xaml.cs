/*
 * Hosts a pie chart whose view model is an M2sPieWidgetViewModel built from the list view model
 * and grid model passed in. Clicking a slice resets PushOut on every series and then pushes the
 * clicked series out, so at most one slice is offset at a time.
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
    ///     Logica di interazione per M2sPieWidget.xaml
    /// </summary>
    public partial class M2sPieWidget : DynaUserControl
    {
        #region Constructors

        public M2sPieWidget()
        {
            InitializeComponent();
        }

        public M2sPieWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            // Set before InitializeComponent so that bindings made while the tree is built see the
            // view model at once.
            DataContext = new M2sPieWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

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
            // Example: with three series, clicking the second one gives offsets 0, 8 and 0.
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
