/*
 * Edit control code-behind that moves keyboard focus to its Price element once, on first load.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.EditTotals;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EditTotals
{
    /// <summary>
    /// Interação lógica para EstimateEditEstimateDetail.xam
    /// </summary>
    public partial class EstimateEditEstimateDetail : UserControl
    {
        public EstimateEditEstimateDetail()
        {
            Loaded += OnLoaded;
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Price.Focus();
            // Unsubscribing here means focus moves only on the first Loaded event, not each time
            // the control is added to the visual tree again.
            Loaded -= OnLoaded;
        }
    }
}
