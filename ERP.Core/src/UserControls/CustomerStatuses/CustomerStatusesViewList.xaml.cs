/*
 * Code-behind for the customer status list view; each instance creates its own list view model, so
 * two open lists keep separate state.
 */
using Humanizer;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomerStatuses;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using ERP.Core.Models;


namespace ERP.Core.UserControls.CustomerStatuses
{
    /// <summary>
    /// to see the CustomerStatuses List View/>
    /// </summary>
    public partial class CustomerStatusesViewList : UserControl
    {
        public CustomerStatusesViewList()
        {
            // Assigning the DataContext before loading the XAML means bindings resolve against
            // this view model from the start.
            DataContext = new CustomerStatusesViewListViewModel();
            InitializeComponent();
        }
    }
}
