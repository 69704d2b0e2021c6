/*
 * Backs the dialog that edits an existing closing code, loaded by id into a model tied to this
 * view model's DbContext. The result choices are built once per instance from the
 * "ClosingCodeResults" combo box items, keyed by id with localized names. Saving refilters the
 * source list and shows a message for success or failure; cancelling closes the dialog and reloads
 * a stored entity from the database.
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
    public class ClosingCodeEditViewModel : BaseEditViewModel<ClosingCodeModel, ERP.Database.ClosingCode>
    {
        private Dictionary<int, string> _closingCodeResultComboItems;
        public Dictionary<int, string> ClosingCodeResultComboItems
        {
            get
            {
                if (_closingCodeResultComboItems == null)
                {
                    using var comboBoxItemModel = new ComboBoxItemModel();
                    var res = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ClosingCodeResults", new List<string>() { nameof(ComboBoxItem.ComboBox) });
                    _closingCodeResultComboItems = res.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                }
                return _closingCodeResultComboItems;
            }
        }

        public ClosingCodeEditViewModel(IEditableListViewModel<ClosingCodeModel, ERP.Database.ClosingCode> editableListViewModel, int closingCodeId) : base(editableListViewModel, closingCodeId)
        {
            // The model is loaded before InitializeViewModel runs, so initialization sees the
            // entity for the given id.
            Model = new ClosingCodeModel(closingCodeId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if(Model.Save(DbContext) != null)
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

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            
            // Reloading overwrites the tracked entity's values with those in the database,
            // discarding unsaved edits from the form; a new entity has no stored row, so it is
            // skipped.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
