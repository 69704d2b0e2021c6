/*
 * Backs the dialog that creates a closing code. The result choices come from combo box items under
 * the "ClosingCodeResults" combo box, keyed by item id with localized names as values. Saving
 * writes the model through the DbContext and, on success, refilters the source list before showing
 * a message; cancelling only closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class ClosingCodeAddViewModel : BaseAddViewModel<ClosingCodeModel, ERP.Database.ClosingCode>
    {
        private Dictionary<int, string> _closingCodeResultComboItems;
        public Dictionary<int, string> ClosingCodeResultComboItems
        {
            get
            {
                // Loaded on first read and then cached for this instance; the model used for the
                // query is disposed when this block ends.
                if (_closingCodeResultComboItems == null)
                {
                    using var comboBoxItemModel = new ComboBoxItemModel();
                    var res = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ClosingCodeResults", new List<string>() { nameof(ComboBoxItem.ComboBox) });
                    _closingCodeResultComboItems = res.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                }
                return _closingCodeResultComboItems;
            }
        }

        public ClosingCodeAddViewModel(IEditableListViewModel<ClosingCodeModel, ERP.Database.ClosingCode> editableListViewModel, ClosingCodeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as failure; on success the source list is refiltered
            // so the new row appears, then the message is queued on the window's UI thread.
            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }
    }
}
