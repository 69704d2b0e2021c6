/*
 * Code-behind for the divisions report actions control; the constructor only loads its XAML layout
 * and sets no DataContext.
 */
using ERP.Domain.Services;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DivisionsReport
{
    /// <summary>
    /// Interaction logic for DivisionsReportActions.xaml
    /// </summary>
    public partial class DivisionsReportActions : UserControl
    {
        public DivisionsReportActions()
        {
            InitializeComponent();
        }
    }
}
