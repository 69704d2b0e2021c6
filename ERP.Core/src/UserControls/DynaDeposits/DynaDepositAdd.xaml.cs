/*
 * Add-form code-behind: the constructor wraps the list view model and deposit model in a
 * DynaDepositAddViewModel as DataContext, then loads the XAML.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaDeposits
{
    using Models;

    public partial class DynaDepositAdd : UserControl, DynaUserControl
    {
        public DynaDepositAdd(DynaDepositsEditableListViewModel editableListViewModel, DepositModel model)
        {
            DataContext = new DynaDepositAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
