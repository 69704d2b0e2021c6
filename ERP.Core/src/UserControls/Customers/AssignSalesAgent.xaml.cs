/*
 * Shows the sales-agent assignment view, backed by a view model built from the customer id and
 * both agent ids.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.Helpers;
using ERP.Core.Windows;

namespace ERP.Core.UserControls.Customers
{

    public partial class AssignSalesAgent : UserControl, DynaUserControl
    {
        public AssignSalesAgent(int salesAgentId, int customerId, int? salesAgent2Id)
        {
            // Set before InitializeComponent so markup bindings resolve against this view model
            // from the start.
            DataContext = new AssignSalesAgentViewModel(salesAgentId, customerId, salesAgent2Id);
            InitializeComponent();
        }
    }
}
