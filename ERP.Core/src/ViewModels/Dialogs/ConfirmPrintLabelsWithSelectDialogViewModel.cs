/*
 * Backs a dialog that lists pallets with check boxes before labels are printed. Each pallet is
 * wrapped in a view model, and pallets not yet downloaded start checked. The command stores its
 * parameter as a bool in ShouldPrintLabels and then hides the dialog, so the caller reads the
 * choice after the dialog closes.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Dialogs
{
	public class ConfirmPrintLabelsWithSelectDialogViewModel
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

		public bool ShouldPrintLabels { get; set; }

		public List<PalletCollectionItemViewModel> PalletCollectionItems { get; set; }

		public ConfirmPrintLabelsWithSelectDialogViewModel(MetroWindow window, CustomDialog customDialog, List<ERP.Database.Pallet> pallets)
		{
			Window = window;
			CustomDialog = customDialog;
			// The list keeps the order of the pallets passed in, each wrapped in its own new
			// PalletModel.
			PalletCollectionItems = pallets.Select(x => new PalletCollectionItemViewModel(new PalletModel(x), null, null)).ToList();
			foreach(PalletCollectionItemViewModel item in PalletCollectionItems)
			{
				// Pallets already downloaded start unchecked.
				if (!item.Model.Entity.HasBeenDownloaded)
				{
					item.IsChecked = true;
				}
			}
		}

		private void CloseDialogAndSetResult(object result)
		{
			// The parameter's text must be "true" or "false" in any letter case. Other text throws
			// FormatException, and a null parameter throws at ToString.
			ShouldPrintLabels = bool.Parse(result.ToString());
			// The hide task is not awaited. ShouldPrintLabels is already set when the hide begins.
			DialogManager.HideMetroDialogAsync(Window, CustomDialog);
		}
	}
}
