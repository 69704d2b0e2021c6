/*
 * Form for editing a cash register movement identified by its id, with a callback taking a bool
 * passed through to the view model.
 */
using ERP.Core.ViewModels.CashRegisterMovements;
using System;

namespace ERP.Core.UserControls.CashRegisterMovements
{
    public partial class CashRegisterMovementEdit
    {
        public CashRegisterMovementEdit(int cashRegisterMovementId, Action<bool> action)
        {
            DataContext = new CashRegisterMovementEditViewModel(cashRegisterMovementId, action);
            InitializeComponent();
        }
    }
}
