/*
 * Backs the form for editing an existing waste reason. The constructor loads the model by id
 * through the shared DbContext and then initializes the view model. SaveAsync writes the changes
 * and refreshes the source list, and CancelAsync closes the dialog and reloads the entity from the
 * database. The type combo items are built the same way as in the add form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Enums;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.Enums;

namespace ERP.Core.ViewModels
{
    public class WasteReasonEditViewModel : BaseEditViewModel<WasteReasonModel, WasteReason>
    {
        #region PROPERTIES

        private Dictionary<int, string> _wasteReasonTypesComboItems;
        public Dictionary<int, string> WasteReasonTypesComboItems
        {
            get
            {
                if (_wasteReasonTypesComboItems == null)
                {
                    using (var comboBox = new ComboBoxItemModel())
                    {
                        _wasteReasonTypesComboItems = EnumExtensions.GetAllItems<WasteReasonType>().Select(x =>
                            new { Key = (int)x, Value = Core.Properties.Resources.ResourceManager.GetString("WasteReasonType." + System.Enum.GetName(typeof(WasteReasonType), x)) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _wasteReasonTypesComboItems;
            }
        }
        #endregion PROPERTIES

        #region CONSTRUCTOR

        public WasteReasonEditViewModel(IEditableListViewModel<WasteReasonModel, WasteReason> editableListViewModel, int wasteReasonId) : base(editableListViewModel, wasteReasonId)
        {
            // Model is replaced with one loaded by id before InitializeViewModel runs, so
            // initialization sees the stored entity.
            Model = new WasteReasonModel(wasteReasonId, DbContext);

            InitializeViewModel();
        }

        #endregion CONSTRUCTOR

        #region METHODS

        #region ASYNC METHODS

        public override async Task<bool> SaveAsync()
        {
            var entity = Model.Save(DbContext);
            // Save returns null on failure; in that case the list is not refreshed and the error
            // message is shown instead.
            if (entity != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;

        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                CloseDialog();
            });
            // Reloading the entity from the database discards the unsaved edits tracked by the
            // context, so the list does not keep showing them after cancel.
            DbContext.Entry(Model.Entity).ReloadAsync();
        }
        #endregion ASYNC METHODS

        #endregion METHODS
    }
}
