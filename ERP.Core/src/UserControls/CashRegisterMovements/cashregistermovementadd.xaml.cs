/*
 * Form for adding a cash register movement; its view model receives the movement model, a cash
 * register id and a callback that takes a bool.
 */
using ERP.Core.ViewModels.CashRegisterMovements;
using ERP.Database.Views;
using System;

namespace ERP.Core.UserControls.CashRegisterMovements
{
    public partial class CashRegisterMovementAdd
    {
        public CashRegisterMovementAdd(Models.CashRegisterMovementModel cashRegisterMovementModel, int cashRegisterId, Action<bool> action)
        {
            DataContext = new CashRegisterMovementAddViewModel(cashRegisterMovementModel, cashRegisterId, action);
            InitializeComponent();
        }
    }
}
