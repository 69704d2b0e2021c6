/*
 * Code-behind for the read-only adjustment view, which only loads its XAML and uses the data
 * context it inherits.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesAgentCommissionAdjustments
{
    /// <summary>
    /// Logica di interazione per SalesAgentCommissionAdjustmentView.xaml
    /// </summary>
    public partial class SalesAgentCommissionAdjustmentView : UserControl, DynaUserControl
    {
        public SalesAgentCommissionAdjustmentView()
        {
            InitializeComponent();
        }
    }
}
