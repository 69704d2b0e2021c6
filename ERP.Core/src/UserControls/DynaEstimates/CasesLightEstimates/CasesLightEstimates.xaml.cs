/*
 * WPF control code-behind that creates its own CasesLightEstimatesViewModel as data context and
 * empties the sending text box when Enter is pressed in it.
 */
using ERP.Core.ViewModels.DynaEstimates.CasesLightEstimates;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.DynaEstimates.CasesLightEstimates
{
    /// <summary>
    /// Interação lógica para CasesLightEstimates.xam
    /// </summary>
    public partial class CasesLightEstimates : UserControl
    {
        public CasesLightEstimates()
        {
            DataContext = new CasesLightEstimatesViewModel();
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
