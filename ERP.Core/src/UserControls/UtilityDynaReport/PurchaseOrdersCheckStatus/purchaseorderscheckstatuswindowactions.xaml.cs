/*
 * Holds the action controls for the purchase-orders status window; it sets no DataContext in code,
 * so its bindings use the DataContext it inherits from the containing element or one given in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Infralution.Localization.Wpf;
using ERP.Core.Helpers;

namespace ERP.Core.UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus
{
    /// <summary>
    /// Interaction logic for PurchaseOrdersCheckStatusWindowActions.xaml
    /// </summary>
    public partial class PurchaseOrdersCheckStatusWindowActions : UserControl
    {
        public PurchaseOrdersCheckStatusWindowActions()
        {
            InitializeComponent();
        }        
    }
}
