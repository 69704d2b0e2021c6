/*
 * Confirmation control for a cash register closure, bound to a view model built from the given
 * closure record and the action passed in.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System;

namespace ERP.Core.UserControls.CashRegisterMovements
{
    public partial class CashRegisterClosureConfirm
    {
        public CashRegisterClosureConfirm(Action action, CashRegisterClosure cashRegisterClosure)
        {
            DataContext = new CashRegisterClosureConfirmViewModel(action, cashRegisterClosure);
            InitializeComponent();
        }
    }
}
