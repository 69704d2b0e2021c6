/*
 * Lists the suppliers view, with a new list view model as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.SuppliersView;

namespace ERP.Core.UserControls.SuppliersView
{
    public partial class SuppliersViewList : UserControl
    {
        public SuppliersViewList()
        {
            DataContext = new SuppliersViewListViewModel();
            InitializeComponent();
        }
    }
}
