/*
 * Code-behind for the customer prospect list: it creates its own
 * CustomersProspectViewListViewModel as DataContext, so it takes no arguments and its local value
 * overrides any DataContext inherited from a parent.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersProspect;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersProspect
{
    public partial class CustomersProspectViewList : UserControl
    {
        public CustomersProspectViewList()
        {
            DataContext = new CustomersProspectViewListViewModel();
            InitializeComponent();
        }
    }
}
