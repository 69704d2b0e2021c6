/*
 * Backs the printing-mode dialog. It lists the PrintingMode enum values as a key/label dictionary,
 * and when its command runs it stores the chosen mode and hides the dialog on the window given to
 * the constructor. Callers read PrintingMode afterwards.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.Enums;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.UserControls.Dialogs
{
    public class PrintingModeDialogViewModel
    {
        public MetroWindow Window { get; set; }
        public CustomDialog CustomDialog { get; set; }
        /// <summary>
        /// Holds 0 until CloseDialogAndSetResult parses a value into it.
        /// </summary>
        public int PrintingMode { get; set; }

        private DelegateCommand _closeDialogAndSetResultCommand;
        public DelegateCommand CloseDialogAndSetResultCommand
        {
            // The command is created on first read and reused after that.
            get { return _closeDialogAndSetResultCommand ?? (_closeDialogAndSetResultCommand = new DelegateCommand(param => this.CloseDialogAndSetResult(param))); }
        }

        public PrintingModeDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private Dictionary<int, string> _machinePrintingModesComboItems;
        public Dictionary<int, string> MachinePrintingModesComboItems
        {
            get
            {
                if (_machinePrintingModesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _machinePrintingModesComboItems = EnumExtensions
                            .GetAllItems<PrintingMode>()
                            .Select(x => new { Key = (int)x, Value = Core.Properties.Resources.ResourceManager.GetString("PrintingMode." + Enum.GetName(typeof(PrintingMode), x)) })
                            .Where(x => x.Key > 0)
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinePrintingModesComboItems;
            }
        }

        private void CloseDialogAndSetResult(object result)
        {
            // The parameter's text must parse as an int, so "2" gives 2; a null or non-numeric
            // parameter throws before the dialog is hidden.
            PrintingMode = int.Parse(result.ToString());
            // The hide task is discarded, so PrintingMode is already set when the dialog starts
            // closing.
            _ = DialogManager.HideMetroDialogAsync(this.Window, this.CustomDialog);
        }
    }
}
