/*
 * Lets the user pick a prototype validation from a list and stores the selected id in
 * ValidationId. The list is loaded from PrototypeValidationModel on first access and kept for the
 * life of the view model. The view's single command passes the selected id as its parameter; the
 * command parses it and then starts hiding the CustomDialog from Window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Domain.Components;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.Dialogs
{
    public class PrototypeValidationDialogViewModel
    {
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public int ValidationId { get; set; }

        public PrototypeValidationDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private Dictionary<int, string> _prototypeValidationsComboItems;
        public Dictionary<int, string> PrototypeValidationsComboItems
        {
            get
            {
                if (_prototypeValidationsComboItems == null)
                {
                    using (var model = new PrototypeValidationModel())
                    {
                        // Only rows not marked deleted are kept, keyed by Id with Description as
                        // the text. ToDictionary runs inside the using block, so the data is read
                        // before the model is disposed. A repeated Id would throw
                        // ArgumentException.
                        _prototypeValidationsComboItems = model.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _prototypeValidationsComboItems;
            }
        }

        #region ClickActions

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

        /// <summary>
        /// Close dialog
        /// </summary>
        private void CloseDialogAndSetResult(object result)
        {
            // The parameter's text must be an integer; for example, "12" gives 12. Other text
            // throws FormatException and the dialog stays open.
            ValidationId = int.Parse(result.ToString());
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
