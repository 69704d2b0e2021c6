/*
 * Edits one cash register, using a view model built from its id as DataContext before the XAML
 * loads.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CashRegisters
{
    public partial class CashRegisterEdit
    {
        public CashRegisterEdit(int cashRegisterId)
        {
            DataContext = new CashRegisterEditViewModel(cashRegisterId);
            InitializeComponent();
        }
    }
}
