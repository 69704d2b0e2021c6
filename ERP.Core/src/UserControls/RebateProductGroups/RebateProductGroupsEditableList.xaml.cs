/*
 * Code-behind for the rebate product group editable list, which only loads its XAML markup and
 * creates no view model of its own.
 */
namespace ERP.Core.UserControls.RebateProductGroups
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Core.UserControls.Styles.Components.Grids;

    /// <summary>
    /// Interaction logic for RebateProductGroupsEditableList.xaml.
    /// </summary>
    public partial class RebateProductGroupsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so the control inherits one from its parent element unless the
        /// markup sets one.
        /// </summary>
        public RebateProductGroupsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
