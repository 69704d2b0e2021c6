/*
 * Form for adding a cash register, bound to a CashRegisterAddViewModel built around the given
 * model.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CashRegisters
{
    public partial class CashRegisterAdd
    {
        public CashRegisterAdd(Models.CashRegisterModel cashRegisterModel)
        {
            DataContext = new CashRegisterAddViewModel(cashRegisterModel);
            InitializeComponent();
        }
    }
}
