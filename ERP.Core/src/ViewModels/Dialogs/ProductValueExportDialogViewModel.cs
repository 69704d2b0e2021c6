/*
 * Backs a dialog that chooses between two export types. The command stores its parameter as the
 * bool ExportType and hides the dialog.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
	public class ProductValueExportDialogViewModel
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

		public bool ExportType { get; set; }

		public ProductValueExportDialogViewModel(MetroWindow window, CustomDialog customDialog)
		{
			Window = window;
			CustomDialog = customDialog;
		}

		private void CloseDialogAndSetResult(object result)
		{
			// ExportType holds the bool parsed from the parameter's text, which must be true or
			// false in any letter case. The hide that follows is not awaited.
			ExportType = bool.Parse(result.ToString());
			DialogManager.HideMetroDialogAsync(Window, CustomDialog);
		}
	}
}
