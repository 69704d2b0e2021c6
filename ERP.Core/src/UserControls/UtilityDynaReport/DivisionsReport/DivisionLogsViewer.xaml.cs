/*
 * Creates a new DivisionLogsViewerViewModel as the control's DataContext before
 * InitializeComponent, so bindings in the XAML find it as soon as the elements are created.
 */
using ERP.Core.ViewModels.UtilityDynaReport.DivisionsReport;

using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.DivisionsReport
{
    /// <summary>
    /// Lógica de interacción para DivisionLogsViewer.xaml
    /// </summary>
    public partial class DivisionLogsViewer : UserControl
    {
        public DivisionLogsViewer()
        {
            DataContext = new DivisionLogsViewerViewModel();
            InitializeComponent();
        }
    }
}
