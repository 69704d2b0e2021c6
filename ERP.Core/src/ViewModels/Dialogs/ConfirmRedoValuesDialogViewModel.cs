/*
 * Backs a dialog asking whether values should be redone. The single command turns its parameter
 * into a bool in ShouldRedoValues and hides the dialog.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
	public class ConfirmRedoValuesDialogViewModel
	{
		private DelegateCommand _closeDialogAndSetResultCommand;

		public DelegateCommand CloseDialogAndSetResultCommand
		{
			get
			{
				if (_closeDialogAndSetResultCommand == null)
				{
					_closeDialogAndSetResultCommand = new DelegateCommand((param) => CloseDialogAndSetResult(param));
				}
				return _closeDialogAndSetResultCommand;
			}
		}

		public CustomDialog CustomDialog { get; set; }

		public MetroWindow Window { get; set; }

		public bool ShouldRedoValues { get; set; }

		public ConfirmRedoValuesDialogViewModel(MetroWindow window, CustomDialog customDialog)
		{
			Window = window;
			CustomDialog = customDialog;
		}

		private void CloseDialogAndSetResult(object result)
		{
			// The parameter's text must parse as true or false, otherwise bool.Parse throws. The
			// hide that follows is not awaited.
			ShouldRedoValues = bool.Parse(result.ToString());
			DialogManager.HideMetroDialogAsync(Window, CustomDialog);
		}
	}
}
