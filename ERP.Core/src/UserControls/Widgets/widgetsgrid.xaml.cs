/*
 * Binds a WidgetsGridViewModel, created with the string "Dashboard", as DataContext before the
 * XAML loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets
{
    public partial class WidgetsGrid : UserControl, DynaUserControl
    {
        public WidgetsGrid()
        {
            DataContext = new ViewModels.WidgetsGridViewModel("Dashboard");

            InitializeComponent();
        }
    }
}
