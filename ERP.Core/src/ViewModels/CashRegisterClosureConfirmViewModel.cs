/*
 * Backs a confirmation dialog for a cash register closure. It holds the closure being shown, a
 * callback supplied by the caller, and a flag that the edit command toggles to allow changing the
 * cash amount. Closing parses the command parameter as a boolean. True runs the callback and then
 * closes the window, false closes it without the callback, and any other value leaves it open.
 * DefaultCurrency shows the default currency's symbol, its code when the symbol is blank, or an
 * empty string when no default exists.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Windows;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
	public class CashRegisterClosureConfirmViewModel : BaseViewModel
	{
		private DelegateCommand _closeModalCommand;
		private DelegateCommand _editCashAmountCommand;
		private CashRegisterClosure _cashRegisterClosure;
		private bool _canEditCashAmount;

		public DelegateCommand CloseModalCommand
		{
			get
			{
				if (_closeModalCommand == null)
				{
					_closeModalCommand = new DelegateCommand((param) => CloseModal(param));
				}
				return _closeModalCommand;
			}

		}
		public DelegateCommand EditCashAmountCommand
		{
			get
			{
				if (_editCashAmountCommand == null)
				{
					_editCashAmountCommand = new DelegateCommand((param) => EditCashAmount());
				}
				return _editCashAmountCommand;
			}

		}
		public Action Action { get; set; }

		public CashRegisterClosure CashRegisterClosure
		{
			get
			{
				return _cashRegisterClosure;
			}
			set
			{
				_cashRegisterClosure = value;
				NotifyPropertyChanged("CashRegisterClosure");
			}
		}

		public string DefaultCurrency
		{
			get
			{
				// Looked up again on every read; the value is not cached.
				var currency = CurrencyModel.GetDefaultCurrency();
				if (currency != null)
				{
					return (string.IsNullOrWhiteSpace(currency.Symbol)) ? currency.Code : currency.Symbol;
				}
				else
				{
					return string.Empty;
				}
			}

		}

		public bool CanEditCashAmount
		{
			get
			{
				return _canEditCashAmount;
			}
			set
			{
				_canEditCashAmount = value;
				NotifyPropertyChanged("CanEditCashAmount");
			}
		}

		public CashRegisterClosureConfirmViewModel(Action action, CashRegisterClosure cashRegisterClosure) : base(true)
		{
			Action = action;
			CashRegisterClosure = cashRegisterClosure;
		}

		public void CloseModal(object param)
		{
			// For example, "True" invokes Action and then closes, "False" only closes, and null or
			// "yes" does nothing.
			if (param != null && Boolean.TryParse(param.ToString(), out bool result))
			{
				if (result)
					Action.Invoke();
				Window.Close();
			}

		}

		public void EditCashAmount()
		{
			// Each call flips the flag, so the edit command works as an on/off switch.
			CanEditCashAmount = !CanEditCashAmount;
		}

	}
}
