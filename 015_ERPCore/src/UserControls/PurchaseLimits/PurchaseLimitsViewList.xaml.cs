using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.UserControls.Styles.Views.List;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseLimits;
using ERP.Core.ViewModels.Views;
using ERP.Core.ViewModels.Views.BankAccounts;
using ERP.Core.ViewModels.Views.BankAccounts.Wrappers;
using ERP.Core.ViewModels.Views.Commons;
using ERP.Core.ViewModels.Views.EDI;
using ERP.Core.ViewModels.Views.Subscriptions;
using ERP.Database.Models;
using ERP.Database.Views;
using ERP.Domain.Models;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseLimits
{
    public partial class PurchaseLimitsViewList : UserControl
    {
        public PurchaseLimitsViewList()
        {
            // The view model is created before InitializeComponent so the grid binds on its first
            // load.
            DataContext = new PurchaseLimitsViewListViewModel();
            InitializeComponent();
        }
    }
}
