/*
 * Code-behind for the grouping step view, which only loads the XAML markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ConsignmentStockManager.Steps
{
    public partial class Grouping : UserControl
    {
        public Grouping()
        {
            InitializeComponent();
        }
    }
}
