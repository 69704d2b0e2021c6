/*
 * Code-behind whose constructor creates a new FefcoBoxesViewListViewModel for each instance and
 * sets it as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.FefcoBoxesView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FefcoBoxesView
{
    public partial class FefcoBoxesViewList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public FefcoBoxesViewList()
        {
            this.DataContext = new FefcoBoxesViewListViewModel();
            InitializeComponent();
        }
    }
}
