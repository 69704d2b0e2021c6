/*
 * Code-behind for the customer status history view; it sets no DataContext, so its XAML bindings
 * use whatever DataContext it inherits from its parent element.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows;
using FluentValidation;

namespace ERP.Core.UserControls.CustomerStatusesHistory
{
    /// <summary>
    /// UserControl to see the CustomerStatuses History/>
    /// </summary>
    public partial class CustomerStatusesHistory : UserControl
    {
        public CustomerStatusesHistory()
        {
            InitializeComponent();
        }
    }
}
