/*
 * Code-behind for the form that edits a cash register user. Its constructor wraps the owning inner
 * editable list view model and the user model in a CashRegisterUserEditViewModel and uses that as
 * the DataContext.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContractRows;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CashRegisterUsers
{
    /// <summary>
    /// Interaction logic for CashRegisterUserEdit.xaml
    /// </summary>
    public partial class CashRegisterUserEdit : UserControl
    {
        public CashRegisterUserEdit(BaseInnerEditableListViewModel<CashRegisterUserModel, Database.CashRegisterUser> baseInnerEditableListViewModel, CashRegisterUserModel cashRegisterUserModel)
        {
            // Because DataContext is set before InitializeComponent, the XAML bindings find this
            // view model as soon as the markup loads.
            DataContext = new CashRegisterUserEditViewModel(baseInnerEditableListViewModel, cashRegisterUserModel);
            InitializeComponent();
        }
    }
}
