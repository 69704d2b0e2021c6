/*
 * Hosts the purchase limits list, creating its own PurchaseLimitsViewListViewModel as DataContext
 * before loading the markup, so it needs no arguments from the caller.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseLimits;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseLimits
{
    public partial class PurchaseLimitsViewList : UserControl
    {
        public PurchaseLimitsViewList()
        {
            DataContext = new PurchaseLimitsViewListViewModel();
            InitializeComponent();
        }
    }
}
