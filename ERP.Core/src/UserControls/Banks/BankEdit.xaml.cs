/*
 * Bank edit view that binds to a BankEditViewModel built from the bank list view model and a bank
 * id.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Banks
{
    public partial class BankEdit : UserControl, DynaUserControl
    {
        public BankEdit()
        {
            InitializeComponent();
        }

        public BankEdit(BanksEditableListViewModel editableListViewModel, int bankId)
        {
            // The view model receives only the id, not a bank model.
            DataContext = new BankEditViewModel(editableListViewModel, bankId);
            InitializeComponent();
        }
    }
}
