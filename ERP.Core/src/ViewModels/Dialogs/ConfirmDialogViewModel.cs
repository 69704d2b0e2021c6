/*
 * Backs a yes/no dialog whose two commands are created on first read and can always execute.
 * Confirm runs the callback given to the constructor and then closes the dialog. Cancel only
 * closes it.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using System;
using System.ComponentModel;
using System.Resources;

namespace ERP.Core.ViewModels.Dialogs
{
	public class ConfirmDialogViewModel : BaseViewModel
    {
		#region Commands

		private DelegateCommand _confirmCommand;
		private DelegateCommand _cancelCommand;

		public DelegateCommand ConfirmCommand
		{
			get
			{
				if (_confirmCommand == null)
				{
					// Both delegates ignore the command parameter.
					_confirmCommand = new DelegateCommand((param) => Confirm(), (param) => CanConfirm());
				}
				return _confirmCommand;
			}
		}
		public DelegateCommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new DelegateCommand((param) => Cancel(), (param) => CanCancel());
				}
				return _cancelCommand;
			}
		}

		#endregion Commands

		#region Properties

		public string Title { get; set; }
		public string Message { get; set; }

		public Action OnConfirmCallback { get; set; }

		#endregion Properties

		#region Constructor

		public ConfirmDialogViewModel(Action onConfirmCallback) : base(dynamicCulturePropertyBinding: true)
		{
			OnConfirmCallback = onConfirmCallback;
        }

        #endregion Constructor

        #region Methods

        public bool CanConfirm()
        {
            return true;
        }

        public void Confirm()
        {
            // The callback runs before CloseDialog, so if it throws, the dialog stays open. A null
            // callback throws NullReferenceException here.
            OnConfirmCallback();
            CloseDialog();
        }

        private bool CanCancel()
        {
            return true;
        }

        private void Cancel()
        {
            CloseDialog();
        }

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion Methods
	}
}
