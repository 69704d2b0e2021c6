/*
 * Creates its own CronJobsViewListViewModel and binds to it, so the control works without a host
 * supplying a view model.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels.CronJobsView;
using ERP.Core.ViewModels.Invoices;
using ERP.Database;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobsView
{
    /// <summary>
    /// Interaction logic for CronJobsViewList.xaml
    /// </summary>
    public partial class CronJobsViewList : UserControl
    {
        public CronJobsViewList()
        {
            // The view model is built before InitializeComponent so that the XAML bindings resolve
            // against it on load.
            DataContext = new CronJobsViewListViewModel();
            InitializeComponent();
        }
    }
}
