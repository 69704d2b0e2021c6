/*
 * WPF control code-behind that creates its own SheetsLightEstimatesViewModel as data context and
 * empties the sending text box when Enter is pressed in it.
 */
using ERP.Core.ViewModels.DynaEstimates.SheetsLightEstimates;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.DynaEstimates.SheetsLightEstimates
{
    /// <summary>
    /// Interação lógica para SheetsLightEstimates.xam
    /// </summary>
    public partial class SheetsLightEstimates : UserControl
    {
        public SheetsLightEstimates()
        {
            DataContext = new SheetsLightEstimatesViewModel();
            InitializeComponent();
        }

        private void ScoreValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter clears the box; other keys are left to normal text input, since this
            // handler does not mark them handled.
            if (e.Key == Key.Enter)
            {
                (sender as TextBox).Text = string.Empty;
            }
        }
    }
}
