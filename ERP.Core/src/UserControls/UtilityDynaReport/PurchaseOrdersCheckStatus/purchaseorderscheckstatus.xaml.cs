/*
 * Hosts the purchase-orders check-status screen and declares the DynaUserControl interface; the
 * constructor gives each instance a new PurchaseOrdersCheckStatusViewModel as DataContext.
 */
using ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus;
using ERP.Core.ViewModels.Base;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Security.Policy;
using ERP.Core.Helpers;

namespace ERP.Core.UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus
{
    /// <summary>
    /// Interaction logic for PurchaseOrdersCheckStatus.xaml
    /// </summary>
    public partial class PurchaseOrdersCheckStatus : UserControl, DynaUserControl
    {
        public PurchaseOrdersCheckStatus()
        {
            // Assigned before InitializeComponent so bindings set up while the markup loads
            // already see this view model.
            DataContext = new PurchaseOrdersCheckStatusViewModel();
            
            InitializeComponent();
        }       
    }
}
