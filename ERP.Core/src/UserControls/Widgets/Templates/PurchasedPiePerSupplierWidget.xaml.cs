/*
 * Pie-chart widget backed by a PurchasedPiePerSupplierWidgetViewModel, which is built from the
 * list view model and grid model given to the second constructor. A click on a slice clears
 * PushOut on every series and then pushes out the clicked series, leaving one highlighted slice.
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
    ///     Logica di interazione per PurchasedPiePerSupplierWidget.xaml
    /// </summary>
    public partial class PurchasedPiePerSupplierWidget : DynaUserControl
    {
        #region Constructors

        public PurchasedPiePerSupplierWidget()
        {
            // No view model is created here, so the control uses whatever data context it inherits
            // or is given.
            InitializeComponent();
        }

        public PurchasedPiePerSupplierWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new PurchasedPiePerSupplierWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Maps a chart point to label text; as an auto-property, assigning it notifies nothing.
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
                // Resetting every series first is what keeps a previously selected slice from
                // staying pushed out.
                series.PushOut = 0;
            }

            PieSeries selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }

        #endregion
    }
}
