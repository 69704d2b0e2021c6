/*
 * Code-behind for the inner editable list of cash register users. It only loads its XAML and sets
 * no DataContext, so its data comes from whatever DataContext it inherits or is given.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContractRows;
using ERP.Core.ViewModels.Invoices;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CashRegisterUsers
{
    /// <summary>
    /// Interaction logic for CashRegisterUsersInnerEditableList.xaml
    /// </summary>
    public partial class CashRegisterUsersInnerEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// The constructor takes no parameters, so the control can be declared in XAML or built
        /// without knowing its view model.
        /// </summary>
        public CashRegisterUsersInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
